/*
 * On Awake, fills its text mesh with the string for StringID, turning written \n into line breaks.
 */
using UnityEngine;

public class SetLocalizedText : MonoBehaviour {
	
	public string StringID;
	
	// Use this for initialization
	void Awake () {
		
		GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n");
	}
}
