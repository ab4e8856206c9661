/*
 * Shows one ship card in the hangar list and updates how it looks as it moves. Every frame, Update
 * shrinks and fades the card based on its horizontal distance from x = 0, and it fades through the
 * tk2dAlphaControl on the same object. setId stores the card's index into X.i.hangarShip and calls
 * updateStatus, which chooses the selection marker, the price and the owned or greyed ship sprite
 * for that status. setName and setPrice only fill in the text.
 */
using UnityEngine;

public class hangarItem : MonoBehaviour {
	
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite shipSprite;
	public tk2dSprite shipSpriteUnowned;
	public tk2dTextMesh shipName;
	public tk2dTextMesh shipPrice;
	public tk2dTextMesh questionMark;
		
	public tk2dSprite select1;
	public tk2dSprite select2;
	public tk2dSprite select3;
	
	private tk2dAlphaControl alphaControl;
	
	private Transform _transform;
	private Material bgMat;
	private int id;
	private Color col;
	private Color unownedColor = new Color(0.3f, 0.3f, 0.3f, 1.0f); 
	private Color ownedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f); 
	private float scale;
	private float alpha;
	private float scaleMax = 3000.0f;
	private float alphaMax = 1300.0f;

	void Awake(){
		_transform = transform;
		// Replaces any sprite assigned in the Inspector with the sliced sprite on this object.
		// initLists must run here, before Update first calls setAlpha.
		bgSprite = gameObject.GetComponent<tk2dSlicedSprite>();
		alphaControl = gameObject.GetComponent<tk2dAlphaControl>();
		alphaControl.initLists();
		
		shipSpriteUnowned.color = unownedColor;
	}
	
	void Update () {
		// At x = 0 both values are 1. At x = ±1300 alpha reaches 0 while scale is (3000 - 1300) /
		// 3000 ≈ 0.57, so cards fade out well before they shrink away.
		scale = (scaleMax - Mathf.Abs(_transform.position.x)) / scaleMax;
		alpha = (alphaMax - Mathf.Abs(_transform.position.x)) / alphaMax;
		_transform.localScale = new Vector3(scale, scale, 1.0f);
		alphaControl.setAlpha(alpha);
	}
	
	void setChildrenAlpha(float value) {
		// This changes the stored unowned colour itself, so later uses keep this alpha.
		unownedColor.a=value;
		
		col = bgSprite.color;
		col.a = value;
		bgSprite.color = col;
		
		// From here on, col holds the background's colour with the new alpha. The owned ship and
		// the three markers therefore take the background's RGB as well as its alpha.
		if(X.i.hangarShip[id]==shipStatus.OWNED || X.i.hangarShip[id]==shipStatus.EQUIPPED) {
			shipSprite.color = col;		
		}
		else {
			shipSprite.color = unownedColor;		
		}
		
		select1.color = col;
		select2.color = col;
		select3.color = col;
		
		col = shipName.color;
		col.a = value;
		shipName.color = col;
		
		col = shipPrice.color;
		col.a = value;
		shipPrice.color = col;
	}
	
	public void setPrice(int value) {
		shipPrice.text=value.ToString();
	}
	
	public void setName(string value) {
		shipName.text=value;
	}
	
	public void setId(int _id) {
		id=_id;
		updateStatus();
	}
	
	public int getId() {
		return id;
	}
	
	public void updateStatus() {
		// All three markers are hidden first so that the branch below turns exactly one back on:
		// select3 for OWNED, select2 for EQUIPPED, select1 for any other status.
		select1.gameObject.SetActive(false);
		select2.gameObject.SetActive(false);
		select3.gameObject.SetActive(false);
		
		Debug.Log("update status " + id);
		
		if(X.i.hangarShip[id]==shipStatus.OWNED) {
			shipPrice.gameObject.SetActive(false);
			select3.gameObject.SetActive(true);
			questionMark.gameObject.SetActive(false);
			shipSprite.gameObject.SetActive(true);
			shipSpriteUnowned.gameObject.SetActive(false);
		}
		else if(X.i.hangarShip[id]==shipStatus.EQUIPPED) {			
			shipPrice.gameObject.SetActive(false);
			select2.gameObject.SetActive(true);
			questionMark.gameObject.SetActive(false);
			shipSprite.gameObject.SetActive(true);
			shipSpriteUnowned.gameObject.SetActive(false);
		}
		else {
			select1.gameObject.SetActive(true);
			questionMark.gameObject.SetActive(true);
			shipSprite.gameObject.SetActive(false);
			shipSpriteUnowned.gameObject.SetActive(true);
		}
	}
}
