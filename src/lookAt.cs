/*
 * Every frame, turns this object to face target. When worldDown is set it uses world down as the
 * up direction, otherwise the default up.
 */
using UnityEngine;

public class lookAt : MonoBehaviour {
	
	public Transform target;
	public bool worldDown = false;
	
	private Transform _transform;
	
	void Awake() {
		_transform=transform;
	}
	
	void Update() {
		if(worldDown) {
			_transform.LookAt(target, Vector3.down);
		}
		else {
			_transform.LookAt(target);
		}
	}
}
