/*
 * Drifts the object around its starting local position. It eases to a random point in the XY plane
 * over duration seconds and then picks a new one.
 */
using UnityEngine;

public class randomHover : MonoBehaviour {
	
	public float range = 10;
	public float duration = 1.0f;

	private float time;
	
	private Vector3 defaultPosition;
	private Vector3 targetPosition;
	private Vector3 lastPosition;

	private Transform _transform;

	void Awake() {
		_transform = transform;
		defaultPosition = _transform.localPosition;
		targetPosition = defaultPosition;
		resetValues();
	}
	
	void OnEnable() {
		lastPosition = defaultPosition;
		resetValues();
	}
	
	void Update () {
		time += Time.deltaTime;
		if(time>=duration) {
			resetValues();	
		}
		else {
			// SmoothStep eases in and out between the last point and the target, and z is left
			// unchanged.
			_transform.localPosition = new Vector3(Mathf.SmoothStep(lastPosition.x, targetPosition.x, time/duration), Mathf.SmoothStep(lastPosition.y, targetPosition.y, time/duration), _transform.localPosition.z);
		}
	}
	
	void resetValues() {
		time=0.0f;
		lastPosition = targetPosition;
		// With range = 10, each new target lies within ±10 of the start on both x and y.
		targetPosition = new Vector3(defaultPosition.x+Random.Range(-range,range), defaultPosition.y+Random.Range(-range,range), defaultPosition.z);
	}
	
}
