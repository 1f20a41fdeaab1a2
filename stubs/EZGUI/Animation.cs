// Stand-in for the UI kit's (EZGUI) animations: EZAnimation, EZAnimator, FadeSprite,
// FadeSpriteAlpha, FadeText, AnimatePosition, AnimateScale and Crash, with only the members the
// game's scripts call. Written from the callers in src/: Do(subject, mode, [from,] to, interpolator,
// duration, delay, start delegate, completion delegate); a mode given one value goes from the
// current one, a mode given two goes from the first to the second. EZAnimator runs them over the
// frames in unscaled time times EZAnimator.timeScale.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation {
	public enum ANIM_MODE { To, FromTo, By }

	/// <summary>Maps the elapsed fraction (0 to 1) to the fraction of the change.</summary>
	public delegate float Interpolator (float t);
	public delegate void CompletionDelegate (EZAnimation anim);

	protected object subject;
	protected bool fromCurrent;
	protected Interpolator interp;
	protected float duration;
	protected float delay;
	protected float elapsed;
	protected bool started;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completionDelegate;

	public static float linear (float t) {
		return t;
	}

	public static float elasticOut (float t) {
		if (t <= 0f) {
			return 0f;
		}
		if (t >= 1f) {
			return 1f;
		}
		return (float)(System.Math.Pow(2.0, -10.0 * t) * System.Math.Sin((t - 0.075) * 2.0 * System.Math.PI / 0.3) + 1.0);
	}

	public object GetSubject () {
		return subject;
	}

	protected void Begin (object subj, bool fromCur, Interpolator i, float dur, float dl, CompletionDelegate startDel, CompletionDelegate del) {
		subject = subj;
		fromCurrent = fromCur;
		interp = i != null ? i : new Interpolator(linear);
		duration = dur;
		delay = dl;
		startDelegate = startDel;
		completionDelegate = del;
		if (delay <= 0f) {
			StartRunning();
		}
		EZAnimator.Add(this);
	}

	void StartRunning () {
		started = true;
		Capture();
		Apply(interp(0f));
		if (startDelegate != null) {
			startDelegate(this);
		}
	}

	/// <summary>Advances by dt seconds; true once the animation has reached its end.</summary>
	public bool Step (float dt) {
		elapsed += dt;
		if (elapsed < delay) {
			return false;
		}
		if (!started) {
			StartRunning();
		}
		float t = duration > 0f ? (elapsed - delay) / duration : 1f;
		if (t >= 1f) {
			Apply(1f);
			return true;
		}
		Apply(interp(t));
		return false;
	}

	public bool SubjectGone () {
		Object o = subject as Object;
		return o == null;
	}

	public void Complete () {
		if (completionDelegate != null) {
			completionDelegate(this);
		}
	}

	/// <summary>Reads the start value from the subject when the mode goes from the current one.</summary>
	protected abstract void Capture ();
	protected abstract void Apply (float f);

	protected static Color Lerp (Color a, Color b, float f) {
		return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
	}

	protected static Vector3 Lerp (Vector3 a, Vector3 b, float f) {
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

/// <summary>Runs the animations, one step a frame, from a hidden object kept across levels.</summary>
public class EZAnimator : MonoBehaviour {
	public static float timeScale = 1f;
	static EZAnimator runner;
	static List<EZAnimation> running = new List<EZAnimation>();

	public static void Add (EZAnimation anim) {
		if (runner == null || FindObjectOfType<EZAnimator>() != runner) {
			// A fresh engine: what ran in the old one is forgotten.
			running.Clear();
			GameObject go = new GameObject("EZAnimator");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<EZAnimator>();
		}
		running.Add(anim);
	}

	/// <summary>For the host, after a fresh engine: drops every animation, time scales back to 1.</summary>
	public static void ResetAll () {
		running.Clear();
		runner = null;
		timeScale = 1f;
		SpriteAnimationPump.timeScale = 1f;
	}

	void Update () {
		if (runner != this) {
			return;
		}
		float dt = Time.unscaledDeltaTime * timeScale;
		foreach (EZAnimation anim in running.ToArray()) {
			if (anim.SubjectGone()) {
				running.Remove(anim);
			}
			else if (anim.Step(dt)) {
				running.Remove(anim);
				anim.Complete();
			}
		}
	}
}

/// <summary>Colour fades: the base of FadeSprite, FadeSpriteAlpha and FadeText.</summary>
public abstract class EZColorAnimation : EZAnimation {
	protected Color from;
	protected Color to;
	protected bool alphaOnly;

	protected abstract Color Current { get; set; }

	protected EZColorAnimation Init (object subj, bool fromCur, Color start, Color dest, Interpolator i, float dur, float dl, CompletionDelegate startDel, CompletionDelegate del) {
		from = start;
		to = dest;
		Begin(subj, fromCur, i, dur, dl, startDel, del);
		return this;
	}

	protected override void Capture () {
		if (fromCurrent) {
			from = Current;
		}
	}

	protected override void Apply (float f) {
		Color c = Lerp(from, to, f);
		if (alphaOnly) {
			Color cur = Current;
			cur.a = c.a;
			c = cur;
		}
		Current = c;
	}
}

/// <summary>Fades a sprite's colour.</summary>
public class FadeSprite : EZColorAnimation {
	protected override Color Current {
		get { return ((SpriteRoot)subject).color; }
		set { ((SpriteRoot)subject).SetColor(value); }
	}

	public static FadeSprite Do (SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (FadeSprite)new FadeSprite().Init(sprite, true, dest, dest, interp, dur, delay, startDel, del);
	}

	public static FadeSprite Do (SpriteRoot sprite, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (FadeSprite)new FadeSprite().Init(sprite, false, start, dest, interp, dur, delay, startDel, del);
	}
}

/// <summary>Fades only a sprite's alpha.</summary>
public class FadeSpriteAlpha : EZColorAnimation {
	public FadeSpriteAlpha () {
		alphaOnly = true;
	}

	protected override Color Current {
		get { return ((SpriteRoot)subject).color; }
		set { ((SpriteRoot)subject).SetColor(value); }
	}

	public static FadeSpriteAlpha Do (SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur) {
		return (FadeSpriteAlpha)new FadeSpriteAlpha().Init(sprite, true, dest, dest, interp, dur, 0f, null, null);
	}

	public static FadeSpriteAlpha Do (SpriteRoot sprite, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (FadeSpriteAlpha)new FadeSpriteAlpha().Init(sprite, false, start, dest, interp, dur, delay, startDel, del);
	}
}

/// <summary>Fades a text's colour.</summary>
public class FadeText : EZColorAnimation {
	protected override Color Current {
		get { return ((SpriteText)subject).color; }
		set { ((SpriteText)subject).SetColor(value); }
	}

	public static FadeText Do (SpriteText text, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (FadeText)new FadeText().Init(text, false, start, dest, interp, dur, delay, startDel, del);
	}
}

/// <summary>Moves or scales an object's transform (local position or local scale).</summary>
public abstract class EZVectorAnimation : EZAnimation {
	protected Vector3 from;
	protected Vector3 to;

	protected abstract Vector3 Current { get; set; }

	protected EZVectorAnimation Init (GameObject obj, bool fromCur, Vector3 start, Vector3 dest, Interpolator i, float dur, float dl, CompletionDelegate startDel, CompletionDelegate del) {
		from = start;
		to = dest;
		Begin(obj, fromCur, i, dur, dl, startDel, del);
		return this;
	}

	protected override void Capture () {
		if (fromCurrent) {
			from = Current;
		}
	}

	protected override void Apply (float f) {
		Current = Lerp(from, to, f);
	}
}

public class AnimatePosition : EZVectorAnimation {
	protected override Vector3 Current {
		get { return ((GameObject)subject).transform.localPosition; }
		set { ((GameObject)subject).transform.localPosition = value; }
	}

	public static AnimatePosition Do (GameObject obj, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (AnimatePosition)new AnimatePosition().Init(obj, true, dest, dest, interp, dur, delay, startDel, del);
	}
}

public class AnimateScale : EZVectorAnimation {
	protected override Vector3 Current {
		get { return ((GameObject)subject).transform.localScale; }
		set { ((GameObject)subject).transform.localScale = value; }
	}

	public static AnimateScale Do (GameObject obj, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		return (AnimateScale)new AnimateScale().Init(obj, false, start, dest, interp, dur, delay, startDel, del);
	}
}

/// <summary>Shakes an object around its local position by up to the given magnitude, dying
/// down over the duration, and leaves it where it was.</summary>
public class Crash : EZAnimation {
	protected Vector3 origin;
	protected Vector3 magnitude;

	public static Crash Do (GameObject obj, Vector3 magnitude, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		Crash c = new Crash();
		c.magnitude = magnitude;
		c.Begin(obj, true, null, dur, delay, startDel, del);
		return c;
	}

	protected override void Capture () {
		origin = ((GameObject)subject).transform.localPosition;
	}

	protected override void Apply (float f) {
		float k = (1f - f) * (float)System.Math.Sin(f * 8.0 * System.Math.PI);
		((GameObject)subject).transform.localPosition = new Vector3(origin.x + magnitude.x * k, origin.y + magnitude.y * k, origin.z + magnitude.z * k);
	}
}
