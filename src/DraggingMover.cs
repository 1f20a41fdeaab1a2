/*
 * Moves a target transform with the mouse and snaps it to a 0.75 grid, at a fixed height chosen by
 * the object's kind. The position comes from a raycast through the leveling camera against the
 * mask layers. With onlyOnDoubleClick set, a double click moves the target once. Otherwise the
 * target follows the mouse each LateUpdate while isDragging; a right click hands the object back
 * to the editor's left panel and destroys it, and a middle click mirrors it on x.
 */
using UnityEngine;

public class DraggingMover : MonoBehaviour
{
	public LayerMask mask;
	[HideInInspector]
	public bool isDragging = false;
	public bool onlyOnDoubleClick = false;
	
	protected Transform target;
	protected Camera cam;
	protected int height;
	protected float gridx = 0.75f;
	protected float gridy = 0.75f;
	protected float gridz = 0.75f;
	
	public void Start() 
	{
		cam = GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<Camera>();
		if (gameObject.name.Contains("Button"))
		{
			// A Button child moves its parent, and the parent is also what a right click destroys.
			target = gameObject.transform.parent;
			height = 0;
		}
		else
		{
			target = gameObject.transform;
			if (gameObject.tag == "Mud")
			{
				height = -1;
				// Mud drops one render queue step, so it draws before other objects in its old
				// queue.
				gameObject.renderer.material.renderQueue -= 1;
			}
			else if (gameObject.tag == "Building")
			{
				height = 2;
			}
			else if (gameObject.name.Contains("BigGold")) {
                height = 15;
            }
			else
			{
				height = 1;
			}
		}
	}
	
	public void OnGUI()
	{
		if (onlyOnDoubleClick)
		{
			if (cam != null && Event.current.type == EventType.MouseDown && Event.current.clickCount == 2)
			{
				UpdateTargetPosition();
			}
		}
		if (!onlyOnDoubleClick)
		{
			if (cam != null && isDragging && Input.GetMouseButtonDown(1) && UIManager.instance.blockInput == false)
			{
				LevelEditor.Instance.BringInLeftPanel(gameObject);
				isDragging = false;
				Destroy(gameObject.name.Contains("Button") ? gameObject.transform.parent.gameObject : gameObject);
			}
		}
	}
	
	public void LateUpdate()
	{
		if (!onlyOnDoubleClick)
		{
			if (cam != null && isDragging)
			{
				UpdateTargetPosition();
				if (Input.GetMouseButtonDown(2) && UIManager.instance.blockInput == false)
				{
					gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x*-1, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
				}
			}
		}
	}
	
	public void UpdateTargetPosition()
	{
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, mask))
		{
			target.position = hit.point;
			// Example: a hit at x=1.1 gives round(1.4667)=1, so x becomes 0.75; y is set to the
			// fixed height, not taken from the hit.
			target.position = new Vector3(Mathf.Round(target.position.x/gridx)*gridx, height, Mathf.Round(target.position.z/gridz)*gridz);
		}
	}
}
