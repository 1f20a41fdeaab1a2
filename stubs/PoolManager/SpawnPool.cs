// Stand-in for PoolManager's SpawnPool (PathologicalGames): a pool that reuses despawned copies of prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name in PoolManager.Pools; empty means the GameObject's name.</summary>
		public string poolName = "";

		// Each instance made by this pool, with the prefab it was copied from.
		private Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		private List<Transform> spawned = new List<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
			{
				poolName = gameObject.name;
			}
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool pool;
			if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation);
		}

		/// <summary>Reuses a despawned copy of the prefab, or makes a new one; places, activates it, sends OnSpawned.</summary>
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			foreach (KeyValuePair<Transform, Transform> pair in prefabOf)
			{
				if (pair.Value == prefab && pair.Key != null && !spawned.Contains(pair.Key))
				{
					inst = pair.Key;
					break;
				}
			}
			if (inst == null)
			{
				inst = (Transform)Object.Instantiate(prefab, pos, rot);
				prefabOf[inst] = prefab;
			}
			spawned.Add(inst);
			inst.parent = transform;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			SendToAll(inst, "OnSpawned");
			return inst;
		}

		/// <summary>Sends OnDespawned and deactivates the instance; it waits in the pool for reuse.</summary>
		public void Despawn(Transform instance)
		{
			if (instance == null || !spawned.Contains(instance))
			{
				Debug.Log("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not spawned by this pool");
				return;
			}
			spawned.Remove(instance);
			SendToAll(instance, "OnDespawned");
			instance.gameObject.SetActive(false);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnLater(instance, seconds));
		}

		private IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null && spawned.Contains(instance))
			{
				Despawn(instance);
			}
		}

		// The message reaches the instance and all its children, as their scripts expect.
		private static void SendToAll(Transform inst, string message)
		{
			foreach (Transform t in inst.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
