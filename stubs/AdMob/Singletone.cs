// Stand-in for the ad plug-in's Singletone<T>: the one component of type T in the scene, made on first use
// on its own GameObject that survives level loads.
using UnityEngine;

public class Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T instance
	{
		get
		{
			// Looked up each time, so a fresh engine (EngineHost.Reset) gets a fresh one.
			T found = Object.FindObjectOfType<T>();
			if (found == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				found = go.AddComponent<T>();
			}
			return found;
		}
	}
}
