/*
 * Plays an MP4 named by movieName from the Movie folder full-screen on a black background, which
 * any input can cancel, with scaling chosen by a global setting.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayMovie : MonoBehaviour {
	public AudioSource movieAS;
	public string movieName = string.Empty;
	public void DestroyMovie(){
		Resources.UnloadUnusedAssets();
	}

	public void Play()
	{
		// AspectFit keeps the video's proportions and shows black around it, while Fill stretches
		// it to cover the screen.
		if (SettingStructure.keepAspectRatio) {
			Handheld.PlayFullScreenMovie ("Movie/" + movieName + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);	
		} else {
			Handheld.PlayFullScreenMovie ("Movie/" + movieName + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
		}
	}
}
