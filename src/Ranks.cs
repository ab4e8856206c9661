/*
 * Builds one list row per RankStat entry and places the rows in a column under this object. The
 * rows are refreshed and given localized titles each time the screen is enabled.
 */
using UnityEngine;

public class ranks : MonoBehaviour {
	
	public RankStat[] rankStat;
	public GameObject rankItem;
	
	[HideInInspector]
	public GameObject[] rankItems;
	[HideInInspector]
	public RankItem[] rankItemsScript;
	
	public Color colorYellow;
	
	public Color colorOrange;
	
	public Color colorBlue;
	private Transform _transform;
	
	private int rankOffset = 70;
	public bool claiming = false;
	
	void Awake() {
		_transform = transform;
		// The rows are created before initLists runs, so the alpha control also picks up their
		// sprites and texts.
		initRanks();	
		GetComponent<tk2dAlphaControl>().initLists();
	}
	
	void OnEnable() {
		updateRank();
		
		for(int i=0; i<rankStat.Length; i++) {
			// Text keys start at one: row 0 reads RANK_1.
			rankItemsScript[i].text.text = LocalizationManager.i.GetText("RANK_" + (i+1));
		}
	}
	
	void Update() {	
				
	}
	
	void initRanks() {
		rankItems = new GameObject[rankStat.Length];
		rankItemsScript = new RankItem[rankStat.Length];
		
		for(int i=0; i<rankStat.Length; i++) {
			rankItems[i] = Instantiate(rankItem, Vector3.zero, Quaternion.identity) as GameObject;
			rankItems[i].transform.parent = _transform;
			// Rows climb 70 units each with index: row 0 sits at y = 70 and row 2 at y = 210.
			rankItems[i].transform.localPosition = new Vector3(300f, (i+1)*rankOffset, -1f);
			
			rankItemsScript[i] = rankItems[i].GetComponent<RankItem>();
			rankItemsScript[i].ranksScript = this;
			rankItemsScript[i].setValues(i);
		}
	}
	
	public void updateRank() {
		for(int i=0; i< rankStat.Length; i++) {
			rankItemsScript[i].setValues(i);
		}
	}
	
}
