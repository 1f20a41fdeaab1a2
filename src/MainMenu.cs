/*
 * Runs the main menu scene. Start hooks up button sounds and click handlers, loads profile and
 * save data, and shows the last player's name or spawns a new-profile panel. After one frame it
 * sets up the ad banner and animates the title. Most buttons spawn a pooled panel in front of the
 * menu. Play resets progress fields, reloads the save, and then either opens level selection or
 * fades to black and hands a target scene to the Loading scene through GlobalDefines.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class MainMenu : MonoBehaviour {
    public Transform spawnNewUserProfile;
    public Transform spawnNoSupported;
    public Transform spawnExit;
    public Transform spawnOptions;
    public Transform spawnChooseGameLevel;
    public Transform spawnChangePlayer;
    public Transform spawnExtra;
    public GameObject defaultHolder, interfaceHolder;
    public SpriteText userNameText;
    public UIButton title;
    public GameObject demoSprite;
    public UIButton btnBuyFull;
    protected UIButton playButton, optionsButton, exitButton, achievementButton, changePlayerButton;
    protected float numFadingTime = 2.0f;

    #region STATIC INSTANCE
    /// <summary>
    /// Assigned in Start rather than Awake, so Instance reads null until this object's Start has
    /// run.
    /// </summary>
    protected static MainMenu instance = null;
    public static MainMenu Instance {
        get {
            return instance;
        }
    }
    #endregion
    
    //Awake
    void Awake() {
        // Music starts in Awake, ahead of the setup work done in Start.
        AudioMaxi.PlayBGM("BGM1");
    }

    // Use this for initialization
    IEnumerator Start() {
        Application.targetFrameRate = -1;
        instance = this;

        // Any status other than Free hides the demo marker; the null check lets a scene leave
        // demoSprite unassigned.
        if(GlobalDefines.Instance.GameStatus != GameStatus.Free && demoSprite)
            demoSprite.SetActive(false);

        // The settings object is created only when no object tagged GameController is present.
        if(GameObject.FindGameObjectWithTag("GameController") == null) {
            SettingStructure.InstantiateOnAnotherThreadCoroutine("SettingStructure", "SettingStructure", Vector3.zero, null);
        }
        
        // Buttons are found by exact object name, so a renamed or missing object makes
        // GetComponent throw here.
        playButton = GameObject.Find("Play_Button_MainMenu").GetComponent<UIButton>();
        optionsButton = GameObject.Find("Options_Button_MainMenu").GetComponent<UIButton>();
        exitButton = GameObject.Find("Exit_Button_MainMenu").GetComponent<UIButton>();
        achievementButton = GameObject.Find("Achievement_Button_MainMenu").GetComponent<UIButton>();
        changePlayerButton = GameObject.Find("ChangePlayer_Button").GetComponent<UIButton>();

        //set sound
        playButton.soundOnClick = SettingStructure.btnGlobal;
        // Every menu button uses the same btnGlobal sound for both click and hover.
        playButton.soundOnOver = SettingStructure.btnGlobal;
        optionsButton.soundOnClick = SettingStructure.btnGlobal;
        optionsButton.soundOnOver = SettingStructure.btnGlobal;
        exitButton.soundOnClick = SettingStructure.btnGlobal;
        exitButton.soundOnOver = SettingStructure.btnGlobal;
        achievementButton.soundOnClick = SettingStructure.btnGlobal;
        achievementButton.soundOnOver = SettingStructure.btnGlobal;
        changePlayerButton.soundOnClick = SettingStructure.btnGlobal;
        changePlayerButton.soundOnOver = SettingStructure.btnGlobal;
        btnBuyFull.soundOnClick = SettingStructure.btnGlobal;
        btnBuyFull.soundOnOver = SettingStructure.btnGlobal;

        //set click event
        playButton.SetValueChangedDelegate(new EZValueChangedDelegate(CheckPlayer));
        optionsButton.SetValueChangedDelegate(new EZValueChangedDelegate(ClickOptions));
        exitButton.SetValueChangedDelegate(new EZValueChangedDelegate(ClickExit));
        changePlayerButton.SetValueChangedDelegate(new EZValueChangedDelegate(ClickChangePlayer));
        achievementButton.SetValueChangedDelegate(new EZValueChangedDelegate(ClickAchievement));

        // Profiles must be loaded before numLastId and playerName are read below.
        ProfileStructure.Load();

        SaveStructure.Load();

        // If numLastId is 0 and there is one name, that name is shown. If numLastId is -1 or the
        // list is empty, the new-profile panel is spawned instead.
        if(ProfileStructure.numLastId > -1 && ProfileStructure.playerName.Count > 0) {
            userNameText.Text = ProfileStructure.playerName[ProfileStructure.numLastId];
        }
        else {
            //spawn new profile
            PoolManager.Pools["PoolObject"].Spawn(spawnNewUserProfile, new Vector3(0.0f, 0.0f, -50.0f), Quaternion.identity);
        }

        // Started by name, so StopCoroutine("CallNextEffect") can cancel it.
        StartCoroutine("CallNextEffect");

        AudioMaxi.PlayAmbience("ambience_desert");

        // Waits one frame before the ad and title animation steps.
        yield return 0;

        if(GlobalDefines.Instance.GameStatus == GameStatus.Free) {
            MaxiAds.SetVisible(false);
            // The banner is hidden, given its new alignment, then shown again so it appears at top
            // centre.
            MaxiAds.alignment = TextAnchor.UpperCenter;
            MaxiAds.SetVisible(true);
        }

        // The title's local Y is divided by ten. For example, 200 becomes 20, while X and Z are
        // kept.
        AnimatePosition.Do(title.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(title.transform.localPosition.x, title.transform.localPosition.y / 10, title.transform.localPosition.z), EZAnimation.linear, 0.0f, 1.2f, null, null);
        AnimateScale.Do(title.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(1.5f, 1.5f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f), EZAnimation.elasticOut, 1.0f, 1.2f, null, null);
    }

    public void BuyFullVersion() {
        Application.LoadLevel("InAppPromo");
    }

    IEnumerator CallNextEffect() {
        // Runs 1.5 seconds after Start launches it, then applies Crash to defaultHolder with an X
        // offset of -5.
        yield return new WaitForSeconds(1.5f);
        Crash.Do(defaultHolder, new Vector3(-5.0f, 0.0f, 0.0f), 0.5f, 0.0f, null, null);
    }

    void ClickChangePlayer(IUIObject obj) {
        //spawn change player
        PoolManager.Pools["PoolObject"].Spawn(spawnChangePlayer, new Vector3(0.0f, 0.0f, -50.0f), Quaternion.identity);
    }

    void ClickAchievement(IUIObject obj) {
        // The extras panel spawns 1000 units lower on Y than the other panels, which all use y 0.
        PoolManager.Pools["PoolObject"].Spawn(spawnExtra, new Vector3(0.0f, -1000.0f, -50.0f), Quaternion.identity);
    }

    public void FadeInBlackTexture() {
        FadeInBlackTexture(false);
    }

    public void FadeInBlackTexture(bool enterMovie) {
        exSprite loadingSprite = GameObject.FindGameObjectWithTag("Respawn").GetComponent<exSprite>();
        // Random.Range with integers excludes the max, so this picks one of Loading/image1 through
        // Loading/image10.
        GlobalDefines.Instance.IdxImageLoading = Random.Range(1, 11);
        loadingSprite.renderer.material.mainTexture = Resources.Load("Loading/image" + GlobalDefines.Instance.IdxImageLoading) as Texture;
        FadeSpriteEx2d.Do(loadingSprite, Ex2dAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), Ex2dAnimation.linear, 0.5f, 0.0f, null, null);
        exSprite blackSprite = GameObject.FindGameObjectWithTag("Finish").GetComponent<exSprite>();
        blackSprite.GetComponent<BoxCollider>().enabled = true;
        if(enterMovie) {
            // Both fades last 0.5 seconds. The completion delegate on the black sprite's fade
            // chooses the next scene: the movie or the world map.
            FadeSpriteEx2d.Do(blackSprite, Ex2dAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), Ex2dAnimation.linear, 0.5f, 0.0f, null, new Ex2dAnimation.CompletionDelegate(LoadMovieLevel));
        }
        else {
            FadeSpriteEx2d.Do(blackSprite, Ex2dAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), Ex2dAnimation.linear, 0.5f, 0.0f, null, new Ex2dAnimation.CompletionDelegate(LoadLevel));
        }
    }

    void CheckPlayer(IUIObject obj) {
        // Progress fields are reset before SaveStructure.Load, so any field that Load leaves
        // untouched keeps these starting values.
        GlobalDefines.Instance.NowLevel = 0;
        SaveStructure.gameLevel = 0;
        SaveStructure.levelNow = 0;
        for(int i = 0; i < SaveStructure.levelStatuses.Length; i++)
            SaveStructure.levelStatuses[i] = LevelStatus.Present;

        // NowLevel was just set to 0, so openedLevel is 0 here.
        SaveStructure.openedLevel = GlobalDefines.Instance.NowLevel;
        SaveStructure.skipTutorial = false;
        GlobalDefines.Instance.SkipTutorial = false;
        SaveStructure.Load();

        // If levelNow is still 0 after loading, the player chooses a game level. Otherwise the
        // saved level and game level are restored and play resumes through the fade.
        if(SaveStructure.levelNow == 0) {
            ShowGameLevel();
        }
        else {
            GlobalDefines.Instance.NowLevel = SaveStructure.levelNow;
            // The saved integer is cast straight to the GameLevel enum.
            GlobalDefines.Instance.GameLevel = (GameLevel)SaveStructure.gameLevel;
            FadeInBlackTexture();
        }
    }

    void ShowGameLevel() {
        PoolManager.Pools["PoolObject"].Spawn(spawnChooseGameLevel, new Vector3(0.0f, 0.0f, -50.0f), Quaternion.identity);
    }

    void ClickOptions(IUIObject obj) {
        // The mode is set before spawning, so the options panel can read it once it appears.
        GlobalDefines.Instance.OptionMode = OptionMode.MainMenu;
        PoolManager.Pools["PoolObject"].Spawn(spawnOptions, new Vector3(0.0f, 0.0f, -50.0f), Quaternion.identity);
    }

    void ClickExit(IUIObject obj) {
        PoolManager.Pools["PoolObject"].Spawn(spawnExit, new Vector3(0.0f, 0.0f, -50.0f), Quaternion.identity);
    }

    void LoadLevel(Ex2dAnimation anim) {
        if(GlobalDefines.Instance.GameStatus == GameStatus.Free) {
            //show interstitial ads
            MaxiAds.ShowInterstitialAds(false);
        }
        // The target scene goes through LevelToLoad, and the Loading scene is opened instead of
        // WorldMap directly.
        GlobalDefines.Instance.LevelToLoad = "WorldMap";
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Same as LoadLevel, except the Loading scene is sent to Movie. It runs only when
    /// FadeInBlackTexture is called with enterMovie true.
    /// </summary>
    void LoadMovieLevel(Ex2dAnimation anim) {
        if(GlobalDefines.Instance.GameStatus == GameStatus.Free) {
            //show interstitial ads
            MaxiAds.ShowInterstitialAds(false);
        }
        //always show movie
        GlobalDefines.Instance.LevelToLoad = "Movie";
        Application.LoadLevel("Loading");
    }

}
