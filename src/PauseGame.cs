/*
 * A pause menu that freezes Time.timeScale when spawned and routes its four buttons. Resume
 * restores the time scale across the animation systems and dismisses the menu; the other buttons
 * spawn a restart, world map or options panel next to it from the pool. While sequence is 0,
 * Update resumes the game on Escape. Any button click sets it to 100, and Options sets it back to
 * 0 when it closes.
 */
using UnityEngine;

/// <summary>
/// To properly pause the game.
/// It detects if the user presses the key to unpause the game. 
/// </summary>
public class PauseGame : MonoBehaviour
{
	/// <summary>
	/// Prefabs that CheckButtonClicked spawns from the "PoolObject" pool.
	/// </summary>
	public Transform spawnToWorldMap;
	public Transform spawnToRestart;
	public Transform spawnToOptions;
	
    /// <summary>
    /// 0 lets Update resume the game on Escape; 100 is idle while a child panel is open.
    /// </summary>
    [HideInInspector] public int sequence;
	public UIButton resumeButton, restartButton, optionsButton, mapButton;

    // flag
    protected float startTime = 0.1f;

	protected static PauseGame instance = null;
	public static PauseGame Instance { get { return instance; } }

    // Use this for initialization
    public void Start()
    {
		instance = this;
				
		// All four buttons share the one button audio source whose volume Options adjusts.
		resumeButton.soundOnClick = SettingStructure.btnGlobal;
		resumeButton.soundOnOver = SettingStructure.btnGlobal;
		restartButton.soundOnClick = SettingStructure.btnGlobal;
		restartButton.soundOnOver = SettingStructure.btnGlobal;
		optionsButton.soundOnClick = SettingStructure.btnGlobal;
		optionsButton.soundOnOver = SettingStructure.btnGlobal;
		mapButton.soundOnClick = SettingStructure.btnGlobal;
		mapButton.soundOnOver = SettingStructure.btnGlobal;

		if( resumeButton )
			resumeButton.SetValueChangedDelegate( CheckButtonClicked );
		if( restartButton )
			restartButton.SetValueChangedDelegate( CheckButtonClicked );
		if( optionsButton )
			optionsButton.SetValueChangedDelegate( CheckButtonClicked );
		if( mapButton )
			mapButton.SetValueChangedDelegate( CheckButtonClicked );
    }

	void OnSpawned()
    {
        // A zero time scale makes IsGamePaused report true until ResumeGame sets it back to 1.
        Time.timeScale = 0f;

		this.sequence = 0;
		SettingStructure.BringInObjectWithoutFadeIn( gameObject );
    }

    // testeur de début
    public bool IsBeginning()
    {
        return Time.time < startTime;
    }

    public bool IsGamePaused()
    {
        // Any non-positive time scale counts as paused.
        return Time.timeScale <= 0;
    }

    public void ResumeGame()
    {		
		// Each animation system keeps its own time scale, so each is copied from Time.timeScale
		// here.
		Time.timeScale = 1f;
		EZAnimator.timeScale = Time.timeScale;
		Ex2dAnimator.timeScale = Time.timeScale;
		SpriteAnimationPump.timeScale = Time.timeScale;

		UserInterface.Instance.checkPauseSequence = 0;
		SettingStructure.DismissObjectWithoutFadeOut( gameObject );
    }

	void CheckButtonClicked( IUIObject obj )
    {
		// Buttons are matched by a substring of their name; any name without Resume, Restart or
		// Map falls through to opening options.
		if( obj.name.Contains( "Resume" ) )
		{
			ResumeGame();
		}
		else if( obj.name.Contains( "Restart" ) )
		{
			Transform restartGame = PathologicalGames.PoolManager.Pools[ "PoolObject" ].Spawn( spawnToRestart );
			if( restartGame != null )
			{
				restartGame.name = "RestartGame";
				restartGame.parent = this.transform.parent;
				restartGame.localPosition = new Vector3( 0f, 0f, -50f );
			}
		}
		else if( obj.name.Contains( "Map" ) )
		{
			Transform toWorldMap = PathologicalGames.PoolManager.Pools[ "PoolObject" ].Spawn( spawnToWorldMap );
			if( toWorldMap != null )
			{
				toWorldMap.name = "ToWorldMap";
				toWorldMap.parent = this.transform.parent;
				toWorldMap.localPosition = new Vector3( 0f, 0f, -50f );
			}
		}
		else
		{
			Transform options = PathologicalGames.PoolManager.Pools[ "PoolObject" ].Spawn( spawnToOptions );
			if( options != null )
			{
				options.name = "Options";
				options.parent = this.transform.parent;
				options.localPosition = new Vector3( 0f, 0f, -50f );
			}
		}

		// Stops Escape from resuming the game underneath a child panel; Options.CloseOptions and
		// DestroyObject reset it to 0.
		sequence = 100;
    }
	
    // Update is called once per frame
	public void Update()
    {
		// switch séquences	
		switch( sequence )
		{
			case 0:
				{
					//Echap
					if( Input.GetKeyUp( KeyCode.Escape ) && !UIManager.instance.blockInput )
					{
						ResumeGame();
						sequence = 100;
						// Leaves the switch at once, with sequence already at 100.
						break;
					}
				}
				break;

			case 100: //idle
				break;
        }
    }
}
