/*
 * Lets a right-click cancel the level editor's current edit: when armed through isActive, it
 * dismisses the panel for the active editor mode, resets the mode to None and brings the left
 * panel back. Start finds the camera by tag; without it, nothing runs.
 */
using UnityEngine;

public class AddPointMover : MonoBehaviour {

	public LayerMask mask;
	[HideInInspector]	
	public bool isActive=false;	
	public bool onlyOnDoubleClick;
	private Camera _cam;
	
	// Use this for initialization
	public void Start () {
		
		_cam = GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<Camera>();
	}
	public void OnGUI(){
		if(onlyOnDoubleClick && _cam!=null  && isActive && Input.GetMouseButtonDown(1) && !UIManager.instance.blockInput)
		{
			if(GlobalDefines.Instance.EditorMode == EditorMode.Block)
				LevelEditor.Instance.DismissBlockNeed();
			else if(GlobalDefines.Instance.EditorMode == EditorMode.Worker)
				LevelEditor.Instance.DismissWorkerStatus();
			else if(GlobalDefines.Instance.EditorMode == EditorMode.Upgrade)
				LevelEditor.Instance.DismissMaxUpgrade();
			else if(GlobalDefines.Instance.EditorMode == EditorMode.Objective)
				LevelEditor.Instance.DismissEditObjective();
			
			
			GlobalDefines.Instance.EditorMode = EditorMode.None;
			
			LevelEditor.Instance.BringInLeftPanel(gameObject);
			// Disarms, since OnGUI can run several times per frame while GetMouseButtonDown stays
			// true.
			isActive=false;
			
		}
		
		
	}
}
