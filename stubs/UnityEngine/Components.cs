// Stand-in for the engine's built-in components: Renderer, Material, Collider/BoxCollider with
// Physics.Raycast, Camera, AudioSource/AudioClip, Animation with its clips, states and events, and
// ParticleEmitter. Sounds print `sound: CLIP`, looping ones `music: CLIP` with their volume.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>Built-in components that the frame loop ticks after LateUpdate.</summary>
	internal interface ITick
	{
		void Tick();
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public int renderQueue = 2000;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] bool instanced;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; instanced = false; }
		}

		/// <summary>The renderer's own copy of its material, made on first use as the engine does.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterials.Length > 0)
				{
					sharedMaterials = (Material[])sharedMaterials.Clone();
					// The copy keeps the source's name here; Unity's adds " (Instance)" to it.
					sharedMaterials[0] = new Material(sharedMaterials[0]);
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Holds an object's mesh; the renderer beside it draws it.</summary>
	public class MeshFilter : Component { }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		static int nextId = 1;
		static readonly Dictionary<int, Collider> byId = new Dictionary<int, Collider>();

		public bool enabled = true;
		public bool isTrigger;
		[NonSerialized] internal int id;

		public Collider()
		{
			id = nextId++;
			byId[id] = this;
		}

		internal static Collider ById(int id)
		{
			Collider c;
			return byId.TryGetValue(id, out c) ? c : null;
		}

		internal virtual bool Raycast(Ray ray, out float distance) { distance = 0f; return false; }
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	public class BoxCollider : Collider
	{
		/// <summary>
		/// There is no center field, so the box is always centred on its transform, unlike Unity's
		/// BoxCollider.
		/// </summary>
		public Vector3 size = Vector3.one;

		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}

		internal override bool Overlaps(Collider other)
		{
			BoxCollider b = other as BoxCollider;
			if (b == null) return false;
			Vector3 amin, amax, bmin, bmax;
			WorldBounds(out amin, out amax);
			b.WorldBounds(out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		// The ray in the box's own space, then the slab test.
		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = size * -0.5f, max = size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-7f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray starting inside the box hits it at distance 0 here, while Unity's raycasts
			// skip colliders that contain the origin.
			distance = Math.Max(near, 0f);
			return near <= far && far >= 0f;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object on one of the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			// The live list, read without a copy: a raycast changes no object, and path searches cast thousands.
			foreach (GameObject go in EngineHost.objects)
			{
				if (((1 << go.layer) & layerMask) == 0 || !go.InScene || !go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float d;
					if (c.enabled && c.Raycast(ray, out d) && d <= best)
					{
						best = d;
						hitInfo.collider = c;
						hitInfo.distance = d;
						hitInfo.point = ray.origin + ray.direction * d;
					}
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				// Whether the camera is enabled is not checked here; Unity's Camera.main takes the
				// first enabled camera with the tag.
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			// Always an orthographic projection here, whereas Unity's cameras can also be
			// perspective.
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			Transform t = transform;
			return new Ray(t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize), t.forward);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;

		internal AudioClip(string wavPath)
		{
			// The length from the WAV header: data bytes over bytes per second.
			byte[] data = File.ReadAllBytes(wavPath);
			if (data.Length >= 44)
			{
				int byteRate = BitConverter.ToInt32(data, 28);
				if (byteRate > 0) length = (float)(data.Length - 44) / byteRate;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float volumeField = 1f;
		[NonSerialized] float playingUntil = -1f;

		public float volume
		{
			get { return volumeField; }
			set
			{
				bool changed = Math.Abs(volumeField - value) > 1e-4f;
				volumeField = value;
				if (changed && loop && isPlaying) Announce(clip, value);
			}
		}

		public bool isPlaying { get { return clip != null && (loop ? playingUntil >= 0f : Time.realtimeSinceStartup < playingUntil); } }

		public void Play()
		{
			if (clip == null) return;
			playingUntil = Time.realtimeSinceStartup + clip.length;
			Announce(clip, volumeField);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			// Only the name is printed: volumeScale is ignored and nothing plays, unlike Unity,
			// which plays the clip at volume times volumeScale.
			if (oneShot != null) EngineHost.Print("sound: " + oneShot.name);
		}

		void Announce(AudioClip c, float v)
		{
			if (c == null) return;
			EngineHost.Print(loop ? "music: " + c.name + " (volume " + v.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "sound: " + c.name);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// <summary>Runs a clip for its length (times its speed), sending its events to the object as it passes them.</summary>
	public class Animation : Behaviour, IEnumerable, ITick
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] bool autoPlayed;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					foreach (AnimationClip c in clips) AddState(c, c.name);
				}
				return states;
			}
		}

		/// <summary>The clips the scene gave this animation; each is a state by its name.</summary>
		public List<AnimationClip> clips = new List<AnimationClip>();

		public void AddClip(AnimationClip c, string newName)
		{
			c.name = newName;
			clips.Add(c);
			AddState(c, newName);
		}

		void AddState(AnimationClip c, string stateName)
		{
			if (states == null) return;
			AnimationState s = new AnimationState();
			s.name = stateName;
			s.clip = c;
			s.wrapMode = c.wrapMode;
			states.Add(s);
		}

		public AnimationState this[string stateName]
		{
			get { return States.Find(delegate(AnimationState s) { return s.name == stateName; }); }
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }


		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string stateName)
		{
			AnimationState s = this[stateName];
			if (s == null) return false;
			foreach (AnimationState other in States) other.enabled = false;
			s.time = 0f;
			s.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) s.enabled = false;
		}

		void ITick.Tick()
		{
			if (playAutomatically && !autoPlayed) Play();
			autoPlayed = true;
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events)
				{
					if (e.time >= from && e.time < s.time)
					{
						gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
					}
				}
				if (s.time >= s.clip.length)
				{
					WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
					if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
					{
						// PingPong wraps back to the start like Loop here, where Unity plays the
						// clip backwards.
						s.time -= s.clip.length;
					}
					else if (mode != WrapMode.ClampForever)
					{
						s.enabled = false;
					}
				}
			}
		}
	}

	public class ParticleEmitter : Component
	{
		/// <summary>
		/// These settings are only stored; this stub never makes particles.
		/// </summary>
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEmission = 10f, maxEmission = 10f;
	}
}
