using UnityEngine;

/// <summary>
/// Fades an exSprite's colour, shaped like the UI kit's FadeSprite: the colour goes from the start
/// colour to the end colour as the interpolator says.
/// </summary>
public class FadeSpriteEx2d : Ex2dAnimation {
	protected exSprite sprite;
	protected Color start;
	protected Color end;

	/// <summary>
	/// Mode To: from the sprite's colour when the delay has passed to dest.
	/// </summary>
	public static FadeSpriteEx2d Do(exSprite sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sprite, ANIM_MODE.To, dest, dest, interp, dur, delay, startDel, del);
	}

	/// <summary>
	/// Mode FromTo: from begin to dest.
	/// </summary>
	public static FadeSpriteEx2d Do(exSprite sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeSpriteEx2d anim = new FadeSpriteEx2d();
		anim.sprite = sprite;
		anim.start = begin;
		anim.end = dest;
		anim.Begin(mode, interp, dur, delay, startDel, del);
		return anim;
	}

	public override Object GetSubject()
	{
		return sprite;
	}

	protected override void Capture()
	{
		if (mode == ANIM_MODE.To)
			start = sprite.color;
	}

	protected override void Apply(float f)
	{
		sprite.color = new Color(
			start.r + (end.r - start.r) * f,
			start.g + (end.g - start.g) * f,
			start.b + (end.b - start.b) * f,
			start.a + (end.a - start.a) * f);
	}
}
