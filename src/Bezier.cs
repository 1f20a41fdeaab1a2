/*
 * Moves this object along a quadratic Bezier curve in local X/Y while moveBezier is set, advancing
 * a 0–1 parameter each frame and destroying the object at the end.
 */
using UnityEngine;

public class Bezier : MonoBehaviour {

	[HideInInspector]public bool moveBezier;
	[HideInInspector]public float bezierTime;
	
	private float curveX;
	private float curveY;
	
	[HideInInspector]public float startPointX = 100;
	[HideInInspector]public float startPointY = 100;
	
	[HideInInspector]public float controlPointX = 50;
	[HideInInspector]public float controlPointY = 300;
	
	[HideInInspector]public float endPointX = -150;
	[HideInInspector]public float endPointY = -450;
	
	[HideInInspector]public float timeToEnd = 1f;

	void Update() {
	
		if (moveBezier == true) {
			
			// Dividing by timeToEnd makes it the travel time in seconds.
			bezierTime += Time.deltaTime / timeToEnd;
	
			if (bezierTime >= 1f) {
				moveBezier = false;
				Destroy (gameObject);
			}
			else {
				// Quadratic Bezier blend; with the default points at time 0.5, X = 25 + 25 - 37.5
				// = 12.5.
				curveX = (1 - bezierTime) * (1 - bezierTime) * startPointX + 2 * bezierTime * (1 - bezierTime) * controlPointX + bezierTime * bezierTime * endPointX;
				curveY = (1 - bezierTime) * (1 - bezierTime) * startPointY + 2 * bezierTime * (1 - bezierTime) * controlPointY + bezierTime * bezierTime * endPointY;
				transform.localPosition = new Vector3 (curveX, curveY, transform.localPosition.z);
			}
			
		}
	}
}
