using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves a character to its target on a way around the blocks (the colliders on the Block layer),
/// at speed times TimeSpeedKeeper.timescale. It sends OnTargetReached when it arrives, and
/// OnPathFailed, staying where it is, when there is no way.
/// </summary>
public class AIPathMod : MonoBehaviour
{
	public float speed = 0.0f;
	public float cellSize = 1.0f;
	[HideInInspector]
	public bool canMove = true;
	[HideInInspector]
	public bool canSearch = true;
	[HideInInspector]
	public bool targetReached = true;

	protected List<Vector3> path = new List<Vector3>();
	protected const int maxCells = 20000;

	public void Start()
	{
		CharacterBehavior character = GetComponent<CharacterBehavior>();
		if (character != null)
		{
			speed = character.defaultSpeed;
		}
	}

	/// <summary>
	/// Finds a way to the point (the goal object's own blocks do not stand in the way) and walks it.
	/// </summary>
	public void MoveTo(Vector3 target, GameObject goal)
	{
		canMove = true;
		canSearch = true;
		List<Vector3> found = FindPath(transform.position, target, goal, cellSize);
		if (found == null)
		{
			path.Clear();
			targetReached = true;
			Debug.Log(name + ": no way to " + (goal != null ? goal.name : target.ToString()));
			StartCoroutine(ReportPathFailed());
			return;
		}
		path = found;
		targetReached = false;
	}

	/// <summary>
	/// A search answers on a later frame, after the caller has done with the queue.
	/// </summary>
	IEnumerator ReportPathFailed()
	{
		yield return null;
		SendMessage("OnPathFailed", SendMessageOptions.DontRequireReceiver);
	}

	public void Update()
	{
		if (targetReached || !canMove)
		{
			return;
		}
		float step = speed * TimeSpeedKeeper.timescale * Time.deltaTime;
		while (path.Count > 0 && step > 0)
		{
			Vector3 next = new Vector3(path[0].x, transform.position.y, path[0].z);
			float left = Vector3.Distance(transform.position, next);
			if (left > step)
			{
				transform.position = Vector3.MoveTowards(transform.position, next, step);
				return;
			}
			transform.position = next;
			step -= left;
			path.RemoveAt(0);
		}
		if (path.Count == 0)
		{
			targetReached = true;
			SendMessage("OnTargetReached", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The length of a way, or -1 when there is none.
	/// </summary>
	public static float PathLength(Vector3 from, List<Vector3> way)
	{
		if (way == null)
		{
			return -1;
		}
		float length = 0;
		foreach (Vector3 point in way)
		{
			length += Vector3.Distance(new Vector3(from.x, 0, from.z), new Vector3(point.x, 0, point.z));
			from = point;
		}
		return length;
	}

	/// <summary>
	/// A* on a grid of square cells: a cell is blocked when a Block-layer collider stands over its
	/// middle, unless it belongs to the goal object, whose cells end the way. Null when no way.
	/// </summary>
	public static List<Vector3> FindPath(Vector3 from, Vector3 to, GameObject goal, float cellSize)
	{
		int mask = 1 << LayerMask.NameToLayer("Block");
		Dictionary<long, int> state = new Dictionary<long, int>();
		Dictionary<long, long> cameFrom = new Dictionary<long, long>();
		Dictionary<long, float> cost = new Dictionary<long, float>();
		List<long> open = new List<long>();
		HashSet<long> inOpen = new HashSet<long>();
		int sx = Mathf.RoundToInt(from.x / cellSize), sz = Mathf.RoundToInt(from.z / cellSize);
		int gx = Mathf.RoundToInt(to.x / cellSize), gz = Mathf.RoundToInt(to.z / cellSize);
		long start = Key(sx, sz);
		cost[start] = 0;
		open.Add(start);
		inOpen.Add(start);
		while (open.Count > 0 && cameFrom.Count < maxCells)
		{
			long current = open[0];
			float best = float.MaxValue;
			foreach (long k in open)
			{
				float f = cost[k] + Mathf.Sqrt(Sq(X(k) - gx) + Sq(Z(k) - gz));
				if (f < best)
				{
					best = f;
					current = k;
				}
			}
			open.Remove(current);
			inOpen.Remove(current);
			int cx = X(current), cz = Z(current);
			bool atGoal = (cx == gx && cz == gz) || (current != start && Cell(state, current, cellSize, mask, goal) == 2);
			if (atGoal)
			{
				List<Vector3> way = new List<Vector3>();
				for (long k = current; k != start; k = cameFrom[k])
				{
					way.Insert(0, new Vector3(X(k) * cellSize, from.y, Z(k) * cellSize));
				}
				if (cx == gx && cz == gz)
				{
					if (way.Count > 0) way.RemoveAt(way.Count - 1);
					way.Add(new Vector3(to.x, from.y, to.z));
				}
				return way;
			}
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dz = -1; dz <= 1; dz++)
				{
					long n = Key(cx + dx, cz + dz);
					if ((dx == 0 && dz == 0) || Cell(state, n, cellSize, mask, goal) == 1)
					{
						continue;
					}
					// No cutting across the corner of a block.
					if (dx != 0 && dz != 0 && (Cell(state, Key(cx + dx, cz), cellSize, mask, goal) == 1 || Cell(state, Key(cx, cz + dz), cellSize, mask, goal) == 1))
					{
						continue;
					}
					float c = cost[current] + ((dx != 0 && dz != 0) ? 1.4142f : 1f);
					float old;
					if (!cost.TryGetValue(n, out old) || c < old)
					{
						cost[n] = c;
						cameFrom[n] = current;
						if (inOpen.Add(n)) open.Add(n);
					}
				}
			}
		}
		return null;
	}

	// 0 free, 1 blocked, 2 the goal's own block.
	static int Cell(Dictionary<long, int> state, long key, float cellSize, int mask, GameObject goal)
	{
		int s;
		if (state.TryGetValue(key, out s))
		{
			return s;
		}
		s = 0;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(new Vector3(X(key) * cellSize, 10000, Z(key) * cellSize), Vector3.down), out hit, float.PositiveInfinity, mask))
		{
			s = 1;
			for (Transform t = hit.transform; t != null && goal != null; t = t.parent)
			{
				if (t == goal.transform) s = 2;
			}
		}
		state[key] = s;
		return s;
	}

	static long Key(int x, int z) { return ((long)x << 32) | (uint)z; }
	static int X(long key) { return (int)(key >> 32); }
	static int Z(long key) { return (int)(key & 0xffffffff); }
	static float Sq(int v) { return v * v; }
}
