// Stand-in for the UI kit's (EZGUI) sprites: SpriteRoot, SpriteBase, PackedSprite, SpriteText,
// SpriteAnimationPump and EZScreenPlacement, with only the members the game's scripts call.
// Written from the callers in src/; sprites keep their colour, size, hidden state and text.
using UnityEngine;

/// <summary>A drawn sprite: colour, size (set by the scene) and hidden state.</summary>
public class SpriteRoot : MonoBehaviour {
	public Color color = Color.white;
	public float width = 1f;
	public float height = 1f;
	protected bool hidden;

	public virtual void SetColor (Color c) {
		color = c;
	}

	/// <summary>Hides or shows the sprite (its renderer too, when it has one).</summary>
	public virtual void Hide (bool tf) {
		hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null) {
			r.enabled = !tf;
		}
	}

	public bool IsHidden () {
		return hidden;
	}
}

/// <summary>A sprite with frame animations; an animation runs for animLength seconds of
/// unscaled time times SpriteAnimationPump.timeScale, then calls the anim-complete delegate.</summary>
public class SpriteBase : SpriteRoot {
	public delegate void AnimCompleteDelegate (SpriteBase sprite);

	/// <summary>Length in seconds of this sprite's animations (the scene's).</summary>
	public float animLength = 0.5f;
	protected AnimCompleteDelegate animCompleteDelegate;
	protected int curAnim = -1;
	protected float animTime;

	public void SetAnimCompleteDelegate (AnimCompleteDelegate del) {
		animCompleteDelegate = del;
	}

	public void PlayAnim (int index) {
		curAnim = index;
		animTime = 0f;
	}

	protected virtual void Update () {
		if (curAnim < 0) {
			return;
		}
		animTime += Time.unscaledDeltaTime * SpriteAnimationPump.timeScale;
		if (animTime >= animLength) {
			curAnim = -1;
			if (animCompleteDelegate != null) {
				animCompleteDelegate(this);
			}
		}
	}
}

public class PackedSprite : SpriteBase {
}

/// <summary>A text label: its text, colour and hidden state.</summary>
public class SpriteText : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;

	public string Text {
		get { return text; }
		set { text = value == null ? "" : value; }
	}

	public void SetColor (Color c) {
		color = c;
	}

	public void Hide (bool tf) {
		Renderer r = GetComponent<Renderer>();
		if (r != null) {
			r.enabled = !tf;
		}
	}
}

/// <summary>Time scale of the sprites' frame animations (the game sets it to 0 when paused).</summary>
public class SpriteAnimationPump {
	public static float timeScale = 1f;
}

/// <summary>Keeps an object at a screen corner in the kit; here only held by the scene's fields.</summary>
public class EZScreenPlacement : MonoBehaviour {
}
