/*
 * An options panel that shows the stored volume settings on three sliders and previews music and
 * ambience volume live as the sliders move. OK writes the slider and toggle values back to
 * SettingStructure and saves them. Cancel restores the audio from the stored values. Start finds
 * the controls by scene object name and wires their delegates. OnSpawned refreshes the values each
 * time the panel is spawned and sets sequence to 0 so that Update listens for Escape and Enter. In
 * game mode, closing the panel hands key handling back to PauseGame by resetting its sequence.
 */
using System.Collections;
using UnityEngine;

public class Options : MonoBehaviour
{
	public Transform spawnNoWindowAlt;
	public Transform spawnNoFullScreen;
	public Transform spawnNoWindow;
	public Transform spawnCredits;

	/// <summary>
	/// 0 means Update reacts to Escape and Enter; 100 is idle, set once the panel closes or the
	/// credits open, so a key press is handled only once.
	/// </summary>
	[HideInInspector] public int sequence;
	public UIButton blackTex;

	protected UISlider sliderSound, sliderMusic, sliderAmbience;
	protected UIStateToggleBtn toggleFullScreen, toggleCustomCursor;
	protected UIButton btnCancel, btnOK, btnCredit;
	/// <summary>
	/// Assigned in Start, so OnSpawned treats a non-null instance as proof that the controls have
	/// already been looked up.
	/// </summary>
	protected static Options instance = null;
	public static Options Instance { get { return instance; } }

	/// <summary>
	/// Stays true until one frame after OnSpawned, so ToggleFullScreen ignores the state changes
	/// that OnSpawned itself makes through SetToggleState.
	/// </summary>
	protected bool isFirst = true;

	// Use this for initialization
	void Start ()
	{
		instance = this;

		// GameObject.Find returns null for a missing or inactive object, and GetComponent on that
		// null throws.
		sliderSound = GameObject.Find( "Slider_Sound_Volume" ).GetComponent<UISlider>();
		sliderMusic = GameObject.Find( "Slider_Music_Volume" ).GetComponent<UISlider>();
		sliderAmbience = GameObject.Find( "Slider_Ambience_Volume" ).GetComponent<UISlider>();

		toggleFullScreen = GameObject.Find( "Toggle_FullScreen" ).GetComponent<UIStateToggleBtn>();
		toggleCustomCursor = GameObject.Find( "Toggle_CustomCursor" ).GetComponent<UIStateToggleBtn>();

		btnCancel = GameObject.Find( "ButtonCancelOptions" ).GetComponent<UIButton>();
		btnOK = GameObject.Find( "ButtonOKOptions" ).GetComponent<UIButton>();
		btnCredit = GameObject.Find( "ButtonCreditOptions" ).GetComponent<UIButton>();

		btnCancel.soundOnClick = SettingStructure.btnGlobal;
		btnCancel.soundOnOver = SettingStructure.btnGlobal;
		btnOK.soundOnClick = SettingStructure.btnGlobal;
		btnOK.soundOnOver = SettingStructure.btnGlobal;
		btnCredit.soundOnClick = SettingStructure.btnGlobal;
		btnCredit.soundOnOver = SettingStructure.btnGlobal;

		sliderSound.defaultValue = SettingStructure.sfxVolume;
		sliderMusic.defaultValue = SettingStructure.musicVolume;
		sliderAmbience.defaultValue = SettingStructure.environmentVolume;

		sliderSound.Value = SettingStructure.sfxVolume;
		sliderMusic.Value = SettingStructure.musicVolume;
		sliderAmbience.Value = SettingStructure.environmentVolume;

		//Pas de délégué à l'initialisation ça mets en marche buguée le bouton Cancel
		sliderSound.SetInputDelegate( PlaySFXTest );
		sliderSound.SetValueChangedDelegate( SetSoundVolume );
		sliderMusic.SetValueChangedDelegate( SetMusicVolume );
		sliderAmbience.SetValueChangedDelegate( SetAmbienceVolume );
		toggleFullScreen.SetValueChangedDelegate( ToggleFullScreen );
		toggleCustomCursor.SetValueChangedDelegate( ToggleCustomCursor );

		// OK and Cancel share one handler, which tells them apart by the button name.
		btnCancel.SetValueChangedDelegate( CloseOptions );
		btnOK.SetValueChangedDelegate( CloseOptions );
		btnCredit.SetValueChangedDelegate( ClickCredit );

		//disabling fullscreen buttons and parameters
		toggleFullScreen.controlIsEnabled = false;
		toggleCustomCursor.controlIsEnabled = false;

		// The toggles are hidden but still hold a state, which CloseOptions reads when saving.
		toggleFullScreen.gameObject.SetActive( false );
		toggleCustomCursor.gameObject.SetActive( false );
	}

	void OnSpawned()
	{
		if( instance != null )
		{
			sliderSound.defaultValue = SettingStructure.sfxVolume;
			sliderMusic.defaultValue = SettingStructure.musicVolume;
			sliderAmbience.defaultValue = SettingStructure.environmentVolume;

			sliderSound.Value = SettingStructure.sfxVolume;
			sliderMusic.Value = SettingStructure.musicVolume;
			sliderAmbience.Value = SettingStructure.environmentVolume;

			// The stored booleans become the state names "On" and "Off", the same names
			// CloseOptions compares against.
			toggleFullScreen.SetToggleState( SettingStructure.fullscreen ? "On" : "Off" );
			toggleCustomCursor.SetToggleState( SettingStructure.customCursor ? "On" : "Off" );
		}

		//Prevent a modification of the value
		StartCoroutine( "WaitAWhileToPreventChangeDelegateEnter" );

		if( GlobalDefines.Instance.OptionMode == OptionMode.Game )
		{
			blackTex.width = 1424;
			blackTex.height = 768;
		}

		SettingStructure.BringInObject( gameObject );
		// Re-enables key handling after a previous close left sequence at 100.
		this.sequence = 0;
	}

	void ClickCredit( IUIObject obj )
	{
		// Spawns the credits from the "PoolObject" pool as a sibling of this panel; a null result
		// skips the placement.
		Transform credits = PathologicalGames.PoolManager.Pools[ "PoolObject" ].Spawn( spawnCredits );
		if( credits != null )
		{
			credits.name = "Credit";
			credits.parent = this.transform.parent;
			credits.localPosition = new Vector3( 0f, 0f, -55f );
		}

		// Stops Escape and Enter here while the credits are open.
		sequence = 100;
	}

	IEnumerator WaitAWhileToPreventChangeDelegateEnter()
	{
		// Waits until the end of the spawning frame, so toggle changes raised during that frame
		// still see isFirst as true.
		yield return new WaitForEndOfFrame();
		isFirst = false;
	}

	void SetMusicVolume( IUIObject obj )
	{
		// This is a preview only; the stored music volume changes only on OK.
		AudioMaxi.SetVolumeBGM( sliderMusic.Value );
	}

	void SetAmbienceVolume( IUIObject obj )
	{
		AudioMaxi.SetVolumeAmbience( sliderAmbience.Value );
	}

	void PlaySFXTest( ref POINTER_INFO ptr )
	{
		// Reacts only to tap or release, not to dragging, so the test sound plays once per
		// adjustment; the shared button sound takes the new volume, and CancelOptions puts it
		// back.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF )
		{
			AudioMaxi.PlaySFX( "button_2", sliderSound.Value );
			SettingStructure.btnGlobal.volume = sliderSound.Value;
		}
	}

	void SetSoundVolume( IUIObject obj )
	{

	}

	void ToggleFullScreen( IUIObject obj )
	{
		if( !isFirst )
		{
			UIStateToggleBtn masterToggle = ( obj as UIStateToggleBtn );
			if( masterToggle != null && masterToggle.StateName == "Off" )
			{
			}
			else if( masterToggle != null && masterToggle.StateName == "On" )
			{
			}
		}
	}

	public void ToogleFullScreen( string state )
	{
		toggleFullScreen.SetToggleState( state );
	}

	void ToggleCustomCursor( IUIObject obj )
	{
	}

	/// <summary>
	/// Scans the resolutions from the end of the array and takes the first whose width is a
	/// multiple of 16 and at least 1024×768. For example, with widths 1366 and 1920, 1920 is
	/// checked first and 1920 % 16 = 0, so it is chosen; 1366 alone would fail, since 1366 % 16 =
	/// 6.
	/// </summary>
	void SetAspectRatio()
	{
		if( toggleFullScreen.StateName == "On" )
		{
			if( GlobalDefines.Instance.GameStatus != GameStatus.Editor )
			{
				Resolution[] resols = Screen.resolutions;
				for( int i = resols.Length - 1; i > -1; i-- )
				{
					if( ( resols[ i ].width % 16 ) == 0 && resols[ i ].width >= 1024 && resols[ i ].height >= 768 )
					{
						Screen.SetResolution( resols[ i ].width, resols[ i ].height, true );

						SettingStructure.keepAspectRatio = true;
						return;
					}

				}
			}

			// Reached in editor status or when no resolution matches.
			SettingStructure.keepAspectRatio = false;
		}
	}

	/// <summary>
	/// In game mode this sets the time scale to 0 and PauseGame's sequence to 0, so the pause menu
	/// handles Escape again once the panel closes.
	/// </summary>
	void CloseOptions( IUIObject obj )
	{
		/* Remise à l'état initial si Cancel
		 * Application des paramètres si OK
		 */

		if( GlobalDefines.Instance.OptionMode == OptionMode.Game )
		{
			Time.timeScale = 0f;
			PauseGame.Instance.sequence = 0;
		}

		// "ButtonOKOptions" contains "OK"; the cancel button's name does not, so it falls to
		// CancelOptions.
		if( obj.name.Contains( "OK" ) )
		{
			SettingStructure.musicVolume = sliderMusic.Value;
			SettingStructure.sfxVolume = sliderSound.Value;
			SettingStructure.btnGlobal.volume = SettingStructure.sfxVolume;

			SettingStructure.environmentVolume = sliderAmbience.Value;

			// Any state other than "Off" counts as on.
			SettingStructure.customCursor = toggleCustomCursor.StateName != "Off";
			SettingStructure.fullscreen = toggleFullScreen.StateName != "Off";
			Screen.fullScreen = SettingStructure.fullscreen;

			// Saves only after every field has been written.
			SettingStructure.Save();

			SettingStructure.DismissObject( gameObject );

			// The cursor switch waits 0.2 s of real time, so it completes in the pause too.
			StartCoroutine( "WaitAWhileToChangeCursor" );
		}
		else
			CancelOptions();
	}

	IEnumerator WaitAWhileToChangeCursor()
	{
		float start = Time.realtimeSinceStartup;
		while( Time.realtimeSinceStartup - start < 0.2f )
			yield return null;

		// States other than "On" and "Off" leave the cursor unchanged.
		if( toggleCustomCursor.StateName == "Off" )
			CustomCursor.Instance.SetCurrentCursor( 1 );
		else if( toggleCustomCursor.StateName == "On" )
			CustomCursor.Instance.SetCurrentCursor( 0 );
	}

	/// <summary>
	/// Reverts the live previews from the stored settings, which Cancel never changes.
	/// </summary>
	public void CancelOptions()
	{
		AudioMaxi.SetVolumeBGM( SettingStructure.musicVolume );
		AudioMaxi.SetVolumeAmbience( SettingStructure.environmentVolume );
		SettingStructure.btnGlobal.volume = SettingStructure.sfxVolume;
		Screen.fullScreen = SettingStructure.fullscreen;

		SettingStructure.DismissObject( gameObject );
	}

	/// <summary>
	/// Takes an EZAnimation, so it can serve as an animation callback; it returns key handling to
	/// PauseGame, unlocks UI input and destroys the panel.
	/// </summary>
	public void DestroyObject( EZAnimation anim )
	{
		PauseGame.Instance.sequence = 0;

		UIManager.instance.UnlockInput();
		Destroy( gameObject );
	}

	// Update is called once per frame
	public void Update()
	{
		// switch séquences	
		switch( sequence )
		{
			// Escape means Cancel and Enter means OK; sequence then becomes 100, so each key-up
			// closes the panel only once.
			case 0:
				{
					//Echap
					if( Input.GetKeyUp( KeyCode.Escape ) && !UIManager.instance.blockInput )
					{
						CloseOptions( btnCancel );
						sequence = 100;
					}

					//Enter
					if( Input.GetKeyUp( KeyCode.Return ) || Input.GetKeyUp( KeyCode.KeypadEnter ) )
					{
						// The sequence check stops Enter from closing the panel again in the same
						// frame after Escape already set sequence to 100.
						if( !UIManager.instance.blockInput && sequence == 0 )
						{
							CloseOptions( btnOK );
							sequence = 100;
						}
					}
				}
				break;

			case 100: //idle
				break;
		}
	}

	void LateUpdate()
	{

	}
}
