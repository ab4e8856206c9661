/*
 * Drives one store button for a coin multiplier purchase. It picks the product id, buys through
 * Billing.Store and records ownership in X.i flags. CheckOwned then switches the button between
 * showing a price and showing an owned badge.
 */
using UnityEngine;

public class shopItem : MonoBehaviour {
	
	public string coinValue;
	
	private int id;
	
	public tk2dTextMesh localizedPriceString;
	
	public tk2dTextMesh buyTxt;
	
	public tk2dSprite owned;
	
	public GameObject discount;
	
	public string googleID = string.Empty;
	
	void Awake () {
		
	}
	
	void OnEnable() {
		id=-1;
		// During a special offer, the fourth product is bought under its discount id.
		if(googleID.Equals("sk.dallefen.stardrives.coins_4") && X.i.specialOffer) googleID += "_discount";

		if(X.i.specialOffer && discount) {
			discount.SetActive(true);
		}
		else if(!X.i.specialOffer && discount) {
			discount.SetActive(false);
		}
		
		CheckOwned();
	}
	
	void Update () {
	
	}
		
	public void purchase() {
		if(Billing.Store.Purchase(googleID)) {
			if(googleID.Equals("sk.dallefen.stardrives.coins_2")) X.i.X2 = true;
			else if(googleID.Equals("sk.dallefen.stardrives.coins_3")) X.i.X3 = true;
			else if(googleID.StartsWith("sk.dallefen.stardrives.coins_4")) X.i.X5 = true;
			X.i.saveData();
			CheckOwned();
		}
	}
	
	
	void CheckOwned() {
		bool isOwned = false;

		if(googleID.Equals("sk.dallefen.stardrives.coins_2")) {
			if(X.i.X2) isOwned = true;			
		}
		else if(googleID.Equals("sk.dallefen.stardrives.coins_3")) {
			if(X.i.X3) isOwned = true;
		}
		else if(googleID.Equals("sk.dallefen.stardrives.coins_4") || googleID.Equals("sk.dallefen.stardrives.coins_4_discount")) {
			if(X.i.X5) isOwned = true;
		}
						
		Debug.Log(googleID + " owned " + isOwned);
		
		if(isOwned) {
			if(discount) discount.SetActive(false);

			localizedPriceString.gameObject.SetActive(false);
			
			if(buyTxt) buyTxt.gameObject.SetActive(false);
			if(owned) owned.gameObject.SetActive(true);
			
			// Turning off the UI item stops an owned button from starting another purchase. An id
			// that matches none of the cases above is never treated as owned.
			GetComponent<tk2dUIItem>().enabled=false;
		}
		else {
			localizedPriceString.gameObject.SetActive(true);
			
			if(buyTxt) buyTxt.gameObject.SetActive(true);
			if(owned) owned.gameObject.SetActive(false);
		}	
	}
	
}
