// Reads the example's commands and turns them into the engine's frames and input.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Turns each script line into engine calls: the three setup commands take effect at once,
	/// while every other command first opens the first scene in build order if none is open yet,
	/// then advances at least one frame.
	/// </summary>
	public class Host
	{
		bool opened;
		readonly string saveFolder;
		/// <summary>
		/// The control the last hover pointed at, kept so that hovering a different control first
		/// sends this one MOVE_OFF.
		/// </summary>
		AutoSpriteControlBase hovered;

		/// <summary>A fresh engine keeping its saved files in the given folder, with every scene registered.</summary>
		public Host(string saveFolder)
		{
			this.saveFolder = saveFolder;
			EngineHost.Reset(saveFolder);
			EZAnimator.ResetAll();
			Scenes.Register();
		}

		public void Run(string line)
		{
			// Empty entries are dropped, so "click   Play" gives two words; a blank line or one
			// starting with # does nothing.
			string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}
			switch (words[0])
			{
			case "platform":
				Application.platform = words[1] == "android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
				// The phone's expansion folder is obb/ in the save folder; without it there is no external storage.
				string obb = Path.Combine(saveFolder, "obb");
				GooglePlayDownloader.ExpansionFolder = Directory.Exists(obb) ? obb : null;
				return;
			case "online":
				Application.internetReachability = words[1] == "yes" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				return;
			case "open":
				Open(words[1]);
				return;
			}
			// The default scene is EngineHost.BuildOrder[0], opened just before the first input
			// command is carried out.
			if (!opened)
			{
				Open(EngineHost.BuildOrder[0]);
			}
			// Arguments are read by position, so a command missing one throws
			// IndexOutOfRangeException, and an unknown first word reaches the default case.
			switch (words[0])
			{
			case "wait":
				EngineHost.Run(Number(words[1]));
				break;
			case "click":
				Tap(Object(words[1]));
				break;
			case "key":
				// Enum.Parse is case-sensitive here, so the word must match a KeyCode member
				// exactly, as in "key Escape".
				Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "type":
				// Substring(5) drops "type" and the one character after it, so "type hello world"
				// types "hello world" with its inner space kept.
				UIManager.instance.TypeText(line.Trim().Substring(5));
				EngineHost.Frame();
				break;
			case "slide":
				Slide(Object(words[1]).GetComponent<UISlider>(), Number(words[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0f);
				// The button number is added to Mouse0, so "mouse 1 200 300" presses Mouse1 at
				// (200, 300); the position is set first so both frames of the press see it.
				Press(KeyCode.Mouse0 + int.Parse(words[1]));
				break;
			case "drag":
				Drag(new Vector3(Number(words[1]), Number(words[2]), 0f), new Vector3(Number(words[3]), Number(words[4]), 0f), Number(words[5]));
				break;
			case "call":
				Call(Object(words[1]), words[2], words);
				break;
			case "show":
				// The name is the rest of the line, so it may hold spaces, as in "show Main
				// Camera".
				EngineHost.Print(Describe(Object(line.Trim().Substring(5).Trim())));
				break;
			case "hover":
				Hover(Control(Object(words[1])));
				break;
			default:
				throw new ArgumentException("unknown command");
			}
		}

		void Open(string scene)
		{
			opened = true;
			EngineHost.Open(scene);
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>The object of that name, an active one first.</summary>
		static GameObject Object(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				// Asked only when GameObject.Find gives null; if both give null, the command fails
				// with the name in the message.
				go = EngineHost.FindAny(name);
			}
			if (go == null)
			{
				throw new ArgumentException("no object named " + name);
			}
			return go;
		}

		static void Press(KeyCode key)
		{
			// The key is down for one frame and up for the next, so code checking it in either
			// frame sees one full press.
			Input.SetKey(key, true);
			EngineHost.Frame();
			Input.SetKey(key, false);
			EngineHost.Frame();
		}

		static AutoSpriteControlBase Control(GameObject go)
		{
			AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
			if (control == null)
			{
				throw new ArgumentException(go.name + " has no control");
			}
			return control;
		}

		static void Pointer(AutoSpriteControlBase control, POINTER_INFO.INPUT_EVENT evt)
		{
			// Only the event type is set and every other POINTER_INFO field keeps its default; the
			// event goes straight to OnInput, not through any hit test.
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = evt;
			control.OnInput(ref ptr);
		}

		static void Tap(GameObject go)
		{
			Pointer(Control(go), POINTER_INFO.INPUT_EVENT.TAP);
			EngineHost.Frame();
		}

		/// <summary>The pointer moves onto the control, off the one it was over before.</summary>
		void Hover(AutoSpriteControlBase control)
		{
			if (hovered != null && hovered != control)
			{
				Pointer(hovered, POINTER_INFO.INPUT_EVENT.MOVE_OFF);
			}
			hovered = control;
			Pointer(control, POINTER_INFO.INPUT_EVENT.MOVE);
			EngineHost.Frame();
		}

		static void Slide(UISlider slider, float value)
		{
			// The value is set directly, then a RELEASE is sent so the slider handles it as if the
			// user let go at that value.
			slider.Value = value;
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
			slider.OnInput(ref ptr);
			EngineHost.Frame();
		}

		static void Drag(Vector3 from, Vector3 to, float seconds)
		{
			Input.mousePosition = from;
			Input.SetKey(KeyCode.Mouse0, true);
			EngineHost.Frame();
			// Truncated, and at least one: 0.5 seconds at a FrameStep of 0.02 gives 25 moving
			// frames, the last exactly on the end point, plus the press and release frames.
			int frames = Math.Max(1, (int)(seconds / EngineHost.FrameStep));
			for (int i = 1; i <= frames; i++)
			{
				Input.mousePosition = Vector3.Lerp(from, to, (float)i / frames);
				EngineHost.Frame();
			}
			Input.SetKey(KeyCode.Mouse0, false);
			EngineHost.Frame();
		}

		/// <summary>A scene button wired to a public method of a script on the object, with the words after
		/// the method as its arguments; a returned value is printed.</summary>
		static void Call(GameObject go, string method, string[] words)
		{
			// Scripts are searched in component order, and the first public method with that name
			// and argument count wins, overloads included.
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
			{
				foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name != method || p.Length != words.Length - 3)
					{
						continue;
					}
					object[] args = new object[p.Length];
					for (int i = 0; i < p.Length; i++)
					{
						Type t = p[i].ParameterType;
						// Enum arguments are parsed by member name and the rest converted with
						// invariant culture, so "call Shop Buy 3 Gold" can pass 3 to an int and
						// Gold to an enum.
						args[i] = t.IsEnum ? Enum.Parse(t, words[i + 3]) : Convert.ChangeType(words[i + 3], t, CultureInfo.InvariantCulture);
					}
					object result = m.Invoke(m.IsStatic ? null : script, args);
					// A returned IEnumerator is run as a coroutine on that script instead of being
					// printed.
					if (result is System.Collections.IEnumerator)
					{
						script.StartCoroutine((System.Collections.IEnumerator)result);
					}
					else if (m.ReturnType != typeof(void))
					{
						EngineHost.Print(method + ": " + (result == null ? "null" : result.ToString()));
					}
					EngineHost.Frame();
					return;
				}
			}
			throw new ArgumentException(go.name + " has no public method " + method + " taking " + (words.Length - 3) + " arguments");
		}

		static string Describe(GameObject go)
		{
			StringBuilder s = new StringBuilder();
			Vector3 p = go.transform.position;
			s.Append(go.name).Append(": active=").Append(go.activeInHierarchy ? "yes" : "no");
			s.Append(" position=").Append(p.ToString());
			if (go.transform.eulerAngles != Vector3.zero)
			{
				s.Append(" rotation=").Append(go.transform.eulerAngles.ToString());
			}
			SpriteText text = go.GetComponent<SpriteText>();
			AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
			SpriteRoot sprite = go.GetComponent<SpriteRoot>();
			if (text != null)
			{
				s.Append(" text=\"").Append(text.Text).Append("\"");
			}
			else if (control != null && control.Text != "")
			{
				s.Append(" text=\"").Append(control.Text).Append("\"");
			}
			if (sprite != null)
			{
				s.Append(" colour=").Append(sprite.color.ToString()).Append(" hidden=").Append(sprite.IsHidden() ? "yes" : "no");
			}
			if (control != null)
			{
				s.Append(" enabled=").Append(control.controlIsEnabled && control.controlState != AutoSpriteControlBase.CONTROL_STATE.DISABLED ? "yes" : "no");
			}
			Renderer r = go.GetComponent<Renderer>();
			if (r != null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null)
			{
				s.Append(" texture=").Append(r.sharedMaterial.mainTexture.name);
			}
			if (r != null && r.sharedMaterial != null && r.sharedMaterial.renderQueue != 2000)
			{
				s.Append(" queue=").Append(r.sharedMaterial.renderQueue);
			}
			// Tests both local and world scale but prints the world one, so a child scaled 2 under
			// a parent scaled 0.5 prints (1.0, 1.0, 1.0).
			if (go.transform.localScale != Vector3.one || go.transform.lossyScale != Vector3.one)
			{
				s.Append(" scale=").Append(go.transform.lossyScale.ToString());
			}
			return s.ToString();
		}
	}
}
