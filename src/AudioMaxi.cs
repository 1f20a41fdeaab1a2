using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sound front: music, ambience and sound effects, each on its own AudioSource of an
/// object made on first use and kept across levels. Clips are the Resources "Sound/NAME"; volumes
/// come from SettingStructure.
/// </summary>
public class AudioMaxi : MonoBehaviour {
	protected static AudioMaxi instance = null;

	protected AudioSource bgm;
	protected AudioSource ambience;
	protected AudioSource sfx;
	protected string bgmName = string.Empty;
	protected string ambienceName = string.Empty;
	protected float fadeInTime = 1.0f;
	protected int fadeInSteps = 4;

	protected static AudioMaxi Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AudioMaxi");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AudioMaxi>();
				instance.bgm = go.AddComponent<AudioSource>();
				instance.ambience = go.AddComponent<AudioSource>();
				instance.sfx = go.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	protected static AudioClip LoadClip(string name)
	{
		AudioClip clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("[AudioMaxi] Sound/" + name + " not found.");
		}
		return clip;
	}

	/// <summary>
	/// Loops the music at musicVolume. The music already playing goes on when named again.
	/// </summary>
	public static void PlayBGM(string name)
	{
		AudioMaxi audio = Instance;
		Loop(audio.bgm, ref audio.bgmName, name, SettingStructure.musicVolume);
	}

	protected static void Loop(AudioSource source, ref string playing, string name, float volume)
	{
		if (playing == name)
			return;

		AudioClip clip = LoadClip(name);
		if (clip == null)
			return;

		playing = name;
		source.clip = clip;
		source.loop = true;
		source.volume = volume;
		source.Play();
	}

	/// <summary>
	/// The music rises from silence to musicVolume over fadeInTime seconds of real time, in
	/// fadeInSteps even steps.
	/// </summary>
	public static void FadeInBGM()
	{
		AudioMaxi audio = Instance;
		audio.StopCoroutine("FadeIn");
		audio.bgm.volume = 0f;
		audio.StartCoroutine("FadeIn");
	}

	IEnumerator FadeIn()
	{
		for (int i = 1; i <= fadeInSteps; i++)
		{
			float next = Time.realtimeSinceStartup + fadeInTime / fadeInSteps;
			while (Time.realtimeSinceStartup < next)
				yield return null;
			bgm.volume = SettingStructure.musicVolume * i / fadeInSteps;
		}
	}

	/// <summary>
	/// Loops the ambience at environmentVolume; the same ambience named again goes on.
	/// </summary>
	public static void PlayAmbience(string name)
	{
		AudioMaxi audio = Instance;
		Loop(audio.ambience, ref audio.ambienceName, name, SettingStructure.environmentVolume);
	}

	/// <summary>
	/// Plays the sound once at sfxVolume.
	/// </summary>
	public static void PlaySFX(string name)
	{
		PlaySFX(name, SettingStructure.sfxVolume);
	}

	/// <summary>
	/// Plays the sound once at the given volume (Options tries its slider's value this way).
	/// </summary>
	public static void PlaySFX(string name, float volume)
	{
		AudioClip clip = LoadClip(name);
		if (clip == null)
			return;

		Instance.sfx.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Sets the music's volume now; SettingStructure.musicVolume keeps the stored one.
	/// </summary>
	public static void SetVolumeBGM(float volume)
	{
		AudioMaxi audio = Instance;
		audio.StopCoroutine("FadeIn");
		audio.bgm.volume = volume;
	}

	public static void SetVolumeAmbience(float volume)
	{
		Instance.ambience.volume = volume;
	}
}
