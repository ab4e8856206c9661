/*
 * Keeps each listed transform at the x/y offset from this object that it had in Awake, every
 * frame, while each transform keeps its own z.
 */
using UnityEngine;

public class SetSamePosition : MonoBehaviour
{
	public Transform[] transforms;
	
	Vector3[] offset;
	
	Transform _transform;
	
	void Awake ()
	{
		_transform = transform;
		offset = new Vector3[transforms.Length];
		for (int i = 0; i < transforms.Length; i++)
		{
			offset [i] = transforms [i].position - _transform.position;
		}
	}
	
	void Update ()
	{
		for (int i = 0; i < transforms.Length; i++)
		{
			transforms [i].position = new Vector3 (_transform.position.x + offset [i].x, _transform.position.y + offset [i].y, transforms [i].position.z);
		}
	}
}
