// The one small builder helper the scenes use: objects, components and prefabs, nothing else.
using UnityEngine;

namespace Example
{
	public static class Build
	{
		/// <summary>A new object in the scene being built, under parent when given, at a local position.</summary>
		public static GameObject Object(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static GameObject Object(string name, GameObject parent)
		{
			return Object(name, parent, 0f, 0f, 0f);
		}

		public static GameObject Object(string name)
		{
			return Object(name, null, 0f, 0f, 0f);
		}

		public static GameObject Tagged(string name, string tag, GameObject parent)
		{
			GameObject go = Object(name, parent);
			go.tag = tag;
			return go;
		}

		/// <summary>A prefab kept out of the scene; Resources.Load(path) hands it out when path is given.</summary>
		public static GameObject Prefab(string path, string name)
		{
			GameObject go = new GameObject(name);
			EngineHost.RegisterPrefab(path, go);
			return go;
		}

		/// <summary>A control on an object with its own renderer (and so its own material), as the kit's controls are made.</summary>
		public static T Control<T>(string name, GameObject parent) where T : AutoSpriteControlBase
		{
			GameObject go = Object(name, parent);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<T>();
		}

		public static SpriteText Text(string name, GameObject parent)
		{
			GameObject go = Object(name, parent);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<SpriteText>();
		}

		public static exSprite Sprite(string name, GameObject parent)
		{
			GameObject go = Object(name, parent);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<exSprite>();
		}

		public static AudioSource Audio(GameObject go)
		{
			return go.AddComponent<AudioSource>();
		}
	}
}
