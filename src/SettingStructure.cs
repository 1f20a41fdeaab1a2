using UnityEngine;
using PathologicalGames;

/// <summary>
/// The settings, and the script of the Resources prefab "SettingStructure" (tagged GameController,
/// kept across levels) that carries the button sound's AudioSource and the CustomCursor. It also
/// brings popups in and out.
/// </summary>
public class SettingStructure : MonoBehaviour {
	public static AudioSource btnGlobal = null;		// the sound every button plays
	public static float musicVolume = 1.0f;
	public static float sfxVolume = 1.0f;
	public static float environmentVolume = 1.0f;
	public static bool keepAspectRatio = false;
	public static bool fullscreen = false;
	// The game's own cursor, as ACheckingSystem hides the system one at boot.
	public static bool customCursor = true;

	// Save Directory
	protected static string path = string.Empty;
	protected static string fileName = "setting.dat";
	// Seconds a popup takes to fade in or out.
	protected static float fadeTime = 0.3f;

	void Awake()
	{
		btnGlobal = GetComponent<AudioSource>();
		if (btnGlobal != null)
			btnGlobal.volume = sfxVolume;
		DontDestroyOnLoad(gameObject);
	}

	// ES2 Tagging and Overwrite System
	public static void Save()
	{
		path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName;
		ES2.Save(musicVolume, Tag("musicVolume"));
		ES2.Save(sfxVolume, Tag("sfxVolume"));
		ES2.Save(environmentVolume, Tag("environmentVolume"));
		ES2.Save(keepAspectRatio, Tag("keepAspectRatio"));
		ES2.Save(fullscreen, Tag("fullscreen"));
		ES2.Save(customCursor, Tag("customCursor"));
	}

	/// <summary>
	/// Reads the saved settings (none saved keeps the defaults) and applies the volumes.
	/// </summary>
	public static void Load()
	{
		path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName;

		try
		{
			if(ES2.Exists(Tag("musicVolume")))
			{
				musicVolume = ES2.Load<float>(Tag("musicVolume"));
				sfxVolume = ES2.Load<float>(Tag("sfxVolume"));
				environmentVolume = ES2.Load<float>(Tag("environmentVolume"));
				keepAspectRatio = ES2.Load<bool>(Tag("keepAspectRatio"));
				fullscreen = ES2.Load<bool>(Tag("fullscreen"));
				customCursor = ES2.Load<bool>(Tag("customCursor"));
			}
		}catch(System.Exception e)
		{
			print (e.ToString());
			// As ProfileStructure does: a damaged file is dropped and rewritten from the values in
			// memory.
			ES2.Delete(path);
			Save();
		}

		AudioMaxi.SetVolumeBGM(musicVolume);
		AudioMaxi.SetVolumeAmbience(environmentVolume);
		if (btnGlobal != null)
			btnGlobal.volume = sfxVolume;
	}

	protected static string Tag(string name)
	{
		return path + "?tag=" + name + GlobalSettings.Instance.TAG_TO_ENCRYPT;
	}
	// END ES2 Tagging and Overwrite System

	/// <summary>
	/// Fades a spawned popup in: each sprite and text goes from clear to its own colour. UI input
	/// stays blocked until the fade ends.
	/// </summary>
	public static void BringInObject(GameObject go)
	{
		SpriteRoot[] sprites = go.GetComponentsInChildren<SpriteRoot>();
		SpriteText[] texts = go.GetComponentsInChildren<SpriteText>();
		if (sprites.Length + texts.Length == 0)
			return;

		UIManager.instance.LockInput();
		// The last fade ends input blocking (the first may be on a list row being destroyed, whose
		// fade never ends); all of them take the same time.
		EZAnimation.CompletionDelegate done = delegate(EZAnimation anim) { UIManager.instance.UnlockInput(); };
		int last = sprites.Length + texts.Length - 1;
		for (int i = 0; i < sprites.Length; i++)
			FadeSprite.Do(sprites[i], EZAnimation.ANIM_MODE.FromTo, Clear(sprites[i].color), sprites[i].color, EZAnimation.linear, fadeTime, 0f, null, i == last ? done : null);
		for (int i = 0; i < texts.Length; i++)
			FadeText.Do(texts[i], EZAnimation.ANIM_MODE.FromTo, Clear(texts[i].color), texts[i].color, EZAnimation.linear, fadeTime, 0f, null, sprites.Length + i == last ? done : null);
	}

	/// <summary>
	/// Shows a spawned popup at once, with no fade.
	/// </summary>
	public static void BringInObjectWithoutFadeIn(GameObject go)
	{
		go.SetActive(true);
	}

	/// <summary>
	/// Fades a popup out, then despawns it to the "PoolObject" pool. Its colours are put back after,
	/// so that it fades in the same when it is spawned again. UI input stays blocked until the fade
	/// ends.
	/// </summary>
	public static void DismissObject(GameObject go)
	{
		SpriteRoot[] sprites = go.GetComponentsInChildren<SpriteRoot>();
		SpriteText[] texts = go.GetComponentsInChildren<SpriteText>();
		if (sprites.Length + texts.Length == 0) {
			DismissObjectWithoutFadeOut(go);
			return;
		}

		Color[] spriteColors = new Color[sprites.Length];
		Color[] textColors = new Color[texts.Length];
		for (int i = 0; i < sprites.Length; i++)
			spriteColors[i] = sprites[i].color;
		for (int i = 0; i < texts.Length; i++)
			textColors[i] = texts[i].color;

		UIManager.instance.LockInput();
		EZAnimation.CompletionDelegate done = delegate(EZAnimation anim) {
			UIManager.instance.UnlockInput();
			DismissObjectWithoutFadeOut(go);
			for (int i = 0; i < sprites.Length; i++)
				sprites[i].SetColor(spriteColors[i]);
			for (int i = 0; i < texts.Length; i++)
				texts[i].SetColor(textColors[i]);
		};

		// The last fade ends last: on the first, the others' last step cleared the colours put back.
		int last = sprites.Length + texts.Length - 1;
		for (int i = 0; i < sprites.Length; i++)
			FadeSprite.Do(sprites[i], EZAnimation.ANIM_MODE.FromTo, spriteColors[i], Clear(spriteColors[i]), EZAnimation.linear, fadeTime, 0f, null, i == last ? done : null);
		for (int i = 0; i < texts.Length; i++)
			FadeText.Do(texts[i], EZAnimation.ANIM_MODE.FromTo, textColors[i], Clear(textColors[i]), EZAnimation.linear, fadeTime, 0f, null, sprites.Length + i == last ? done : null);
	}

	/// <summary>
	/// Despawns a popup to the "PoolObject" pool at once; one the pool did not make is only
	/// deactivated.
	/// </summary>
	public static void DismissObjectWithoutFadeOut(GameObject go)
	{
		if (PoolManager.Pools.ContainsKey("PoolObject"))
			PoolManager.Pools["PoolObject"].Despawn(go.transform);
		go.SetActive(false);
	}

	/// <summary>
	/// Makes the named Resources object at once (callers read btnGlobal on the next line), names it
	/// and places it under parent (none: at the top).
	/// </summary>
	public static GameObject InstantiateOnAnotherThreadCoroutine(string resource, string name, Vector3 position, Transform parent)
	{
		Object prefab = Resources.Load(resource);
		if (prefab == null)
		{
			Debug.LogError("[SettingStructure] " + resource + " not found in Resources.");
			return null;
		}

		GameObject go = (GameObject)Instantiate(prefab);
		go.name = name;
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	protected static Color Clear(Color c)
	{
		return new Color(c.r, c.g, c.b, 0f);
	}
}
