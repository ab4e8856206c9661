/*
 * Fades a whole sprite hierarchy as one group. initLists gathers the tk2d sprites and text meshes
 * on this object and all of its descendants and records each one's starting alpha. setAlpha then
 * multiplies those starting values by one factor, so an element at 0.8 set to 0.5 becomes 0.4.
 * initLists must be called before setAlpha or Fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tk2dAlphaControl : MonoBehaviour {
	
	private List<tk2dBaseSprite> baseSpriteList;
	private List<tk2dTextMesh> textMeshList;
	
	private float[] baseSpriteDefaultAlpha;
	private float[] textMeshDefaultAlpha;
	
	private Color tmpColor;
			
	void Awake () {	
		
	}
	
	public void initLists() {
		baseSpriteList = new List<tk2dBaseSprite>();
		textMeshList = new List<tk2dTextMesh>();
		
		// An object that has both a sprite and a text mesh is added only as a sprite.
		if(gameObject.GetComponent<tk2dBaseSprite>()) {
			baseSpriteList.Add(gameObject.GetComponent<tk2dBaseSprite>());
		}
		else if(gameObject.GetComponent<tk2dTextMesh>()) {
			textMeshList.Add(gameObject.GetComponent<tk2dTextMesh>());
		}
		
		getComponentsFromChildren(transform);
		
		setDefaultAlphaValues();
	}
	
	void getComponentsFromChildren(Transform _t) {	
		foreach (Transform child in _t) {
			if(child.gameObject.GetComponent<tk2dBaseSprite>()) {
				baseSpriteList.Add(child.gameObject.GetComponent<tk2dBaseSprite>());
			}
			else if(child.gameObject.GetComponent<tk2dTextMesh>()) {
				textMeshList.Add(child.gameObject.GetComponent<tk2dTextMesh>());
			}
			getComponentsFromChildren(child);
		}
	}
	
	/// <summary>
	/// Calling initLists again records the current alphas as the new starting values.
	/// </summary>
	void setDefaultAlphaValues() {
		textMeshDefaultAlpha = new float[textMeshList.Count];
		baseSpriteDefaultAlpha = new float[baseSpriteList.Count];
		
		
		for(int i=0; i<textMeshList.Count; i++) {
			textMeshDefaultAlpha[i] = textMeshList[i].color.a;
		}

		for(int i=0; i<baseSpriteList.Count; i++) {
			baseSpriteDefaultAlpha[i] = baseSpriteList[i].color.a;
		}
	}
	
	public void setAlpha(float alphaValue) {
		for(int i=0; i<textMeshList.Count; i++) {
			
			tmpColor = textMeshList[i].color;
			tmpColor.a = textMeshDefaultAlpha[i] * alphaValue;
			textMeshList[i].color = tmpColor;
			
		}

		for(int i=0; i<baseSpriteList.Count; i++) {		
			tmpColor = baseSpriteList[i].color;
			tmpColor.a = baseSpriteDefaultAlpha[i] * alphaValue;
			baseSpriteList[i].color = tmpColor;			
		}
	}
	
	void Update () {
	}
	
	public IEnumerator Fade(float startA, float targetA, float duration) {
		float time = 0;
        float alpha;
        while(time < duration) {
            alpha = Mathf.SmoothStep(startA, targetA, time/duration);
			setAlpha(alpha);
            // The time advances in fixed 0.03 s steps, so a 0.3 s fade takes about ten steps. The
            // final setAlpha after the loop lands exactly on targetA.
            time += 0.03f;
            yield return new WaitForSeconds(0.03f);
        }
        setAlpha(targetA);
    }
		
}
