using UnityEngine;

/// <summary>
/// The mouse cursor, on the SettingStructure prefab: 0 the game's own cursor, a sprite kept at the
/// mouse with the system cursor hidden (as ACheckingSystem hides it at boot), 1 the system cursor.
/// </summary>
public class CustomCursor : MonoBehaviour {
	public Transform cursorSprite = null;		// the game's cursor picture

	protected int currentCursor = 0;

	protected static CustomCursor instance = null;
	public static CustomCursor Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void SetCurrentCursor(int idx)
	{
		currentCursor = idx;
		Screen.showCursor = (currentCursor == 1);
		if (cursorSprite != null)
			cursorSprite.gameObject.SetActive(currentCursor == 0);
	}

	void LateUpdate()
	{
		if (currentCursor != 0 || cursorSprite == null || Camera.main == null)
			return;

		// The point under the mouse on the camera's plane; the sprite keeps its own depth.
		Vector3 point = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		cursorSprite.position = new Vector3(point.x, point.y, cursorSprite.position.z);
	}
}
