/*
 * Shifts the object against the device tilt for a parallax effect: each frame the normalised
 * acceleration is smoothed into myXaccel and myYaccel, then scaled by leanMultiplier as an offset
 * from the starting local position.
 */
using UnityEngine;

public class accelerometerParalax : MonoBehaviour {
	private Transform _transform;
	private Vector3 defaultPosition;
	private float myXaccel;
	private float myYaccel;
	public float leanMultiplier = 100f;
	private float smoothSpeed = 5f;
	
	void Awake () {
		_transform = transform;
		defaultPosition = _transform.localPosition;
	}

	void Update () {
		Vector3 accValue = Input.acceleration;
		accValue.Normalize();
		myXaccel = Mathf.Lerp(myXaccel, accValue.x, smoothSpeed * Time.deltaTime);
		myYaccel = Mathf.Lerp(myYaccel, accValue.y, smoothSpeed * Time.deltaTime);
		_transform.localPosition = new Vector3(defaultPosition.x - myXaccel * leanMultiplier, defaultPosition.y - myYaccel * leanMultiplier, _transform.localPosition.z);
	}
}
