using UnityEngine;
using System.Collections;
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
	/// The way known to the item, or null.
	/// </summary>
	public List<Vector3> GetPath(GameObject item)
	{
		List<Vector3> path;
		return (item != null && listPath.TryGetValue(item, out path)) ? path : null;
	}

	/// <summary>
	/// Looks for a way from the place to the item and keeps it; false when there is none.
	/// </summary>
	public bool CheckPath(GameObject item, Vector3 from)
	{
		List<Vector3> path = FindWay(from, item.transform.position, item);
		if (path == null) return false;
		listPath[item] = path;
		return true;
	}

	/// <summary>
	/// A trapped worker or wizard whose way to the target is open again becomes Idle and counts
	/// again; a way opened in play counts as a blocked road opened.
	/// </summary>
	public void CheckPathAlreadyClear(CharacterBehavior character, Vector3 target, bool isOpenedInPlay = true)
	{
		if (character == null || character.charStatus != CharStatus.Trapped || FindWay(character.transform.position, target, null) == null)
		{
			return;
		}
		character.charStatus = CharStatus.Idle;
		if (isOpenedInPlay)
		{
			UserInterface.Instance.AddAndCheckAchievement("12_Road_Maintenance", "TROPHY_ROAD_MAINTENANCE_INFO");
			UserInterface.Instance.AddAndCheckAchievement("13_No_Bumpy_Roads", "TROPHY_NO_BUMPY_ROADS_INFO");
		}
		if (LevelEditor.Instance.worker.Contains(character))
		{
			GlobalDefines.Instance.HaveWorker++;
		}
		else if (LevelEditor.Instance.wizard.Contains(character))
		{
			GlobalDefines.Instance.HaveWizard++;
		}
		AIPathMod mover = character.GetComponent<AIPathMod>();
		if (mover != null)
		{
			mover.canMove = true;
			mover.canSearch = true;
		}
	}

	/// <summary>
	/// A finished job may have opened a way: once the item is gone, trapped characters whose way
	/// home is open again are freed.
	/// </summary>
	public void CheckTrappedLater()
	{
		StartCoroutine(CheckTrapped());
	}

	IEnumerator CheckTrapped()
	{
		yield return new WaitForSeconds(0.2f);
		LevelEditor.Instance.CheckTrappedWorker(LevelEditor.Instance.workerHouseCheckPoint);
	}

	/// <summary>
	/// The way from one place to another around the blocks (the goal's own do not count), or null.
	/// </summary>
	public List<Vector3> FindWay(Vector3 from, Vector3 to, GameObject goal)
	{
		// The workers' own grid.
		List<CharacterBehavior> worker = LevelEditor.Instance.worker;
		return AIPathMod.FindPath(from, to, goal, worker.Count > 0 ? worker[0].GetComponent<AIPathMod>().cellSize : 1.0f);
	}
}
