// Stand-in for EasyTouch's Gesture: what a swipe event tells its listeners.
using UnityEngine;

public class Gesture
{
	/// <summary>The finger; the mouse is finger 0.</summary>
	public int fingerIndex;
	/// <summary>The pointer's screen position now.</summary>
	public Vector2 position;
	/// <summary>Seconds since the press that began the swipe.</summary>
	public float actionTime;
	/// <summary>Main direction from the press to the pointer now.</summary>
	public EasyTouch.SwipeType swipe;
	/// <summary>Pixels from the press to the pointer now.</summary>
	public float swipeLength;
}
