/*
 * Each LateUpdate sets local scale to (-1,1,1) while the parent is mirrored on x, else (1,1,1);
 * the two negatives cancel, so this child never shows mirrored.
 */
using UnityEngine;

public class PreventFlipTimer : MonoBehaviour 
{
	protected Transform myTransform;
	protected Vector3 scaleValue = new Vector3(-1.0f, 1.0f, 1.0f);
	protected Vector3 defaultScaleValue = new Vector3(1.0f, 1.0f, 1.0f);
	
	public void Start()
	{
		myTransform = transform;
	}
	
	public void LateUpdate()
	{
		myTransform.localScale = (transform.parent.localScale.x < 0 ? scaleValue : defaultScaleValue);
	}
}
