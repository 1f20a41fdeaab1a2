// Stand-in for EasyTouch: a component turning mouse drags (button 0) into swipe start, swipe and swipe end events.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType { None, Left, Right, Up, Down }

	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);

	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;

	// Pixels the pointer must move from the press before a swipe starts.
	private const float minSwipeLength = 2f;

	private bool pressed;
	private bool swiping;
	private Vector2 startPosition;
	private Vector2 lastPosition;
	private float startTime;

	/// <summary>
	/// Only mouse button 0 is read here, always as finger 0; the real EasyTouch also reads touches.
	/// </summary>
	void Update()
	{
		Vector3 mouse = Input.mousePosition;
		Vector2 pos = new Vector2(mouse.x, mouse.y);
		if (Input.GetMouseButton(0))
		{
			if (!pressed)
			{
				pressed = true;
				swiping = false;
				startPosition = pos;
				lastPosition = pos;
				startTime = Time.realtimeSinceStartup;
				return;
			}
			if (!swiping && (pos - startPosition).magnitude >= minSwipeLength)
			{
				swiping = true;
				if (On_SwipeStart != null)
				{
					On_SwipeStart(MakeGesture(pos));
				}
			}
			if (swiping && (pos - lastPosition).magnitude > 0f && On_Swipe != null)
			{
				On_Swipe(MakeGesture(pos));
			}
			lastPosition = pos;
		}
		else if (pressed)
		{
			pressed = false;
			if (swiping)
			{
				swiping = false;
				if (On_SwipeEnd != null)
				{
					On_SwipeEnd(MakeGesture(pos));
				}
			}
		}
	}

	private Gesture MakeGesture(Vector2 pos)
	{
		Gesture g = new Gesture();
		g.fingerIndex = 0;
		g.position = pos;
		g.actionTime = Time.realtimeSinceStartup - startTime;
		Vector2 d = pos - startPosition;
		g.swipeLength = d.magnitude;
		if (d.x == 0f && d.y == 0f)
		{
			g.swipe = SwipeType.None;
		}
		else if (Mathf.Abs(d.x) >= Mathf.Abs(d.y))
		{
			g.swipe = d.x > 0f ? SwipeType.Right : SwipeType.Left;
		}
		else
		{
			g.swipe = d.y > 0f ? SwipeType.Up : SwipeType.Down;
		}
		return g;
	}
}
