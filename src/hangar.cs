/*
 * Runs the ship-selection screen. Eight ship items are built in a row, 400 units apart, under an
 * itemList object that the player drags sideways by touch or mouse. On release the list eases to
 * the nearest item, or back inside its ends. The item nearest the centre becomes the selection,
 * and its stats and button label are refreshed. The button equips an owned ship, buys a locked one
 * when there are enough coins, or starts the game with the equipped one, saving through X each
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class hangar : MonoBehaviour, IScreen {
	public GameObject hangarItem;
	public GameObject middleAnchor;
	private GameObject itemList;
	private GameObject[] hangarItems;
	private hangarItem[] hangarItemsScript;
	public tk2dSpriteCollectionData collection;
	public tk2dTextMesh buttonText;
	private bool touched = false;
	private Vector2 touchPos;
	private Vector2 lastPos;
	private float touchDelta;
	private float totalTouchDelta;
	private int select;
	private bool itemClicked;
	private float smoothTime;
	private float smoothFrom;
	private float smoothTo;
	/// <summary>
	/// Scroll limit: -2800 is the position of item 7 (7 × 400), the last of eight.
	/// </summary>
	private float listW = 2800;
	private bool smoothing;
	/// <summary>
	/// These arrays are indexed by ship slot alongside X.i.shipStat and X.i.hangarShip; shipPrice
	/// sets how many items are built, while the prices shown come from shipStat.
	/// </summary>
	private string[] spriteNames = new string[]{"raketa_01", "raketa_02", "raketa_03", "raketa_04", "raketa_05", "raketa_06", "raketa_07", "raketa_08"};
	private string[] shipNames = new string[]{"Alpha Wing", "Cross Wing", "No Wings", "Hammer", "Seashape", "Marauder", "Millenium", "Goldenium"};
	private int[] shipPrice = new int[]{100, 400, 900, 1500, 3000, 4000, 6000, 9000};
	private bool bounceRunning;
	public AudioClip buyShip;
	public AudioClip clipScroll;
	public AudioClip clipSelect;
	public AudioClip clipNoMoney;	
	public GameObject specialOffer;
	public tk2dTextMesh[] statText;
	public tk2dSlicedSprite statTable;
	
	public GameObject noMoneyObj;
	public GameObject noMoneyBtn;

	void Awake () {
		initItems();
		updateBuyAchievement();
		select = 0;
		// Stat values for ship 0 at start, by the same formulas Update uses on scroll.
		statText[1].text = (int)(Mathf.Pow(X.i.shipStat[select].maxSpeed, 3)*100) + "";
		statText[3].text = (int)((1.2f-X.i.shipStat[select].minSpeed)*100) + "";
		statText[5].text = X.i.shipStat[select].lives + "";
	}

	/// <summary>
	/// Lays out the stat table. The label texts (even indexes) plus three margins give the table
	/// width, and every text is first placed at half that width. Pairs are then moved left from the
	/// right edge: value 5 with label 4, then 3 with 2, then 1 with 0, each pair one label width
	/// and one margin further left. The layout uses the texts set in Awake.
	/// </summary>
	void Start () {		
		float allTextWidth;
		float statMargin = 170f;
		float statTableRightMargin = 20;
		float itemX = 0f;
		allTextWidth = 0f;
		for(int i = 0; i < statText.Length; i+=2){
			if(i%2 == 0){
				allTextWidth += statText[i].GetEstimatedMeshBoundsForString(statText[i].text).size.x;
			}
		}
		allTextWidth += 3f*statMargin;
		statText[0].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statText[2].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statText[4].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statText[1].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statText[3].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statText[5].transform.localPosition = new Vector3(allTextWidth/2f, statText[0].transform.localPosition.y, statText[0].transform.localPosition.z);
		statTable.dimensions = new Vector2(allTextWidth, statTable.dimensions.y);
		itemX += statMargin / 2f + statText[5].GetEstimatedMeshBoundsForString(statText[5].text).size.x / 2f;
		statText[5].transform.Translate(Vector3.left * (itemX-statText[5].GetEstimatedMeshBoundsForString(statText[5].text).size.x/2f-statTableRightMargin));
		statText[4].transform.Translate(Vector3.left * (itemX));
		itemX += statText[4].GetEstimatedMeshBoundsForString(statText[4].text).size.x;
		itemX += statMargin;
		statText[3].transform.Translate(Vector3.left * (itemX-statText[3].GetEstimatedMeshBoundsForString(statText[3].text).size.x/2f-statTableRightMargin));
		statText[2].transform.Translate(Vector3.left * (itemX));
		itemX += statText[2].GetEstimatedMeshBoundsForString(statText[2].text).size.x;
		itemX += statMargin;
		statText[1].transform.Translate(Vector3.left * (itemX-statText[1].GetEstimatedMeshBoundsForString(statText[1].text).size.x/2f-statTableRightMargin));
		statText[0].transform.Translate(Vector3.left * (itemX));		
	}
	
	/// <summary>
	/// Items are created at world x = i × 400 and then moved under itemList, which sits at
	/// middleAnchor's origin. Each item gets its sprite twice (owned and unowned look), its price,
	/// its name and its index.
	/// </summary>
	private void initItems(){
		itemList = new GameObject();
		itemList.name = "itemList";
		itemList.transform.parent = middleAnchor.transform;
		itemList.transform.localPosition = new Vector3(0,0,0);
		hangarItems = new GameObject[shipPrice.Length];
		hangarItemsScript = new hangarItem[shipPrice.Length];
		for(int i = 0; i < hangarItems.Length; i++){
			hangarItems[i] = Instantiate(hangarItem, new Vector3(i*400f,35,0), Quaternion.identity) as GameObject;
			hangarItems[i].transform.parent = itemList.transform;
			hangarItemsScript[i] = hangarItems[i].GetComponent<hangarItem>();
			hangarItemsScript[i].shipSprite.SetSprite(collection, collection.GetSpriteIdByName(spriteNames[i]));
			hangarItemsScript[i].shipSpriteUnowned.SetSprite(collection, collection.GetSpriteIdByName(spriteNames[i]));
			hangarItemsScript[i].setPrice(X.i.shipStat[i].price);
			hangarItemsScript[i].setName(shipNames[i]);
			hangarItemsScript[i].setId(i);
		}		
	}
	
	private void GetEngineStatValue (){
		
	}
	
	private void GetBrakeStatValue(){
		
	}
	
	/// <summary>
	/// Marks the hangar as the current mode, clears any leftover touch and fades the foreground out
	/// to reveal the screen; the special-offer object follows X.i.specialOffer on each enable.
	/// </summary>
	void OnEnable () {
		X.mode = X.MODE_HANGAR;
		touched = false;
		StartCoroutine(showScreen());
		if(X.i.specialOffer){
			specialOffer.SetActive(true);
		} else {
			specialOffer.SetActive(false);
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
		    backClick();
		}
		setTouch();
		
		// While held, the list follows the pointer by the frame's x movement scaled by ratioW, and
		// totalTouchDelta sums the absolute movement that setTouch uses to tell a tap from a drag.
		if(touched){
			smoothTime = 0;
			// A negative lastPos.x is replaced by the current position, so that frame moves
			// nothing.
			if(lastPos.x < 0){
				lastPos = touchPos; 
			}
			touchDelta = (touchPos.x - lastPos.x)*X.i.ratioW;
			totalTouchDelta += Mathf.Abs(touchDelta);
			itemList.transform.Translate(touchDelta, 0, 0);
			lastPos = touchPos;
		} else {
			// smoothTime is zeroed on every held frame, so the first frame after release picks the
			// snap target. SmoothStep then eases toward it as smoothTime grows by three times the
			// frame time, arriving in about a third of a second.
			if(smoothTime == 0){
				setNewSnapPosition();
			}
			if(smoothing){
				itemList.transform.position = new Vector3(Mathf.SmoothStep(smoothFrom, smoothTo, smoothTime), itemList.transform.position.y, itemList.transform.position.z);
			}
			smoothTime += Time.smoothDeltaTime*3;
		}
		
		int prevSelected = select;
		if(!itemClicked){			
			// The selection is the item nearest the list offset: x = -1050 gives 2.625, which
			// rounds to 3. Positions past either end give indexes outside 0-7, which the range
			// checks below ignore.
			select = (int)Mathf.Round(itemList.transform.position.x / -400f);
		}
		// Stats, bounce and scroll sound happen only when the selection changes to a valid index;
		// e.g. maxSpeed 1.5 shows (int)(3.375 × 100) = 337.
		if(select >= 0 && select < hangarItems.Length && prevSelected != select){
			statText[1].text = (int)(Mathf.Pow(X.i.shipStat[select].maxSpeed, 3)*100) + "";
			statText[3].text = (int)((1.2f-X.i.shipStat[select].minSpeed)*100) + "";
			statText[5].text = X.i.shipStat[select].lives + "";
			if(!bounceRunning){
				StartCoroutine (BounceStats());
			}
			X.i.playSound(clipScroll, 1f);
		}
		
		updateButton();
	}
	
	void updateButton(){		
		if(select >= 0 && select < hangarItems.Length){
			if(X.i.hangarShip[select] == shipStatus.OWNED){
				buttonText.text = LocalizationManager.i.GetText(LString.EQUIP);
			} else if(X.i.hangarShip[select] == shipStatus.EQUIPPED){
				buttonText.text = LocalizationManager.i.GetText(LString.PLAY);
			} else {
				buttonText.text = LocalizationManager.i.GetText(LString.BUY);
			}
		}
	}
	
	/// <summary>
	/// Past the first item (x above 0) the list returns to 0, and past the last one (below -listW)
	/// it returns to -listW; otherwise it goes to the selected item's slot, e.g. select 3 snaps to
	/// -1200.
	/// </summary>
	private void setNewSnapPosition(){
		smoothing = true;
		if(itemList.transform.position.x > 0){
			smoothTo = 0;
			smoothFrom = itemList.transform.position.x;
		} else if(itemList.transform.position.x < -listW){
			smoothTo = -listW;
			smoothFrom = itemList.transform.position.x;
		} else {
			smoothTo = -select*400;
			smoothFrom = itemList.transform.position.x;
		}
	}
	
	/// <summary>
	/// Touch takes priority over the mouse, and the first held frame resets totalTouchDelta and
	/// lastPos. On release, a movement shorter than 2% of the screen width counts as a tap: it
	/// raycasts from the last position, and if the hit object's name contains hangar_item it
	/// selects that item's id. totalTouchDelta is in scaled units, so on a 1000-pixel screen
	/// (ratioW 1.92) the limit of 20 means about 10 raw pixels.
	/// </summary>
	private void setTouch(){
		if(Input.touchCount > 0){
			touchPos = Input.touches[0].position;
			if(!touched){
				totalTouchDelta = 0;
				lastPos = touchPos;
			}
			touched = true;
		} else if(Input.GetMouseButton(0)){
			touchPos = Input.mousePosition;
			if(!touched){
				totalTouchDelta = 0;
				lastPos = touchPos;
			}
			touched = true;
		} else {
			// itemClicked stays true only on the release frame of a tap, long enough for Update to
			// snap to the tapped item instead of recomputing the selection from the position.
			itemClicked = false;
			if(touched && totalTouchDelta < Screen.width*0.02){
				Ray r = Camera.main.ScreenPointToRay(lastPos);
		        RaycastHit hit;
		        if(Physics.Raycast(r,out hit,1000.0f)) {
		        	hangarItem item = null;
		        	if(hit.collider.gameObject.name.Contains("hangar_item")){
						item = hit.collider.gameObject.GetComponent<hangarItem>();
						select = item.getId();
		        		itemClicked = true;
		        		} 
				}       	
			}
			touchPos = new Vector2(X.NULL, X.NULL);
			touched = false;
		}
	}
	
	/// <summary>
	/// Ignored while a transition runs; shows the menu directly rather than through exitMode.
	/// </summary>
	public void backClick(){
		if(!X.animating){
			X.i.menuObj.SetActive(true);
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Turns every equipped ship back into an owned one and refreshes its item, so only the ship
	/// the caller equips next stays equipped.
	/// </summary>
	private void unequipShip(){
		for(int i = 0; i < X.i.hangarShip.Length; i++){
			if(X.i.hangarShip[i] == shipStatus.EQUIPPED){
				X.i.hangarShip[i] = shipStatus.OWNED;
				hangarItemsScript[i].updateStatus();
			}
		}
	}
	
	/// <summary>
	/// One button with three outcomes, chosen by the selected ship's status. Equipped starts the
	/// game through hideScreen. Owned swaps it in as the equipped ship. Locked buys and equips it
	/// when the coins reach the price (400 coins buy a 400-coin ship, leaving 0), or else shows the
	/// no-money popup. Progress is saved in every case, including the no-money one.
	/// </summary>
	public void newGameClick(){
		if(!X.animating && select >= 0 && select < hangarItems.Length){
			if(X.i.hangarShip[select] == shipStatus.EQUIPPED){
				X.i.revived = false;
				X.animating = true;
				// animating is set here and again in hideScreen, so further clicks are ignored
				// until the fade ends.
				StartCoroutine(hideScreen(X.i.gameObj));
			} else if(X.i.hangarShip[select] == shipStatus.OWNED){
				unequipShip();
				X.i.hangarShip[select] = shipStatus.EQUIPPED;
				hangarItemsScript[select].updateStatus();
				X.i.playSound(clipSelect, 1f);
			} else {
				if(X.i.coins >= X.i.shipStat[select].price){
					X.i.coins -= X.i.shipStat[select].price;
					unequipShip();
					X.i.hangarShip[select] = shipStatus.EQUIPPED;
					hangarItemsScript[select].updateStatus();
					X.i.playSound(buyShip, 1f);
					updateBuyAchievement();
				} else {
					X.i.playSound(clipNoMoney, 1f);
					noMoneyObj.SetActive(true);
					noMoneyBtn.SetActive(true);
				}
			}
			X.i.saveData();
		}
	}
	
	public void noMoneyclick(){
		noMoneyObj.SetActive(false);
		noMoneyBtn.SetActive(false);
	}
	
	public void SpecialOffer(){
		X.i.coinsClick();
	}
	
	public IEnumerator showScreen(){
		yield return StartCoroutine(X.i.foregroundFadeOut(true, 1f));
	}
	
	/// <summary>
	/// Fades the foreground in over 0.5 s, then swaps this screen for the given object and clears
	/// X.animating.
	/// </summary>
	public IEnumerator hideScreen(GameObject activate){
		X.animating = true;
		yield return StartCoroutine(X.i.foregroundFadeOut(false, 0.5f));
		gameObject.SetActive(false);
		activate.SetActive(true);
		X.animating = false;
	}
	
	/// <summary>
	/// Scales the three value texts to 2, then steps them down by 0.2 every 0.03 s until the scale
	/// is no longer above 1; bounceRunning keeps a second run from starting in the meantime.
	/// </summary>
	public IEnumerator BounceStats(){
		bounceRunning = true ;
		float bounceScale = 2f;
		statText[1].transform.localScale = new Vector3(bounceScale,bounceScale,1);
		statText[3].transform.localScale = new Vector3(bounceScale,bounceScale,1);
		statText[5].transform.localScale = new Vector3(bounceScale,bounceScale,1);

		while(bounceScale>1f){
			bounceScale-=0.2f;
			statText[1].transform.localScale = new Vector3(bounceScale,bounceScale,1);
			statText[3].transform.localScale = new Vector3(bounceScale,bounceScale,1);
			statText[5].transform.localScale = new Vector3(bounceScale,bounceScale,1);
			yield return new WaitForSeconds(0.03f); 
		}
		yield return null;
		bounceRunning=false;
	}
	
	private void updateBuyAchievement(){
		
	}
}
