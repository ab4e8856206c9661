/*
 * Drives a checkpoint's coin. prepairCoin plays a sound, then bursts two beam emitters for 0.2 s,
 * pauses 0.1 s, plays coinBeam, and shows the coin 0.2 s later. collectCoin hides the coin and
 * shows the collect effect. Both do nothing while the tutorial is showing.
 */
using UnityEngine;
using System.Collections;

public class checkpoint : MonoBehaviour {
	public GameObject coin;
	public ParticleSystem coinBeam;
	public ParticleSystem beam1;
	public ParticleSystem beam2;
	public AudioClip prepairCoinSound;
	private float time;
	private float coinSpawn = 1f;
	public GameObject collectCoinObj;
	
	// Use this for initialization
	void Awake () {
		// Beams start silent with short-lived, fast particles; spawnCoin only switches
		// emissionRate on and off.
		beam1.emissionRate = 0f;
		beam2.emissionRate = 0f;
		beam1.startLifetime = 0.3f;
		beam2.startLifetime = 0.3f;
		beam1.startSpeed = 600f;
		beam2.startSpeed = 600f;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void collectCoin(){
		if(X.i.showTutorial)
			return;
		coin.SetActive(false);
		collectCoinObj.SetActive(true);
	}
	
	public void prepairCoin(){
		if(X.i.showTutorial)
			return;
		StartCoroutine(spawnCoin());
	}
	
	private IEnumerator spawnCoin(){
		X.i.playSound(prepairCoinSound, 0.5f);
		beam1.emissionRate = 30f;
		beam2.emissionRate = 30f;
		yield return new WaitForSeconds(0.2f);
		beam1.emissionRate = 0f;
		beam2.emissionRate = 0f;
		yield return new WaitForSeconds(0.1f);
		coinBeam.Play();
		yield return new WaitForSeconds(0.2f);
		coin.SetActive(true);
	}
}
