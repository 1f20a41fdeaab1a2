using UnityEngine;

/// <summary>
/// The game's shared state across scenes, a plain singleton like GlobalSettings. The edition starts
/// as Demo: only ACheckingSystem, on a phone with the saved premium flag, makes it Full.
/// </summary>
public class GlobalDefines {

	#region singleton

	public GlobalDefines() {
		if (instance != null) {
			// cannot have two instances
			Debug.LogError ("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}

		instance = this;
	}

	protected static GlobalDefines instance = null;

	public static GlobalDefines Instance {
		get { 
			if (instance == null) {
				// The constructor stores itself in instance.
				new GlobalDefines ();
			}

			return instance;
		}	
	}

	#endregion

	#region Game state

	public GameStatus GameStatus = GameStatus.Demo;
	public GameLevel GameLevel;
	public EditorMode EditorMode = EditorMode.None;
	public OptionMode OptionMode = OptionMode.MainMenu;
	public string GameLanguage = "English";
	// The most player profiles: five fit the profile list.
	public int MaxPlayer = 5;
	public bool GameIsRelease = true;
	public bool CheatMode = false;
	public bool SkipTutorial = false;

	public int NowLevel = 1;						// the level being played or edited, counted from 1
	public string LevelToLoad = string.Empty;		// the scene the "Loading" scene goes on to
	public int IdxImageLoading = 0;					// which Loading/imageN picture is shown
	public int HaveWorker = 0;						// workers that are not trapped
	public int HaveWizard = 0;						// wizards that are not trapped
	public bool ClickToEditor = false;				// the world map's editor dot was clicked
	public bool ShowEndOfDemo = false;				// the world map shows the demo's end once
	public bool IsInterstitialReady = false;		// an interstitial ad is loaded (AddCS)
	public bool IsShowNoWindowModeAltEnt = false;
	public string SurveyPath = string.Empty;

	#endregion
}
