using UnityEngine;

/// <summary>
/// The upgrade icon over a building. Sequence 0 is idle; a queued building sets it to 100 until the
/// queue is cancelled or the work starts.
/// </summary>
public class IconUpgrade : MonoBehaviour
{
	[HideInInspector]
	public int sequence = 0;
}
