using UnityEngine;

/// <summary>
/// Per-ship bloom tuning read by Player: maxBloom caps bloom alpha, leftSideIntensity scales the
/// fading side.
/// </summary>
public class PlayerConfig : MonoBehaviour
{
	public float leftSideIntensity = 1f;
	public float maxBloom = 0.4f;
	
	// Use this for initialization
	void Awake ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
