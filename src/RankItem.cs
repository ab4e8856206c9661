/*
 * Shows one rank row with its objective, localized title and reward, colored by state, and claims
 * the rank's reward once X.i.record reaches the objective. ranksScript must be assigned before
 * setValues, because updateRankItem reads rankStat through it. An unclaimed, reached rank starts
 * the claim coroutine, which flags claiming and animating, adds the reward to coins, re-runs
 * updateRankItem into the claimed branch, then clears the flags and saves.
 */
using UnityEngine;
using System.Collections;

public class RankItem : MonoBehaviour {

	public tk2dTextMesh objective;
	public tk2dTextMesh text;
	public tk2dTextMesh reward;
	public GameObject claimButton;
	public ParticleSystem claimParticles;
	public AudioClip clipRank;

	[HideInInspector] public ranks ranksScript;

	private int id;
	private bool isRunning = false;

	void Awake()
	{
	}

	public void setValues(int _id) {
		id = _id;
		updateRankItem ();
	}

	void updateRankItem() {
		objective.text = ranksScript.rankStat [id].objective + " ";
		text.text = LocalizationManager.i.GetText ("RANK_" + (id+1));
		reward.text = ranksScript.rankStat [id].reward + " ®";
		// A strictly greater objective is unreached: objective 500 with record 400 stays blue,
		// while 400 counts as reached.
		if (ranksScript.rankStat [id].objective > X.i.record) {
			objective.color = ranksScript.colorBlue;
			text.color = ranksScript.colorBlue;
			reward.color = ranksScript.colorBlue;
		} else if (ranksScript.rankStat [id].claimed) {
			objective.color = ranksScript.colorOrange;
			text.color = ranksScript.colorOrange;
			reward.color = ranksScript.colorOrange;
			reward.text = " ©";
		} else {
			objective.color = ranksScript.colorBlue;
			text.color = ranksScript.colorBlue;
			reward.color = ranksScript.colorBlue;
			// The isRunning guard stops a second coroutine from starting if the row is refreshed
			// while the claim is still animating.
			if(!isRunning) StartCoroutine (claim ());
		}
	}

	public IEnumerator claim() {
		X.i.ranksScript.claiming = true;
		X.animating = true;

		isRunning = true;
		// Marking the rank claimed before the wait sends any later refresh into the orange branch.
		ranksScript.rankStat [id].claimed = true;

		yield return new WaitForSeconds (1.5f);
		float time = 0.0f;
		X.i.playSound (clipRank, 1f);
		claimParticles.Emit (100);
		Color col;
		while (time < 1.0f) {
			col = Color.Lerp(ranksScript.colorBlue ,Color.white, time );
			objective.color = col;
			text.color = col;
			col.a = 1f - time;
			reward.color = col;
			yield return new WaitForSeconds (0.03f);
			// Time goes 0, 0.06 … 0.96, so each fade runs 17 steps of at least 0.03 seconds.
			time += 0.06f;
		}

		X.i.coins += ranksScript.rankStat [id].reward;

		yield return new WaitForSeconds (0.25f);
		updateRankItem ();
		time = 0.0f;
		while (time < 1.0f) {
			col = Color.Lerp(Color.white, ranksScript.colorOrange, time );
			objective.color = col;
			text.color = col;
			col.a = time;
			reward.color = col;
			yield return new WaitForSeconds (0.03f);
			time += 0.06f;
		}
		isRunning = false;
		X.animating = false;
		X.i.ranksScript.claiming = false;
		X.i.saveData ();
	}

	void Update () {
	
	}
}
