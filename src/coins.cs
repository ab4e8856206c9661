/*
 * Shows the coin total from X.i.coins in a text mesh and updates it whenever the value changes. A
 * jump of more than 50 flashes the text larger and white and emits particles, and later frames
 * ease it back to the color captured on enable.
 */
using UnityEngine;
using System.Collections;

public class coins : MonoBehaviour, IScreen {
	
	public tk2dTextMesh coinsTxt;
	public GameObject coin;
	public ParticleSystem particles;

	private int lastValue;
	private Transform _transform;
	private Color originColor;

	void Awake(){
		_transform = transform;
	}

	void OnEnable(){
		lastValue = X.i.coins;
		coinsTxt.text = X.i.coins.ToString();
		originColor = coinsTxt.color;
	}


	void Update () {
		if (lastValue != X.i.coins) {
			coinsTxt.text = X.i.coins.ToString();

			// Example: going from 100 to 160 differs by 60 and triggers the flash; going from 100
			// to 140 only updates the text.
			if(Mathf.Abs(lastValue - X.i.coins) > 50){
				coinsTxt.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
				coinsTxt.color = Color.white;
				particles.Emit(30);
			}

			lastValue = X.i.coins;
		}

		if (coinsTxt.transform.localScale.x > 1f) {
			// Each frame closes part of the remaining gap, so scale and color settle gradually.
			float s = Mathf.Lerp(coinsTxt.transform.localScale.x, 1f, Time.deltaTime*4);
			Color c = Color.Lerp (coinsTxt.color, originColor, Time.deltaTime * 4);
			coinsTxt.transform.localScale = new Vector3(s,s,1f);
			coinsTxt.color = c;
		}
	}


	
	public IEnumerator showScreen()	{

		yield return new WaitForSeconds(0.2f);
	}
	
	public IEnumerator hideScreen(GameObject activate) {
		yield return new WaitForSeconds(0.2f);
	}
}
