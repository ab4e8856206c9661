using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
	public float scale;
	
	// Use this for initialization
	void Awake ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reapplied every frame so changes to scale, e.g. from an animation, take effect; z stays
		// 1.
		transform.localScale = new Vector3 (scale, scale, 1f);
	}
}
