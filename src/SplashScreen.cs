/*
 * Shows splash logos on the PublisherLogo sprite and then loads the Movie level. Start loads the
 * texture for nameToShow and fades it in over 1 second. When the fade-in ends, a click can skip
 * while Waiting counts 2 seconds, and either way the logo fades out. After the fade-out, a
 * Publisher logo is followed by developer_logo through LoadSplashScreen; any other name ends the
 * sequence.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour 
{
	protected exSprite publisherLogo;
	protected bool isCanSkip = false;
	protected float numWaitingTime = 2.0f;
	protected string nameToShow = "developer_logo";
	
	private IEnumerator Start()
	{
		publisherLogo = GameObject.Find("PublisherLogo").GetComponent<exSprite>();
		if (nameToShow == "Publisher")
		{
			publisherLogo.renderer.material.mainTexture = Resources.Load("System/" + nameToShow) as Texture;
		}
		else
		{
			publisherLogo.renderer.material.mainTexture = Resources.Load("System/" + nameToShow) as Texture;
		}

		yield return new WaitForEndOfFrame();

		FadeSpriteEx2d.Do(publisherLogo, Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), Ex2dAnimation.linear, 1, 0.5f, null, FinishedLogoFadeIn);
	}

	private void FinishedLogoFadeIn(Ex2dAnimation anim)
	{
		// Skipping is allowed only between the end of the fade-in and the start of the fade-out.
		isCanSkip = true;
		StartCoroutine("Waiting");
	}

	IEnumerator Waiting()
	{
		yield return new WaitForSeconds(numWaitingTime);
		// Cleared before the fade-out, so a click during the fade cannot start a second one.
		isCanSkip = false;
		FadeOutLogo();
	}
	
	private void FadeOutLogo()
	{
		FadeSpriteEx2d.Do(publisherLogo, Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Ex2dAnimation.linear, 1, 0, null, FinishedLogoFadeOut);
	}

	private void FinishedLogoFadeOut(Ex2dAnimation anim)
	{
		if (nameToShow == "Publisher")
		{
			nameToShow = "developer_logo";
			StartCoroutine(LoadSplashScreen(nameToShow));
		}
		else
		{
			FinishedLogoFadeOut();
		}
	}

	private void FinishedLogoFadeOut()
	{
		Time.timeScale = 1.0f;
        // Time scale goes back to 1 before the Movie level loads.
        Application.LoadLevel("Movie");
	}

	// Update is called once per frame
	void LateUpdate ()
	{	
		if (isCanSkip && Input.GetMouseButtonUp(0))
		{
			isCanSkip = false;
			// Waiting was started by name, so stopping it by name keeps its timer from starting a
			// second fade-out.
			StopCoroutine ("Waiting");
			FadeOutLogo();
		}
	}
	
	private IEnumerator LoadSurveyData()
	{
		// Reads Survey.txt from StreamingAssets and stores its text as the global survey path.
		WWW www = new WWW ("file://" + Application.dataPath + "/StreamingAssets/Survey.txt");
		yield return www;
		GlobalDefines.Instance.SurveyPath = www.text;
	}
	
	private IEnumerator LoadSplashScreen(string nameItem)
	{
		if (nameItem == "Publisher")
		{
			// WWW I use for loading image during runtime 
			WWW www = new WWW ("file://" + Application.dataPath + "/StreamingAssets/Logo/"+nameItem+ ".jpg");
			yield return www;
			publisherLogo.renderer.material.mainTexture = www.texture; 
		}
		else
		{
			publisherLogo.renderer.material.mainTexture = Resources.Load("System/" + nameItem) as Texture;
		}

		FadeSpriteEx2d.Do(publisherLogo, Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), Ex2dAnimation.linear, 1, 0.5f, null, FinishedLogoFadeIn);
	}
	
	void OnApplicationQuit()
	{
	}

}
