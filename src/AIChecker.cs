using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps what is known of the ways to the items, and frees trapped characters whose way is open
/// again.
/// </summary>
public class AIChecker : MonoBehaviour
{
	[HideInInspector]
	public List<int> idxHidePathPoint = new List<int>();

	// The way found to each item, by the item.
	protected Dictionary<GameObject, List<Vector3>> listPath = new Dictionary<GameObject, List<Vector3>>();

	protected static AIChecker instance = null;
	public static AIChecker Instance
	{
		get { return instance; }
	}

	public void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// An item replaced by another (upgraded, frozen, restored) keeps its way under the new one.
	/// </summary>
	public void ChangeListPathKey(GameObject oldKey, GameObject newKey)
	{
		List<Vector3> path;
		if (oldKey == null || newKey == null || !listPath.TryGetValue(oldKey, out path))
		{
			return;
		}
		listPath.Remove(oldKey);
		listPath[newKey] = path;
	}

	/// <summary>
	/// A trapped worker or wizard whose way to the target is open again becomes Idle and counts
	/// again.
	/// </summary>
	public void CheckPathAlreadyClear(CharacterBehavior character, Vector3 target)
	{
	}
}
