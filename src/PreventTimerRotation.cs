/*
 * Holds the world rotation at Euler (30, 45, 0) in LateUpdate, which runs after the frame's parent
 * movement.
 */
using UnityEngine;

public class PreventTimerRotation : MonoBehaviour {

		protected Camera uiCam;
		protected Transform myTransform;
		protected Vector3 uiCamPos;

		public void Start(){
				myTransform = transform;
		}

		public void LateUpdate(){
				myTransform.eulerAngles = new Vector3(30, 45, 0);
		}
}
