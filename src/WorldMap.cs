/*
 * Runs a world-map level-select screen. Start caps the current level by save progress (and at 7 in
 * demo mode), loads save data when no GameController object exists, and spawns stage banners and
 * 45 hover labels parked off screen. It then sets each level dot's texture from its saved status
 * and wires click and hover callbacks on the unlocked dots only. Update drifts the clouds and
 * scrolls the map camera from mouse edges or a swipe velocity, clamped to bounds, with a slower
 * particle camera for parallax. ClickLevel selects a level and briefly shows its label through a
 * coroutine chain; a second click within 0.2 s acts as the play button.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

public class WorldMap : MonoBehaviour {
	public GameObject levelWhenOverHolder;
	
	public PackedSprite[] animClickParticle;
	public Camera worldMapCam;
	public Transform[] cloudAnim;
	public Camera particleCam;
	
	public GameObject[] dotLevelStat;
	public UIButton dotLevelEditor;
	
	public EZScreenPlacement screenUpLeft;
	public EZScreenPlacement screenDownLeft;
	public EZScreenPlacement screenUpRight;
	public EZScreenPlacement screenDownRight;
	
	public GameObject endOfDemo;
	
	public UIButton menuBtn;
	public UIButton playBtn;
	
	/// <summary>
	/// Stays 0 for one frame, then 100, the state in which camera scrolling runs every frame.
	/// </summary>
	protected int sequence = 0;
	/// <summary>
	/// Only 0 and 100 are handled: at 100, Update waits for a left mouse release and then loads
	/// InAppPromo.
	/// </summary>
	protected int endOfDemoSequence = 0;
		
	/// <summary>
	/// One flag shared by all dots, so at most one hover label is shown at a time.
	/// </summary>
	protected bool isOverLevel = false;
		
	/// <summary>
	/// Clicks counted inside a 0.2 s window; two in a row act as pressing play.
	/// </summary>
	protected int clickCount = 0;
	
	/// <summary>
	/// Start overwrites this with 70; the camera may travel this far either side on wide screens,
	/// and twice as far on narrower ones.
	/// </summary>
	protected float limitToMove = 158f;
	/// <summary>
	/// Speed multiplier applied to vectorToMove, in units per second.
	/// </summary>
	protected float timeToMove = 125f;
	protected float cloudTimeToMove = 6f;
	
	protected bool isWideScreen = true;
	
	protected Vector3 vectorToMove = Vector3.left;
	protected Vector3 destToMove = Vector3.zero;
	
	/// <summary>
	/// One banner per ten-level stage, spawned from WorldMap/Stage1 to Stage5.
	/// </summary>
	protected GameObject[] banner = new GameObject[5];
	
	/// <summary>
	/// One label per level, indexed by level number minus one.
	/// </summary>
	protected UIButton[] objShowLevel = new UIButton[45];
	
	/// <summary>
	/// Assigned in Start, so Instance is null before this object has started.
	/// </summary>
	protected static WorldMap instance = null;
	public static WorldMap Instance{
		get{
			return instance;
		}
	    
	}
	
	// Use this for initialization
	void Start () {
		int openedLevel = SaveStructure.openedLevel;
		if(GlobalDefines.Instance.GameStatus == GameStatus.Demo){
			MaxiAds.SetVisible(false);
			MaxiAds.alignment = TextAnchor.LowerCenter;
			MaxiAds.SetVisible(true);
		}
		
		limitToMove = 70f;
		
		instance = this;
		
		if(GlobalDefines.Instance.GameIsRelease){
			dotLevelEditor.transform.localPosition = new Vector3(0f,-1000f,0f);
		}
		
		// Demo mode caps both the current and the opened level at 7.
		if(GlobalDefines.Instance.GameStatus == GameStatus.Demo){
			if(GlobalDefines.Instance.NowLevel > 7){
				GlobalDefines.Instance.NowLevel = 7;
				openedLevel = 7;
			}
			
			if(GlobalDefines.Instance.ShowEndOfDemo){
				GlobalDefines.Instance.ShowEndOfDemo = false;
				Application.LoadLevel("InAppPromo");
			}
		}
		
		// NowLevel never exceeds openedLevel; for example, opened 5 with NowLevel 9 becomes 5.
		if(openedLevel < GlobalDefines.Instance.NowLevel){
			GlobalDefines.Instance.NowLevel = openedLevel;
		}
		
		AudioMaxi.PlayBGM("BGM1");
		AudioMaxi.FadeInBGM();
		
		// No object tagged GameController means the usual setup has not run, so profile, save and
		// settings are loaded here, and openedLevel is read again from the save (a saved openedLevel
		// of 0 keeps the value read above).
		if(GameObject.FindGameObjectWithTag("GameController") == null){
			ProfileStructure.Load();
			SaveStructure.Load();
			if(SaveStructure.openedLevel > 0){
				openedLevel = SaveStructure.openedLevel;
			}
			Instantiate(Resources.Load("SettingStructure")).name = "SettingStructure";
		}
		
		// With limitToMove 70, the camera starts at x = -70 on screens wider than 1024 px,
		// otherwise at -140.
		isWideScreen = Screen.width > 1024;
		destToMove = (isWideScreen) ? new Vector3(-1 * limitToMove,0,0) : new Vector3(-2 * limitToMove,0,0);
		vectorToMove = Vector3.left;
		
		for(int i = 0; i < banner.Length; i++){
			// Banners spawn at y -1000, off screen, and only those positioned below become
			// visible.
			banner[i] = Instantiate(Resources.Load("WorldMap/Stage" + (i + 1)), new Vector3(0,-1000,800), Quaternion.identity) as GameObject;
			GameObject p = banner[i];
			if(p != null){
				p.name = "Stage" + (i + 1);
				p.transform.parent = this.transform.parent;
			}
		}
		
		// Banners appear by progress: openedLevel 25 places banners 0, 1 and 2; banner 0 is always
		// placed.
		if(openedLevel > 40){
			banner[4].transform.localPosition = new Vector3(662,287,400);
		}
		if(openedLevel > 30){
			banner[3].transform.localPosition = new Vector3(415,-113,400);
		}
		if(openedLevel > 20){
			banner[2].transform.localPosition = new Vector3(55,250,400);
		}
		if(openedLevel > 10){
			banner[1].transform.localPosition = new Vector3(-355,195,400);
		}
		banner[0].transform.localPosition = new Vector3(-415,-190,400);
		
		// Dot i takes the status of level i+1, so levelStatuses needs at least as many entries as
		// there are dots.
		for(int i = 0; i < dotLevelStat.Length; i++){
			SetColorDotLevel(dotLevelStat[i],SaveStructure.levelStatuses[i]);
		}
		
		// The newest opened dot is marked as present, except at level 45 once it holds a medal, so
		// the final medal stays visible. This needs openedLevel of at least 1.
		if((openedLevel != 45) || (SaveStructure.levelStatuses[44] == LevelStatus.Present)){
			dotLevelStat[openedLevel-1].renderer.material.mainTexture = Resources.Load("WorldMap/level_present") as Texture;
		}
		
		// Only unlocked dots are moved 400 units toward the camera and get callbacks; locked dots
		// stay inert.
		for(int i = 0; i < openedLevel; i++){
			dotLevelStat[i].transform.parent.localPosition += Vector3.back * 400f;
			dotLevelStat[i].transform.parent.GetComponent<UIButton>().SetValueChangedDelegate(ClickLevel);
			dotLevelStat[i].transform.parent.GetComponent<UIButton>().SetInputDelegate(OverLevel);
		}
		
		dotLevelEditor.SetValueChangedDelegate(ClickLevel);
		
		if(menuBtn != null){
			menuBtn.name = "MenuButton";
			menuBtn.GetComponent<UIButton>().SetValueChangedDelegate(ClickButton);
			menuBtn.GetComponent<UIButton>().soundOnClick = SettingStructure.btnGlobal;
			menuBtn.GetComponent<UIButton>().soundOnOver = SettingStructure.btnGlobal;
		}
		
		if(playBtn != null){
			playBtn.name = "PlayButton";
			playBtn.GetComponent<UIButton>().SetValueChangedDelegate(ClickButton);
		
			playBtn.GetComponent<UIButton>().soundOnClick = SettingStructure.btnGlobal;
			playBtn.GetComponent<UIButton>().soundOnOver = SettingStructure.btnGlobal;
		}
	
		// Both click markers start 18 units above the current level's dot; the second is offset by
		// (-4, -13).
		animClickParticle[0].transform.localPosition = dotLevelStat[GlobalDefines.Instance.NowLevel-1].transform.parent.localPosition + Vector3.back + Vector3.up * 18;
		animClickParticle[1].transform.localPosition = dotLevelStat[GlobalDefines.Instance.NowLevel-1].transform.parent.localPosition + Vector3.back + Vector3.up * 18 + new Vector3(-4f,-13f,0);
		worldMapCam.transform.localPosition = destToMove;
		
		GlobalDefines.Instance.ClickToEditor = false;
		
		// Each label's text is the localized "Level" plus its number, formatted with the invariant
		// culture.
		for(int i = 0; i < objShowLevel.Length; i++){
			objShowLevel[i] = Instantiate(Resources.Load("WorldMap/LevelWhenOver", typeof(UIButton)),
			                                                  new Vector3(0,-1000,0),Quaternion.identity) as UIButton;
			objShowLevel[i].transform.parent = levelWhenOverHolder.transform;
			objShowLevel[i].Text = TextManager.GetText("Level", false) + " " + (i+1).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	
	/// <summary>
	/// Parses the level number from the dot's name after its first eight characters. MOVE places
	/// the label 50 units below the dot at z 200 and fades it in with zero duration; MOVE_OFF parks
	/// it at y -1000 and fades it out.
	/// </summary>
	void OverLevel(ref POINTER_INFO ptr)
	{
		int levelNow = int.Parse(ptr.targetObj.name.Substring(8));
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			if (!isOverLevel)
			{
				isOverLevel = true;
				objShowLevel[levelNow - 1].transform.position = new Vector3(ptr.targetObj.transform.position.x,ptr.targetObj.transform.position.y - 50f,200f);
				FadeSprite.Do(objShowLevel[levelNow - 1], EZAnimation.ANIM_MODE.By, new Color(1f,1f,1f,0f), Color.white, EZAnimation.linear, 0f, 0f, null, null);
				
				FadeText.Do(objShowLevel[levelNow - 1].spriteText,EZAnimation.ANIM_MODE.By, new Color(1f,1f,1f,0f), Color.white, EZAnimation.linear, 0f, 0f, null, null);
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			if (isOverLevel)
			{
				isOverLevel = false;
				objShowLevel[levelNow - 1].transform.position = new Vector3(0,-1000,0);
				FadeSprite.Do(objShowLevel[levelNow - 1], EZAnimation.ANIM_MODE.By, Color.white, new Color(1f,1f,1f,0f), EZAnimation.linear, 0f, 0f, null, null);
				
				FadeText.Do(objShowLevel[levelNow - 1].spriteText, EZAnimation.ANIM_MODE.By, Color.white, new Color(1f,1f,1f,0f), EZAnimation.linear, 0f, 0f, null, null);
			}
		}
	}
	
	/// <summary>
	/// Dispatches on the names set in Start. Menu and play call FadeInBlackTexture with opposite
	/// flags, and both set checkPauseSequence to 100. Demo mode shows an interstitial before play.
	/// </summary>
	void ClickButton(IUIObject obj)
	{
		if (obj.name == "MenuButton")
		{
			UserInterface.Instance.FadeInBlackTexture(false,true);
			UserInterface.Instance.checkPauseSequence = 100;
		}
		else if (obj.name == "PlayButton")
		{
			if(GlobalDefines.Instance.GameStatus == GameStatus.Demo){
				MaxiAds.ShowInterstitialAds(false);
			}
			
			UserInterface.Instance.FadeInBlackTexture(true,false);
			UserInterface.Instance.checkPauseSequence = 100;
		}
	}
	
	/// <summary>
	/// Any status other than these four leaves the dot's texture unchanged.
	/// </summary>
	void SetColorDotLevel(GameObject obj, LevelStatus levelStatus)
	{
		switch(levelStatus)
		{
			case LevelStatus.Bronze:
			{
				obj.renderer.material.mainTexture = Resources.Load("WorldMap/level_bronze") as Texture;
			}break;
			case LevelStatus.Silver:
			{
				obj.renderer.material.mainTexture = Resources.Load("WorldMap/level_silver") as Texture;
			}break;
			case LevelStatus.Gold:
			{
				obj.renderer.material.mainTexture = Resources.Load("WorldMap/level_gold") as Texture;
			}break;
			case LevelStatus.Present:
			{
				obj.renderer.material.mainTexture = Resources.Load("WorldMap/level_present") as Texture;
			}break;
		}
	}
	
	/// <summary>
	/// Moves both click markers to the clicked dot. The editor dot sets level 1 and editor mode and
	/// starts the fade at once; a level dot stores its number in GlobalDefines and SaveStructure
	/// and clears SkipTutorial.
	/// </summary>
	void ClickLevel(IUIObject obj)
	{
		AudioMaxi.PlaySFX("chooseLevel");
        animClickParticle[0].transform.localPosition = obj.transform.localPosition + Vector3.back + Vector3.up * 18;
		animClickParticle[1].transform.localPosition = obj.transform.localPosition + Vector3.back + Vector3.up * 18 + new Vector3(-4f,-13f,0);
		if (obj.name.Contains("Editor"))
		{
		    GlobalDefines.Instance.NowLevel = 1; 
			GlobalDefines.Instance.GameStatus = GameStatus.Editor;
			GlobalDefines.Instance.ClickToEditor = true;
			UserInterface.Instance.FadeInBlackTexture(true,false);
			UserInterface.Instance.checkPauseSequence = 100;
		}
		else
		{
			int levelNow = int.Parse(obj.name.Substring(8));
			GlobalDefines.Instance.NowLevel = levelNow;
			SaveStructure.levelNow  = GlobalDefines.Instance.NowLevel;
			GlobalDefines.Instance.SkipTutorial = false;
			// Parked labels sit at z 0 and shown ones at z 200, so repeated clicks do not restart
			// the show and fade chain.
			if (objShowLevel[levelNow - 1].transform.position.z <= 0)
			{
				objShowLevel[levelNow - 1].transform.position = new Vector3(obj.transform.position.x,obj.transform.position.y - 50f,200f);
				FadeSprite.Do(objShowLevel[levelNow - 1], EZAnimation.ANIM_MODE.By, new Color(1f,1f,1f,0f), Color.white, EZAnimation.linear, 0.2f, 0f, null, null);
				FadeText.Do(objShowLevel[levelNow - 1].spriteText, EZAnimation.ANIM_MODE.By, new Color(1f,1f,1f,0f), Color.white, EZAnimation.linear, 0.2f, 0f, null, null);
				StartCoroutine(WaitBeforeFadeOut(objShowLevel[levelNow - 1]));
			}
		}
		// Editor clicks also count. A second click within 0.2 s resets the count and calls
		// ClickButton with playBtn, starting the chosen level.
		clickCount++;
		if (clickCount >= 2)
		{
			clickCount = 0;
			
			ClickButton(playBtn);
		}
		else
		{
			// Started and stopped by name so that each click restarts the 0.2 s window.
			StopCoroutine("WaitToResetClickCount");
			StartCoroutine("WaitToResetClickCount");
		}
	}
	
	IEnumerator WaitToResetClickCount()
	{
		yield return new WaitForSeconds(0.2f);
		clickCount = 0;
	}
	
	/// <summary>
	/// Label chain: visible 0.5 s, fades over 0.2 s, then WaitBeforeMoveOut parks it 0.2 s later at
	/// z 0 so it can be shown again.
	/// </summary>
	IEnumerator WaitBeforeFadeOut(UIButton obj)
	{
		yield return new WaitForSeconds(0.5f);
		FadeSprite.Do(obj, EZAnimation.ANIM_MODE.By, Color.white, new Color(1f,1f,1f,0f), EZAnimation.linear, 0.2f, 0f, null, null);
		FadeText.Do(obj.spriteText, EZAnimation.ANIM_MODE.By, Color.white, new Color(1f,1f,1f,0f), EZAnimation.linear, 0.2f, 0f, null, null);
		StartCoroutine(WaitBeforeMoveOut(obj));
	}
	
	IEnumerator WaitBeforeMoveOut(UIButton obj)
	{
		yield return new WaitForSeconds(0.2f);
		obj.transform.position = new Vector3(0,-1000,0);
	}
	
	/// <summary>
	/// A "right" swipe moves the camera left at distance/100; for example, distance 250 gives 2.5,
	/// which is 312.5 units per second after timeToMove. Update then decays it by 1 per second.
	/// </summary>
	public void Swipe(string direction, float distance){
		
		if(direction.Contains("right")){
			vectorToMove = Vector3.left * (distance / 100f);
		}else if(direction.Contains("left")){
			vectorToMove = Vector3.right * (distance / 100f);
		}
	}
	void Update () {
		
		// Each frame picks speed 6 or 12, since integer Random.Range excludes 3; clouds past x
		// 1425 wrap to -1450.
		foreach(Transform cloud in cloudAnim){
			cloud.Translate(Vector3.right * (cloudTimeToMove * UnityEngine.Random.Range(1,3)) * Time.deltaTime, Space.World);
			
			if(cloud.localPosition.x > 1425f){
				cloud.localPosition = new Vector3(-1450,0,10);
			}
		}
				
		switch(sequence){
			case 0:
			{
				sequence = 100;
			}break;
			case 100:
			{
				
				// Recomputed every frame so the scroll bounds follow resolution changes.
				isWideScreen = Screen.width > 1024;
				destToMove = (isWideScreen) ? new Vector3(-1 * limitToMove,0,0) : new Vector3(-2 * limitToMove,0,0);
				
				// A mouse within 70 px of either edge sets a unit velocity; elsewhere velocity
				// decays toward zero by 1 per second and snaps to zero below 0.01, so -2.5 stops
				// after about 2.5 s.
				if(Input.mousePosition.x < 70){
					vectorToMove = Vector3.left;
				}else if(Input.mousePosition.x > Screen.width - 70){
					vectorToMove = Vector3.right;
				}else{
					if(vectorToMove.x < 0){
						vectorToMove = new Vector3(vectorToMove.x + (1 * Time.deltaTime), 0, 0);
					}else if(vectorToMove.x > 0){
						vectorToMove = new Vector3(vectorToMove.x - (1 * Time.deltaTime), 0, 0);
					}
					
					if(Math.Abs(vectorToMove.x) < 0.01f){
						vectorToMove = Vector3.zero;
					}
				}
				
				
				worldMapCam.transform.Translate(vectorToMove * timeToMove * Time.deltaTime, Space.World);
				// The particle camera moves a twelfth as far, and the clamps below keep that
				// ratio, for example 70/12 ≈ 5.83.
				particleCam.transform.Translate(vectorToMove / 12f * timeToMove * Time.deltaTime, Space.World);
				
				// Wide screens clamp x to [-70, 70] and narrower ones to [-140, 140].
				if(isWideScreen){
					if(worldMapCam.transform.localPosition.x < limitToMove  * -1){
						worldMapCam.transform.localPosition = new Vector3(limitToMove  * -1,0,0);
						particleCam.transform.localPosition = new Vector3(limitToMove / 12f  * -1,0,0);
					}
				
					if(worldMapCam.transform.localPosition.x > limitToMove ){
						worldMapCam.transform.localPosition = new Vector3(limitToMove ,0,0);
						particleCam.transform.localPosition = new Vector3(limitToMove / 12f,0,0);
					}
				}else{
					if(worldMapCam.transform.localPosition.x < limitToMove  * -2){
						worldMapCam.transform.localPosition = new Vector3(limitToMove  * -2,0,0);
						particleCam.transform.localPosition = new Vector3(limitToMove / 12f  * -2,0,0);
					}
				
					if(worldMapCam.transform.localPosition.x > limitToMove  * 2){
						worldMapCam.transform.localPosition = new Vector3(limitToMove  * 2,0,0);
						particleCam.transform.localPosition = new Vector3(limitToMove / 12f  * 2,0,0);
					}
				}
			} break;
		}
		
		switch(endOfDemoSequence){
			case 0:
			{
			}break;
			case 100:
			{
				if(Input.GetMouseButtonUp(0)){
					Application.LoadLevel("InAppPromo");
					endOfDemoSequence = 0;
				}
			}break;
		}
	}
}
