/*
 * Each LateUpdate resets the world rotation to Euler (30, 45, 0), which undoes any rotation
 * inherited from parents.
 */
using UnityEngine;

public class PreventShadowRotation : MonoBehaviour 
{
	protected Transform myTransform;
	protected Vector3 rotationValue = new Vector3(30.0f, 45.0f, 0);
	
	public void Start()
	{
		myTransform = transform;
	}
	
	public void LateUpdate()
	{
		myTransform.eulerAngles = rotationValue;
	}
}
