/*
 * Sets up the equipped ship each time it is enabled, then fades its mirror shadow and bloom quads
 * with the ship's roll every frame. OnEnable activates each ship whose hangar entry is EQUIPPED,
 * keeping the last one as currentPlayer, hides the others, and gathers warp particle systems and
 * bloom materials by child name. Trigger hits on checkpoints and enemies are passed to Game.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	Game game;
	Transform _transform;
	
	public GameObject[] ship;
	public GameObject currentPlayer;
	private tk2dSprite shipSprite;
	private tk2dSprite shipSpriteShadow;
	private PlayerConfig playerConfig;
	
	public List<ParticleSystem> warp = new List<ParticleSystem> ();
	public List<Material> bloom_1 = new List<Material> ();
	public List<Material> bloom_2 = new List<Material> ();
	
	/// <summary>
	/// Split point for the two bloom sets: bloom_1 lights as shadow alpha drops below 0.7, and
	/// bloom_2 lights as it rises above 0.3.
	/// </summary>
	float alphaBloomValue = 0.7f;
	
	bool canAddLoop = true;
	
	void Awake ()
	{
		_transform = transform;
		game = X.i.gameObj.GetComponent <Game> ();
	}
	
	void OnEnable ()
	{
		_transform.rotation = Quaternion.Euler (0f, 0f, -90f);
		
		for (int i = 0; i < ship.Length; i++) 
		{
			if (X.i.hangarShip [i] == shipStatus.EQUIPPED)
			{
				ship [i].SetActive (true);
				playerConfig = ship [i].GetComponent <PlayerConfig> ();
				currentPlayer = ship [i];
				game.setShipStats (i);
				warp.Clear ();
				bloom_1.Clear ();
				bloom_2.Clear ();
				foreach (Transform child in currentPlayer.transform)
				{
					if (child.name.Contains ("warp"))
					{
						warp.Add (child.gameObject.GetComponent <ParticleSystem> ());
					}
					else if (child.name.Contains ("bloom"))
					{
						bloom_1.Add (child.gameObject.GetComponent <MeshRenderer> ().material);
					}
					else if (child.name.Equals ("mirrorShadow"))
					{
						foreach (Transform child_2 in child)
						{
							if (child_2.name.Contains ("bloom"))
							{
								bloom_2.Add (child_2.gameObject.GetComponent <MeshRenderer> ().material);
							}
						}
					}
				}
			}
			else
			{
				ship [i].SetActive (false);
			}
		}
		shipSprite = currentPlayer.GetComponent <tk2dSprite> ();
		shipSpriteShadow = currentPlayer.transform.FindChild ("mirrorShadow").gameObject.GetComponent <tk2dSprite> ();
		canAddLoop = true;
	}
	
	void Update ()
	{
		float z = _transform.eulerAngles.z;
		Color color = shipSpriteShadow.color;
		// Shadow alpha rises from 0 to 1 over 0–180° of z and falls back over 180–360°, e.g. z=90
		// or z=270 gives 0.5, and z=200 gives 1-20/180≈0.89.
		if (z>=180)
		{
			z %= 180;
			color.a = 1f - (z / 180);
		}
		else
		{
			z %= 180;
			color.a = z / 180;
		}
		shipSpriteShadow.color = color;
		
		if (bloom_1.Count > 0)
		{
			Color color_1 = bloom_1 [0].GetColor ("_TintColor");
			Color color_2 = bloom_1 [0].GetColor ("_TintColor");
			
			if (color.a > (1f - alphaBloomValue))
			{	
				// Both tints start from bloom_1[0]'s color. E.g. shadow alpha 0.65 with maxBloom
				// 0.4 gives (0.65-0.3)/0.7×0.4 = 0.2.
				color_1.a = ((shipSpriteShadow.color.a - (1f - alphaBloomValue))) / alphaBloomValue * playerConfig.maxBloom;
			}
			else
			{
				color_1.a = 0f;
			}
			
			if (color.a < alphaBloomValue)
			{	
				color_2.a = ((alphaBloomValue - shipSpriteShadow.color.a)) / alphaBloomValue * playerConfig.maxBloom * playerConfig.leftSideIntensity;
			}
			else
			{
				color_2.a = 0f;
			}
			
			// The colors cross over: bloom_1 takes color_2 and bloom_2 takes color_1.
			for (int i = 0; i < bloom_1.Count; i++)
			{
				bloom_1 [i].SetColor ("_TintColor", color_2);
			}
			for (int i = 0; i < bloom_2.Count; i++)
			{
				bloom_2 [i].SetColor ("_TintColor", color_1);
			}
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		string layerName = LayerMask.LayerToName (collider.gameObject.layer);
		if (layerName.Equals ("checkpoint"))
		{
			collider.gameObject.GetComponent <checkpoint> ().collectCoin ();
			// Cleared on entry and set again on exit, so one pass through a checkpoint adds at
			// most one loop even if the trigger fires again.
			if (canAddLoop)
			{
				game.AddLoop ();
			}
			canAddLoop = false;
		}
		else if (layerName.Equals ("enemy"))
		{
			game.Crash (collider.transform.position);
			// Deactivates the object two levels above the enemy's collider.
			collider.transform.parent.parent.gameObject.SetActive (false);
			game.objAvoid.SetActive (false);
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		string layerName = LayerMask.LayerToName (collider.gameObject.layer);
		if (layerName.Equals ("checkpoint"))
		{
			collider.gameObject.GetComponent <checkpoint> ().prepairCoin ();
			canAddLoop = true;
		}
	}
	
	public void setWarp (bool active)
	{
		for (int i = 0; i < warp.Count; i++)
		{
			if (active)
			{
				warp [i].Play ();
			}
			else
			{
				warp [i].Stop ();
			}
		}
	}
}
