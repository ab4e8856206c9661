/*
 * Spins the object each frame by rotation degrees per second on each axis, so speed doesn't depend
 * on frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotation;
	
	Transform _transform;
	
	void Awake ()
	{
		_transform = transform;
	}
	
	void Update ()
	{
		_transform.Rotate (rotation.x * Time.deltaTime, rotation.y * Time.deltaTime, rotation.z * Time.deltaTime);
	}
}
