using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs every Ex2dAnimation over the frames, like the UI kit's EZAnimator. Its clock is real time
/// times timeScale, which PauseGame keeps in step with Time.timeScale. It makes its own object on
/// first use and keeps it across levels.
/// </summary>
public class Ex2dAnimator : MonoBehaviour {
	public static float timeScale = 1.0f;

	private static Ex2dAnimator _instance;

	private List<Ex2dAnimation> _animations = new List<Ex2dAnimation>();
	private float _mLastTimestamp;

	private static Ex2dAnimator Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("Ex2dAnimator");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Ex2dAnimator>();
				_instance._mLastTimestamp = Time.realtimeSinceStartup;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Runs anim over the frames. An animation still running on the same subject is dropped without
	/// its completion, so the newest one decides the end value.
	/// </summary>
	public static void Add(Ex2dAnimation anim)
	{
		Ex2dAnimator animator = Instance;
		for (int i = animator._animations.Count - 1; i >= 0; i--) {
			if (animator._animations[i].GetSubject() == anim.GetSubject())
				animator._animations.RemoveAt(i);
		}
		animator._animations.Add(anim);
	}

	void Update()
	{
		float delta = (Time.realtimeSinceStartup - _mLastTimestamp) * timeScale;
		_mLastTimestamp = Time.realtimeSinceStartup;

		// A copy, because completion delegates may start new animations.
		Ex2dAnimation[] running = _animations.ToArray();
		foreach (Ex2dAnimation anim in running) {
			if (!_animations.Contains(anim))
				continue;
			if (anim.GetSubject() == null) {
				_animations.Remove(anim);
				continue;
			}
			if (anim.Step(delta)) {
				// Removed before the delegate runs, so a new fade it starts is kept.
				_animations.Remove(anim);
				anim.Complete();
			}
		}
	}
}
