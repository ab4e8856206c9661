/*
 * Loads one XML table of translated strings into per-language maps and returns text in the current
 * language. init must run before GetText: it creates the outer dictionary, has initStrings fill an
 * id-to-text map for each code in languages, then turns a language name into the current code.
 * Callers share the lazily created instance returned by i.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;

public class LocalizationManager
{
	public static LocalizationManager instance;
	
	private Dictionary <string, Dictionary <string, string>> localizedContent;
	/// <summary>
	/// Each code also names the node field that initStrings reads, so a new code needs a matching
	/// field on the node type.
	/// </summary>
	private string [] languages = new string [] {"en", "de", "fr", "es", "pt", "it"};
	/// <summary>
	/// init looks its argument up here by language name; Slovak is mapped to English text.
	/// </summary>
	private Dictionary <string, string> unityLanguages = new Dictionary <string, string> ();
	
	private string _currentLanguage = "en";
	
	public LocalizationManager ()
	{
		unityLanguages.Add ("English", "en");
		unityLanguages.Add ("German", "de");
		unityLanguages.Add ("French", "fr");
		unityLanguages.Add ("Spanish", "es");
		unityLanguages.Add ("Portuguese", "pt");
		unityLanguages.Add ("Italian", "it");
		
		unityLanguages.Add ("Slovak", "en");
	}
	
	public static LocalizationManager i
	{
		get
		{
			if (instance == null)
				instance = new LocalizationManager ();
			return instance;
		}
	}
	
	public string GetText (string ID)
	{
		try
		{
			// A missing language or a missing ID both throw KeyNotFoundException, so either case
			// yields an empty string.
			return localizedContent [_currentLanguage] [ID];
		}
		catch (KeyNotFoundException)
		{
			return string.Empty;
		}
	}
	
	public void initStrings ()
	{
		XmlSerializer localizedStringsSerializer = new XmlSerializer (typeof (XMLLocalizedStringContainer));
		TextAsset stringsAsset;
		stringsAsset = Resources.Load ("localized_texts/LStrings") as TextAsset;
		Stream reader = new MemoryStream (stringsAsset.bytes, false);
		XMLLocalizedStringContainer locStringsContainer = localizedStringsSerializer.Deserialize (reader) as XMLLocalizedStringContainer;
		reader.Close ();
		
		for (int i = 0; i < languages.Length; ++i)
		{			
			Dictionary <string, string> stringsLanguageDict = new Dictionary<string, string> ();
			string lang = languages [i];
			
			for (int string_node = 0; string_node < locStringsContainer.xmlLocalizedStringNodes.Count; ++string_node)
			{
				Type t = locStringsContainer.xmlLocalizedStringNodes [string_node].GetType ();
				// Reflection reads the node field named after the code, e.g. "de" for German.
				System.Reflection.FieldInfo field = t.GetField (lang);
				string text = (string)field.GetValue (locStringsContainer.xmlLocalizedStringNodes [string_node]);
				stringsLanguageDict.Add (locStringsContainer.xmlLocalizedStringNodes [string_node].id, text);
			}
			localizedContent.Add (lang, stringsLanguageDict);
		}
	}
	
	public static SystemLanguage GetApplicationSystemLanguage ()
	 {
 		string osLanguage = "English";
		try
		{
		 	AndroidJavaClass cls_Locale = new AndroidJavaClass ("java/util/Locale");
		 	AndroidJavaObject obj_Locale = cls_Locale. CallStatic<AndroidJavaObject> ("getDefault");
		 	AndroidJavaObject obj_LocaleUS = cls_Locale. GetStatic<AndroidJavaObject> ("US");
		 	osLanguage = obj_Locale. Call <string> ("getDisplayLanguage", obj_LocaleUS);
 		}
		catch
		{
			// If the Java Locale calls fail, as they do off Android, Unity's own system language
			// is returned.
			return Application.systemLanguage;
		}
 		SystemLanguage sl;
		
		try
		{
			// Parsing works only when the US-English display name equals a SystemLanguage member
			// name, e.g. "German"; anything else becomes English.
			sl= (SystemLanguage)Enum. Parse (typeof (SystemLanguage), osLanguage);
		}
		catch
		{
			sl = SystemLanguage. English;
		}
 		return sl;
 	}
	
	public void init (string currentLanguage)
	{
		// Recreated on every call, so a second init doesn't throw on languages already added.
		localizedContent = new Dictionary<string, Dictionary<string, string>> ();
		
		initStrings ();
		
		string languageCode = string.Empty;
		if (unityLanguages.TryGetValue (currentLanguage, out languageCode))
		{
			_currentLanguage = languageCode;
		}
		else
		{
			// Unknown names, e.g. "Japanese", fall back to English.
			_currentLanguage = "en";
		}
		
	}
}
