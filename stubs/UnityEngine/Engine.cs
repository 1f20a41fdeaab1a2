// Stand-in for the engine's static services: Time (driven by the frames EngineHost runs, never the
// wall clock), Input (set by the host), Screen, Application, PlayerPrefs (a file under
// persistentDataPath), Resources, Debug, Handheld (movies), WWW, LayerMask and Event.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
		}

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
	}

	public enum KeyCode
	{
		Backspace, Return, Escape, KeypadEnter, Y, Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition;
		/// <summary>
		/// touchCount is always 0 in this stub; Unity reports the number of touches on the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
		}

		/// <summary>For the host: the key (or mouse button, as KeyCode.Mouse0..2) goes down or up in the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key))
			{
				down.Add(key);
			}
			else if (!pressed && held.Remove(key))
			{
				up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static bool AnyMouseDown(out int button)
		{
			for (button = 0; button < 3; button++)
			{
				if (down.Contains(KeyCode.Mouse0 + button)) return true;
			}
			return false;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
	}

	public enum EventType { MouseDown, Repaint }

	public class Event
	{
		static float lastClickTime = -10f;
		static int clicks;

		public static Event current;
		public EventType type = EventType.Repaint;
		public int button;
		public int clickCount;

		internal static Event ForFrame()
		{
			Event e = new Event();
			int button;
			if (Input.AnyMouseDown(out button))
			{
				clicks = Time.realtimeSinceStartup - lastClickTime < 0.3f ? clicks + 1 : 1;
				lastClickTime = Time.realtimeSinceStartup;
				e.type = EventType.MouseDown;
				e.button = button;
				e.clickCount = clicks;
			}
			return e;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width, height;
		public static bool fullScreen, showCursor;
		public static int sleepTimeout;

		internal static void Reset()
		{
			width = 1024;
			height = 768;
			fullScreen = false;
			showCursor = true;
		}

		public static Resolution[] resolutions
		{
			get
			{
				// The list is fixed to these four sizes in this stub; Unity returns the modes the
				// display supports.
				int[] sizes = { 800, 600, 1024, 768, 1280, 720, 1920, 1080 };
				Resolution[] list = new Resolution[sizes.Length / 2];
				for (int i = 0; i < list.Length; i++)
				{
					list[i].width = sizes[i * 2];
					list[i].height = sizes[i * 2 + 1];
				}
				return list;
			}
		}

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static NetworkReachability internetReachability;
		public static string persistentDataPath;
		public static int targetFrameRate;

		public static bool isEditor { get { return false; } }
		/// <summary>The folder beside the program, where the game's data would lie.</summary>
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

		internal static void Reset(string dataFolder)
		{
			platform = RuntimePlatform.LinuxPlayer;
			internetReachability = NetworkReachability.NotReachable;
			persistentDataPath = dataFolder;
			Directory.CreateDirectory(dataFolder);
		}

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static void LoadLevel(int index) { EngineHost.LoadLevel(EngineHost.BuildOrder[index]); }

		/// <summary>
		/// Quit only prints and sets QuitRequested, which ends EngineHost.Run early; Unity closes
		/// the player.
		/// </summary>
		public static void Quit()
		{
			EngineHost.Print("quit");
			EngineHost.QuitRequested = true;
		}
	}

	/// <summary>Kept in the file PlayerPrefs.txt under persistentDataPath, one key and value a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reset()
		{
			values = null;
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// The constructor ignores its size and EncodeToPNG returns an empty array in this stub;
		/// Unity encodes the texture's pixels as PNG bytes.
		/// </summary>
		public Texture2D(int width, int height) { }

		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	/// <summary>Objects the host registered under a path, else files under Resources/ beside the program.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void Reset()
		{
			loaded.Clear();
		}

		public static Object Load(string path)
		{
			Object o;
			if (EngineHost.prefabs.TryGetValue(path, out o)) return o;
			if (loaded.TryGetValue(path, out o)) return o;
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(basePath + ".txt") || File.Exists(basePath + ".json"))
			{
				TextAsset t = new TextAsset();
				t.text = File.ReadAllText(File.Exists(basePath + ".txt") ? basePath + ".txt" : basePath + ".json");
				o = t;
			}
			else if (File.Exists(basePath + ".png") || File.Exists(basePath + ".jpg"))
			{
				o = new Texture2D(1, 1);
			}
			else if (File.Exists(basePath + ".wav"))
			{
				o = new AudioClip(basePath + ".wav");
			}
			else
			{
				return null;
			}
			o.name = Path.GetFileName(path);
			loaded[path] = o;
			return o;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Does nothing in this stub; Unity frees the assets nothing refers to and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors print exactly like Log here, with no mark of their level; Unity tags
		/// them as warnings and errors.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFit, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// No movie is played here: the path is printed and true returned at once; Unity plays
			// the movie full screen on handheld devices.
			EngineHost.Print("movie: " + path);
			return true;
		}
	}

	/// <summary>Reads file:// addresses at once; any other address fails, as there is no network here.</summary>
	public class WWW
	{
		public readonly string url;
		public string error;
		public string text;
		public Texture2D texture;

		public WWW(string url)
		{
			this.url = url;
			const string scheme = "file://";
			string path = url.StartsWith(scheme) ? url.Substring(scheme.Length) : null;
			if (path != null && File.Exists(path))
			{
				text = File.ReadAllText(path);
				// texture is always a blank 1x1 Texture2D, whatever the file holds; Unity decodes
				// the downloaded image data.
				texture = new Texture2D(1, 1);
			}
			else
			{
				error = "Couldn't open " + url;
			}
		}
	}

	[Serializable]
	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table in this stub; Unity reads them from the project's
		/// layer settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Item", "Block", "Ground", "Character" };

		public int value;

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public enum TextAnchor { UpperCenter, LowerCenter }
}
