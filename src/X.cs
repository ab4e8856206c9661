/*
 * Holds the game's shared state and screen switching. A singleton component reached through i owns
 * the score, coins, ship statuses and sound flags. It shows or hides one screen object per mode
 * constant, runs fade and shake coroutines, plays music and sounds, and saves or loads progress.
 * Progress is written as a fixed sequence of eleven binary-serialized values and read back in the
 * same order, with SaveDataBinder limiting which types deserialization may create.
 * XMLLocalizedStringContainer and XMLLocalizedStringNode describe an XML layout of string entries,
 * each with an id attribute and one element per language field.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Maps a root element named stringresources whose strings element holds one string element per
/// node.
/// </summary>
[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
	[XmlArray("strings")]
	[XmlArrayItem("string")]
	public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
	/// <summary>
	/// The id is read from an attribute; each language field below maps to a child element of the
	/// same name, since none of them is renamed.
	/// </summary>
	[XmlAttribute("id")]
	public string id;
	
	public string en;
	public string sk;
	public string es;
	public string pt;
	public string it;
	public string de;
	public string fr;
	public string chn;
	public string chns;
}

/// <summary>
/// Resolves each type name found in the save stream and rejects any type that isAllowed refuses, so
/// deserialization throws SerializationException instead of creating that object.
/// </summary>
sealed class SaveDataBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName){
		// First tries the assembly-qualified name; if that fails, looks the bare name up in the
		// assembly that declares X.
		Type type = Type.GetType(typeName + ", " + assemblyName);
		if(type == null){
			type = typeof(X).Assembly.GetType(typeName);
		}
		if(type == null || !isAllowed(type)){
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
		return type;
	}
	
	/// <summary>
	/// Accepts arrays of allowed elements, primitives, enums, strings, non-delegate types from X's
	/// assembly, and List&lt;T&gt; of allowed T; anything else is refused. E.g. int[] passes
	/// through the array rule to the primitive rule, while Dictionary&lt;int,int&gt; fails because
	/// only List&lt;&gt; is accepted among generics.
	/// </summary>
	private static bool isAllowed(Type type){
		if(type.IsArray){
			return isAllowed(type.GetElementType());
		}
		if(type.IsPrimitive || type.IsEnum || type == typeof(string)){
			return true;
		}
		if(type.Assembly == typeof(X).Assembly){
			return !typeof(Delegate).IsAssignableFrom(type);
		}
		if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)){
			foreach(Type arg in type.GetGenericArguments()){
				if(!isAllowed(arg)){
					return false;
				}
			}
			return true;
		}
		return false;
	}
}

public class X : MonoBehaviour {
	/// <summary>
	/// Mode values name the active screen; exitMode and returnLastMode switch on them.
	/// MODE_SETTINGS has no case in either switch, so nothing is hidden or shown for it.
	/// </summary>
	public const int MODE_MENU = 0;
	public const int MODE_SETTINGS = 1;
	public const int MODE_GAME = 2;
	public const int MODE_GAME_RESULT = 3;
	public const int MODE_HANGAR = 4;
	public const int MODE_SHOP = 5;
	
	/// <summary>
	/// Cached singleton; the i getter fills it by lookup, and Awake overwrites it with this.
	/// </summary>
	private static X instance;
	public GameObject gameObj;
	public GameObject menuObj;
	public GameObject resultObj;
	public GameObject settingsObj;
	public GameObject gameMenuObj;
	public GameObject hangarObj;
	public GameObject shopObj;
	public GameObject coinsObj;
	public GameObject instructionsObj;
	public ranks ranksScript;
	public tk2dSprite background;
	public GameObject foreground;
	private tk2dSprite[] foregrounds;
	public ShipStat[] shipStat;
	public AudioClip sndButtonClick;
	public ParticleSystem explosion;
	public Game gameScript;
	[HideInInspector] public float ratioW;
	[HideInInspector] public float ratioH;
	[HideInInspector] public int recordsInRow;
	[HideInInspector] public int score;
	public bool specialOffer;
	[HideInInspector] public bool X2;
	[HideInInspector] public bool X3;
	[HideInInspector] public bool X5;
	[HideInInspector] public int record;
	[HideInInspector] public int totalLoops;
	[HideInInspector] public bool revived;
	[HideInInspector] public bool loggedIn;
	[HideInInspector] public bool newRecord;
	public AudioSource[] audioSource;
	
	private X(){}
	/// <summary>
	/// Sentinel for an unset coordinate; hangar stores it in touchPos while nothing is pressed.
	/// </summary>
	public static float NULL = -9999f;
	public int coins = 100;
	[HideInInspector] public bool showTutorial = true;
	private Transform backgroundTransform;
	public static bool animating;
	public static bool sounds = true;
	public static bool music = true;
	/// <summary>
	/// Static, so a screen can set it in its own OnEnable (hangar does) and exitMode reads it
	/// later.
	/// </summary>
	public static int mode;
	/// <summary>
	/// One status per ship slot, eight in all; slot 0 starts equipped and the rest locked until
	/// loadData replaces the array.
	/// </summary>
	public shipStatus[] hangarShip = new shipStatus[]{shipStatus.EQUIPPED,shipStatus.LOCKED,shipStatus.LOCKED,shipStatus.LOCKED,shipStatus.LOCKED,shipStatus.LOCKED,shipStatus.LOCKED,shipStatus.LOCKED};
	private float myXaccel;
	private float myYaccel;
	private float smoothSpeed = 5f;
	private float leanMultiplier = 100f;
	private int returnMode;
	
	/// <summary>
	/// When nothing has set instance yet, finds the component on the object named tk2dCamera, so
	/// callers reached before this Awake still get it. The environment variable is set only on that
	/// first lookup, and any exception from setting it is ignored.
	/// </summary>
	public static X i { get {
		if(instance == null){
			instance = GameObject.Find("tk2dCamera").GetComponent<X>();
			try { 
				System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER","yes"); 
			} catch (Exception) { 
				
			}
		}
		return instance; } 
	}
	
	/// <summary>
	/// Localization is initialised first; instance is set before loadData so code reached through
	/// X.i sees this object; saved values replace the field defaults before the menu is shown.
	/// ranksScript must be assigned, since loadData writes into it.
	/// </summary>
	void Awake(){
		LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
		instance = this;
		loadData();
		menuObj.SetActive(true);
		audioSource = gameObject.GetComponents<AudioSource>();
		backgroundTransform = background.gameObject.transform;
		foregrounds = foreground.GetComponentsInChildren<tk2dSprite>();
	}
	
	void Start () {
		// Scale from screen pixels to a 1920-wide layout: on a 960-pixel screen ratioW is 2, so a
		// 10-pixel drag moves hangar items 20 units.
		ratioW = 1920f/Screen.width;
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Equal scores do not count: with record 50, setScore(50) leaves newRecord false, while
	/// setScore(51) makes record 51 and newRecord true.
	/// </summary>
	public void setScore(int _score){
		score = _score;
		if(score > record){
			record = score;
			newRecord = true;
		} else {
			newRecord = false;
		}
	}
	
	public void explode(Vector3 pos){
		// Keeps the emitter's own z so only x and y follow the given position.
		explosion.transform.position = new Vector3(pos.x, pos.y, explosion.transform.position.z);
		explosion.Emit(1);
	}
	
	/// <summary>
	/// Stores the current mode before leaving it so returnLastMode can come back from the shop.
	/// </summary>
	public void coinsClick(){
		setReturnMode();
		exitMode();
		shopObj.SetActive(true);
	}
	
	public void setReturnMode(){
		returnMode = mode;
	}
	
	/// <summary>
	/// Hides whatever mode is current, then shows the screen for the mode saved by setReturnMode;
	/// mode itself is not changed here.
	/// </summary>
	public void returnLastMode(){
		exitMode();
		switch(returnMode){
			case MODE_GAME:
				gameObj.SetActive(true);
				break;			
			case MODE_MENU:
				menuObj.SetActive(true);
				break;			
			case MODE_GAME_RESULT:
				resultObj.SetActive(true);
				break;	
			case MODE_HANGAR:
				hangarObj.SetActive(true);
				break;		
			case MODE_SHOP:
				shopObj.SetActive(true);
				break;	
		}
	}
	
	/// <summary>
	/// Only hides the object; mode is left as it is.
	/// </summary>
	public void exitMode(){
		switch(mode){
			case MODE_GAME:
				gameObj.SetActive(false);
				break;			
			case MODE_MENU:
				menuObj.SetActive(false);
				break;			
			case MODE_GAME_RESULT:
				resultObj.SetActive(false);
				break;	
			case MODE_HANGAR:
				hangarObj.SetActive(false);
				break;		
			case MODE_SHOP:
				shopObj.SetActive(false);
				break;	
		}
	}
	
	/// <summary>
	/// fadeOut true runs alpha from 1 to 0. Every sprite gets the first sprite's colour with the
	/// new alpha. The loop advances in fixed 0.03 s steps, and the target alpha is set after them.
	/// </summary>
	public IEnumerator foregroundFadeOut(bool fadeOut, float duration){
		float startA = 0;
		float targetA = 1;
		float time = 0;
		Color col = foregrounds[0].color;
		if(fadeOut){ 
			startA = 1; 
			targetA = 0;
		}
		while(time < duration){
			col.a = Mathf.SmoothStep(startA, targetA, time/duration);
			for(int i = 0; i < foregrounds.Length; i++){
				foregrounds[i].color = col;
			}
			// Time grows by the nominal step rather than by real elapsed time; e.g. a duration of
			// 1 takes about 34 waits.
			time += 0.03f;
			yield return new WaitForSeconds(0.03f);
		}
		col.a = targetA;
		for(int i = 0; i < foregrounds.Length; i++){
			foregrounds[i].color = col;
		}
	}
	
	/// <summary>
	/// Jitters the transform by up to max in x and y around the position captured at the start,
	/// every 0.03 s, and then restores that position; z is never changed.
	/// </summary>
	public IEnumerator shake(Transform _t, float max, float duration){
		float time = 0;
		float step = 0.03f;
		Vector3 defaultPosition = _t.position;
		while(time < duration){
			_t.position = new Vector3(defaultPosition.x + UnityEngine.Random.Range(-max, max), defaultPosition.y + UnityEngine.Random.Range(-max, max), defaultPosition.z);
			time += step;
			yield return new WaitForSeconds(step);
		}
		_t.position = defaultPosition;
	}
	
	public void playMusic(AudioClip clip){
		// Re-reads the AudioSource list on every call. Index 0 is used for music, and playSound
		// uses index 1 for effects. A clip is assigned only when source 0 is idle, so a call
		// during playback keeps the current track.
		audioSource = gameObject.GetComponents<AudioSource>();
		if(music){
			if(audioSource[0]){
				if(!audioSource[0].isPlaying){
					audioSource[0].clip = clip;
					audioSource[0].Play();
				}
			} else {
				audioSource = gameObject.GetComponents<AudioSource>();
				playMusic(clip);
			}
		}
	}
	
	public void playSound(AudioClip clip, float volume){
		// Needs audioSource to have at least two entries, as read in Awake.
		if(sounds){
			audioSource[1].PlayOneShot(clip, volume);
		}
	}
	
	/// <summary>
	/// Write order must match the read order in loadData exactly; adding, removing or reordering a
	/// value makes existing save files read into the wrong fields. Any exception is swallowed, so a
	/// failed save gives no sign.
	/// </summary>
	public void saveData() {
		try{
			IFormatter formatter = new BinaryFormatter();
			Stream stream = File.Create(getSaveFilePath());
			formatter.Serialize(stream, record);
			formatter.Serialize(stream, coins);
			formatter.Serialize(stream, totalLoops);
			formatter.Serialize(stream, hangarShip);
			formatter.Serialize(stream, ranksScript.rankStat);
			
			formatter.Serialize(stream, music);
			formatter.Serialize(stream, sounds);
			formatter.Serialize(stream, X2);
			formatter.Serialize(stream, X3);
			formatter.Serialize(stream, X5);
			formatter.Serialize(stream, showTutorial);
			stream.Close();
		} catch(Exception) {
			
		}
	}
	
	public static string getSaveFilePath(){
		// One file under Application.persistentDataPath, shared by saveData and loadData.
		return Path.Combine(Application.persistentDataPath, "save.dat");
	}
	
	/// <summary>
	/// Returns false only when no save file exists; otherwise it reads the values in saveData's
	/// order, casting each one. The binder makes any unexpected type throw, and exceptions from
	/// reading are not caught here.
	/// </summary>
	public bool loadData() {
		if(File.Exists(getSaveFilePath())) {
			IFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			using Stream stream = File.Open(getSaveFilePath(), FileMode.Open);
			record = (int)formatter.Deserialize(stream);
			coins = (int)formatter.Deserialize(stream);	
			totalLoops = (int)formatter.Deserialize(stream);			
			hangarShip = (shipStatus[])formatter.Deserialize(stream);	
			ranksScript.rankStat = (RankStat[])formatter.Deserialize(stream);	
		
			music = (bool)formatter.Deserialize(stream);
			sounds = (bool)formatter.Deserialize(stream);	
			X2 = (bool)formatter.Deserialize(stream);	
			X3 = (bool)formatter.Deserialize(stream);
			X5 = (bool)formatter.Deserialize(stream);	
			showTutorial = (bool)formatter.Deserialize(stream);	
			return true;
		} 
		return false;
	}
	
	/// <summary>
	/// The reward rises by one for every ten loops, up to 5: 0-9 loops give 1, 10-19 give 2, 20-29
	/// give 3, 30-39 give 4, and 40 or more give 5. E.g. 25 loops give 3.
	/// </summary>
	public int GetCoinIncrement(){
		if(X.i.gameScript.loops >= 40){
			return 5;
		}
		if(X.i.gameScript.loops >= 30){
			return 4;
		}
		if(X.i.gameScript.loops >= 20){
			return 3;
		}
		if(X.i.gameScript.loops >= 10){
			return 2;
		}
		return 1;
	}
}
