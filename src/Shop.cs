using UnityEngine;
using System.Collections;

public class shop : MonoBehaviour, IScreen{
	
	void Awake () {
	
	}
	
	void OnEnable() {	
		// Sets the global mode to the shop each time this screen is enabled.
		X.mode = X.MODE_SHOP;
		StartCoroutine(showScreen());
	}
	
	void Update () {
	}
	
	public IEnumerator showScreen() {	
		yield return StartCoroutine(X.i.foregroundFadeOut(true, 0.3f));
	}
	
	public IEnumerator hideScreen(GameObject activate) {
		yield return new WaitForSeconds(0.2f);
	}
			
}
