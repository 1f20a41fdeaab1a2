/*
 * Plays the opening movie, then fades to the loading scene. Start finds the black overlay, sets
 * the movie volume from the settings, plays the "developer" movie, fades the overlay out and
 * starts a two-second coroutine. LateUpdate runs a small state machine on sequence. When sequence
 * reaches 200, it destroys the movie, picks a random loading image and fades it and a black sprite
 * in. LoadLevel then names MainMenu as the target and loads the "Loading" scene.
 */
using UnityEngine;
using System.Collections;

public class Movie : MonoBehaviour
{
	public PlayMovie playMovie;
	public AudioSource movieVolume;
	protected UIButton blackTex;
	protected int sequence;
	protected float numFadingTime = 2.0f;
	// Use this for initialization
	void Start ()
	{

		blackTex = GameObject.Find ("BlackTexture").GetComponent<UIButton> ();
		movieVolume.volume = SettingStructure.musicVolume;
		playMovie.movieName = "developer";
		playMovie.Play ();
		playMovie.gameObject.SetActive (false);
		StartCoroutine (WaitAWhileForMobile ());
		FadeSpriteAlpha.Do (blackTex, EZAnimation.ANIM_MODE.By, new Color (1.0f, 1.0f, 1.0f, 1.0f), new Color (1.0f, 1.0f, 1.0f, 0f), EZAnimation.linear, 1.0f, 0, null, FinishedBlackFadeOut);

	}

	void FinishedBlackFadeOut (EZAnimation anim)
	{
		sequence = 100;
	}

	void FinishedBlackFadeIn (EZAnimation anim)
	{
		sequence = 200;
	}

	void LoadLevel (Ex2dAnimation anim)
	{
		GlobalDefines.Instance.LevelToLoad = "MainMenu";
		Application.LoadLevel ("Loading");
	}

	void OnApplicationQuit ()
	{
	}

	IEnumerator WaitAWhileForMobile ()
	{
		yield	return new WaitForSeconds (2f);
		// Jumps straight to 200 after two seconds, however far the black fade has got.
		sequence = 200;
	}

	void SetAspectRatio ()
	{
		if (Screen.fullScreen) {
			if (SettingStructure.keepAspectRatio) {
				Resolution[] resolutions = Screen.resolutions;
				// In fullscreen with keepAspectRatio set, scans from the last resolution to the
				// first and takes the first with width divisible by 16 and height by 10, at least
				// 1024x768: 1280x800 passes and 1366x768 fails because 1366 % 16 is 6. With no
				// match, it falls back to 1024x768 and clears keepAspectRatio.
				for (int i = resolutions.Length - 1; i > -1; i--) {
					if (resolutions [i].width % 16 == 0
						&& resolutions [i].height % 10 == 0
						&& resolutions [i].width >= 1024
						&& resolutions [i].height >= 768) {
						Screen.SetResolution (resolutions [i].width, resolutions [i].height, true);
						SettingStructure.keepAspectRatio = true;
						SettingStructure.fullscreen = true;
						return;
					}
				}
				Screen.SetResolution (1024, 768, true);
				SettingStructure.keepAspectRatio = false;
				SettingStructure.fullscreen = true;
			} else {
				Screen.SetResolution (1024, 768, true);
				SettingStructure.keepAspectRatio = false;
				SettingStructure.fullscreen = true;
			}
		}
	}
	// Called once per frame, after Update
	void LateUpdate ()
	{
		switch (sequence) {
		case 0:
			break;
		case 100:
			break;
		case 150:
			FadeSpriteAlpha.Do (blackTex, EZAnimation.ANIM_MODE.By, new Color (1.0f, 1.0f, 1.0f, 0f), new Color (1.0f, 1.0f, 1.0f, 1.0f), EZAnimation.linear, 1.0f, 0, null, FinishedBlackFadeIn);
			sequence = 180;
			break;
		case 180:
			break;
		case 200:
			playMovie.DestroyMovie ();
			exSprite image = GameObject.FindGameObjectWithTag ("Respawn").GetComponent<exSprite> ();
			// Random.Range with ints excludes the upper bound, so the index is 1 to 10 and loads
			// Loading/image1 to image10.
			GlobalDefines.Instance.IdxImageLoading = Random.Range (1, 11);
			image.renderer.material.mainTexture = Resources.Load ("Loading/image" + GlobalDefines.Instance.IdxImageLoading) as Texture;
			FadeSpriteEx2d.Do (image, Ex2dAnimation.ANIM_MODE.To, new Color (1.0f, 1.0f, 1.0f, 1.0f), Ex2dAnimation.linear, 0.5f, 0, null, null);
			exSprite blackSprite = GameObject.FindGameObjectWithTag ("Finish").GetComponent<exSprite> ();
			blackSprite.GetComponent<BoxCollider>().enabled = true;
			FadeSpriteEx2d.Do (blackSprite, Ex2dAnimation.ANIM_MODE.To, new Color (1.0f, 1.0f, 1.0f, 1.0f), Ex2dAnimation.linear, 0.5f, 0, null, LoadLevel);
			// No case handles 300, so this block runs once. LoadLevel fires when the black
			// sprite's fade ends.
			sequence = 300;
			break;
		}
	}
}
