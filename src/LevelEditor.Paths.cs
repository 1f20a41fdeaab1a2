using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// Checks each worker's way from the house to the items: a trapped worker whose way home is
	/// open is freed, the others stay Trapped until CheckTrappedWorker frees them. In a try from
	/// the editor each item no worker reaches is marked, and the way through the teleports is laid
	/// out with numbered path points.
	/// </summary>
	private IEnumerator ScanMap(bool editorMode)
	{
		// Upgraded and staged items get their colliders back after 0.15 s.
		yield return new WaitForSeconds(0.5f);
		foreach (CharacterBehavior eachWorker in worker)
		{
			AIChecker.Instance.CheckPathAlreadyClear(eachWorker, workerHouseCheckPoint, false);
		}
		List<BlockBehaviour> items = new List<BlockBehaviour>(resourcesParent.GetComponentsInChildren<BlockBehaviour>());
		items.AddRange(buildingParent.GetComponentsInChildren<BlockBehaviour>());
		bool isWayLaid = false;
		foreach (BlockBehaviour item in items)
		{
			if (item.hidden || item.name.Contains("Worker")) continue;
			// The free workers set out from the house; one search serves them all.
			if ((GlobalDefines.Instance.HaveWorker > 0 && AIChecker.Instance.CheckPath(item.gameObject, workerHouseCheckPoint)) || !editorMode) continue;
			List<Vector3> way = WayThroughTeleport(item.gameObject);
			if (way == null)
			{
				Transform mark = (Transform)Instantiate(spawnWrongMark, item.transform.position, Quaternion.identity);
				mark.name = "WrongMark";
				mark.parent = pathBlockedParent.transform;
			}
			else if (!isWayLaid)
			{
				isWayLaid = true;
				LayPathPoints(way);
			}
		}
	}

	/// <summary>
	/// The way from the worker house into one pad and out of the other to the target, or null.
	/// </summary>
	public List<Vector3> WayThroughTeleport(GameObject target)
	{
		GameObject[] pads = GameObject.FindGameObjectsWithTag("Teleport");
		if (pads.Length < 2) return null;
		List<Vector3> way = null;
		SetTeleportObstacle(pads, -1000f, "Water");
		for (int i = 0; i < 2 && way == null; i++)
		{
			List<Vector3> toPad = AIChecker.Instance.FindWay(workerHouseCheckPoint, pads[i].transform.position, pads[i]);
			List<Vector3> fromPad = AIChecker.Instance.FindWay(pads[1 - i].transform.position, target.transform.position, target);
			if (toPad != null && fromPad != null)
			{
				way = new List<Vector3>(toPad);
				way.AddRange(fromPad);
			}
		}
		// Outside the portal power-up the pads block the way again.
		if (!isTeleportMode) SetTeleportObstacle(pads, 0f, "Block");
		return way;
	}

	// As the portal power-up opens and shuts them.
	private void SetTeleportObstacle(GameObject[] pads, float height, string layer)
	{
		foreach (GameObject pad in pads)
		{
			DynamicGridObstacle obstacle = pad.GetComponentInChildren<DynamicGridObstacle>();
			obstacle.transform.localPosition = new Vector3(0f, height, 0f);
			obstacle.gameObject.layer = LayerMask.NameToLayer(layer);
		}
	}

	/// <summary>
	/// Numbered "PathPoint" markers along the way, one every 10 units.
	/// </summary>
	private void LayPathPoints(List<Vector3> way)
	{
		Vector3 last = way[0];
		for (int i = 0; i < way.Count; i++)
		{
			if (i > 0 && Vector3.Distance(last, way[i]) < 10f) continue;
			last = way[i];
			Transform point = (Transform)Instantiate(spawnPathPoint, way[i], Quaternion.identity);
			point.name = "PathPoint" + (listOfPathPoint.Count + 1);
			point.parent = pathBlockedParent.transform;
			listOfPathPoint.Add(point.GetComponent<UIButton>());
		}
	}
}
