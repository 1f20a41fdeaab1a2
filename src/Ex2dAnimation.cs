using UnityEngine;

/// <summary>
/// One timed animation run by Ex2dAnimator, shaped like the UI kit's EZAnimation: it waits its
/// delay, calls the start delegate, runs its duration through the interpolator, then calls the
/// completion delegate with itself. FadeSpriteEx2d says what changes.
/// </summary>
public abstract class Ex2dAnimation {
	public enum ANIM_MODE {
		To,			// from the current value to the one given
		FromTo		// from the first value given to the second
	}

	/// <summary>
	/// Maps the fraction of the duration gone (0 to 1) to the fraction of the change made.
	/// </summary>
	public delegate float Interpolator(float t);
	public delegate void CompletionDelegate(Ex2dAnimation anim);

	public static float linear(float t)
	{
		return t;
	}

	protected ANIM_MODE mode;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	protected float elapsed;
	protected bool started;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completedDelegate;

	/// <summary>
	/// Sets the animation up and hands it to Ex2dAnimator. Without a delay it starts at once.
	/// </summary>
	protected void Begin(ANIM_MODE m, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate compDel)
	{
		mode = m;
		interpolator = interp == null ? linear : interp;
		duration = dur;
		delay = del;
		startDelegate = startDel;
		completedDelegate = compDel;
		elapsed = 0f;
		started = false;
		Ex2dAnimator.Add(this);
		if (delay <= 0f)
			StartRunning();
	}

	void StartRunning()
	{
		started = true;
		Capture();
		Apply(interpolator(0f));
		if (startDelegate != null)
			startDelegate(this);
	}

	/// <summary>
	/// The object it animates; once destroyed the animation ends without completion.
	/// </summary>
	public abstract Object GetSubject();

	// Takes the start value when the animation starts (mode To: the current one).
	protected abstract void Capture();

	// Sets the value f of the way from start to end.
	protected abstract void Apply(float f);

	/// <summary>
	/// Moves the animation on by dt seconds; true once it has reached its end.
	/// </summary>
	public bool Step(float dt)
	{
		elapsed += dt;
		if (elapsed < delay)
			return false;
		if (!started)
			StartRunning();

		float t = duration > 0f ? (elapsed - delay) / duration : 1f;
		if (t >= 1f) {
			Apply(1f);
			return true;
		}
		Apply(interpolator(t));
		return false;
	}

	public void Complete()
	{
		if (completedDelegate != null)
			completedDelegate(this);
	}
}
