/*
 * Replaces a level-editor building with its next-level prefab, carries its settings over and
 * scales its costs by the new level, and spawns a worker or wizard when those buildings are
 * upgraded. It also switches between day and night by changing the music, the night-only items and
 * the day and night background layers, then cross-fading those layers. A fade callback deactivates
 * the faded-out layers and unlocks the time controller. The remaining methods slide the editor's
 * side panels in and out, using each panel's local x position to tell whether it is showing.
 * Dismissing any panel except the left one saves the editor first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.Linq;
using System.Text.RegularExpressions;

public partial class LevelEditor : MonoBehaviour {
	
	/// <summary>
	/// The old building's name picks the next prefab: a name containing "2" gives level 3, one
	/// containing "1" gives level 2, and any other gives level 1, so "Wood1" becomes "Wood2". Stats
	/// are copied from obj and scaled by the new upgradedLevel, and obj is destroyed only at the
	/// end, because every step before that reads from it. When instant is false the upgrade
	/// animation plays, and some values are handled differently in the two modes.
	/// </summary>
	public void UpgradeBuilding(UIButton obj, bool instant)
	{
		// If obj's name matches none of the families below, this stays empty and the load path
		// ends at the Building folder.
		string buildingToUpgrade = string.Empty;
		// The families are tested in this order, so a name that contains two family words takes
		// the first one listed.
		if (obj.name.Contains("Worker")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Worker3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Worker2";}
			else {buildingToUpgrade = "Worker1";}
			
			// Each worker upgrade adds one worker character at workerHouseCheckPoint. It starts
			// with its button disabled and is added to the worker list.
			GameObject newWorker = Instantiate(Resources.Load("Worker")) as GameObject;
			if (newWorker!=null){
				newWorker.name = "Worker";
				newWorker.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
				newWorker.GetComponentInChildren<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
				newWorker.transform.parent = isometricParent.transform;
				newWorker.transform.localPosition = workerHouseCheckPoint;
				worker.Add(newWorker.GetComponent<CharacterBehavior>());
			}
			
			// This loop covers every worker, not only the new one, so all workers pick up the
			// current build time scale on their work, repair, "transaksi" and sound-effect clips.
			foreach (CharacterBehavior eachWorker in worker){
        eachWorker.GetComponentInChildren<Animation>().animation["work"].speed = TimeBuildKeeper.timescale;
        eachWorker.GetComponentInChildren<Animation>().animation["repair_1"].speed = TimeBuildKeeper.timescale;
        eachWorker.GetComponentInChildren<Animation>().animation["repair_2"].speed = TimeBuildKeeper.timescale;
        eachWorker.GetComponentInChildren<Animation>().animation["transaksi"].speed = TimeBuildKeeper.timescale;
        foreach (AnimationState anim in eachWorker.animationSfx.animation){anim.speed = TimeBuildKeeper.timescale;}
			}
			
			// Movement clips follow the separate speed scale, which keeps walking and running
			// speed independent of build speed.
			foreach (CharacterBehavior eachWorker in worker){
        eachWorker.GetComponentInChildren<Animation>().animation["lari"].speed = TimeSpeedKeeper.timescale;
        eachWorker.GetComponentInChildren<Animation>().animation["jalan"].speed = TimeSpeedKeeper.timescale;
			}
			
		}else if (obj.name.Contains("Wood")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Wood3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Wood2";}
			else {buildingToUpgrade = "Wood1";}
			
		}else if (obj.name.Contains("AirShip")){
			if (obj.name.Contains("2")){buildingToUpgrade = "AirShip3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "AirShip2";}
			else {buildingToUpgrade = "AirShip1";}
			
		}else if (obj.name.Contains("Wizard")){
			if (obj.name.Contains("2")){buildingToUpgrade = "WizardCamp3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "WizardCamp2";}
			else {buildingToUpgrade = "WizardCamp1";}
			
			// The wizard is placed at the first worker's position, so worker must hold at least
			// one entry at this point.
			GameObject newWizard = Instantiate(Resources.Load("Wizard")) as GameObject;
			if (newWizard!=null){
				newWizard.name = "Wizard";
				newWizard.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
				newWizard.transform.parent = isometricParent.transform;
				newWizard.transform.localPosition = worker[0].transform.localPosition;
				wizard.Add(newWizard.GetComponent<CharacterBehavior>());
			}
			
		}else if (obj.name.Contains("Market")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Market3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Market2";}
			else {buildingToUpgrade = "Market1";}
			
		}else if (obj.name.Contains("House")){
			if (obj.name.Contains("2")){buildingToUpgrade = "House3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "House2";}
			else {buildingToUpgrade = "House1";}
			
		}else if (obj.name.Contains("Tower")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Tower2";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Tower2";}
			else {buildingToUpgrade = "Tower1";}
		
		}else if (obj.name.Contains("Gold"))
		{
			if (obj.name.Contains("2")){buildingToUpgrade = "Gold3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Gold2";}
			else {buildingToUpgrade = "Gold1";}
			
		}else if (obj.name.Contains("Food")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Food3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Food2";}
			else {buildingToUpgrade = "Food1";}
			
		}else if (obj.name.Contains("Stone")){
			if (obj.name.Contains("2")){buildingToUpgrade = "Stone3";}
			else if (obj.name.Contains("1")){buildingToUpgrade = "Stone2";}
			else {buildingToUpgrade = "Stone1";}
		} 
		
		// Both counts are rebuilt from scratch, so they include a character added above and skip
		// trapped ones. For example, three workers with one Trapped give HaveWorker = 2.
		GlobalDefines.Instance.HaveWorker = 0;
		foreach (CharacterBehavior eachWorker in worker){
			if (eachWorker.charStatus != CharStatus.Trapped){
				GlobalDefines.Instance.HaveWorker ++;
			}
		}
		
		GlobalDefines.Instance.HaveWizard = 0;
		foreach (CharacterBehavior eachWizard in wizard){
			if (eachWizard.charStatus != CharStatus.Trapped){
				GlobalDefines.Instance.HaveWizard ++;
			}
		}
		
		// The new building takes the old one's local position and scale under buildingParent, and
		// clicks on it go to the same drag handler.
		spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Building/" + buildingToUpgrade, typeof(UIButton))); 
		spawnObject.name = buildingToUpgrade;
		spawnObject.SetValueChangedDelegate(SetDragitem); 
		spawnObject.transform.parent = buildingParent.transform;
		spawnObject.transform.localPosition = obj.transform.localPosition;
		spawnObject.transform.localScale = obj.transform.localScale;
		
		// A normal upgrade always moves the AI path key from the old object to the new one. An
		// instant upgrade moves it only when TextManager's text for the old object's name contains
		// no run of digits.
		if (!instant){
			spawnObject.GetComponentInChildren<Animation>().Play();
			AIChecker.Instance.ChangeListPathKey(obj.gameObject, spawnObject.gameObject);
		}else{
			Match digitMatch = Regex.Match(TextManager.GetText(obj.gameObject.name, false), @"(\d+)");
			if (!digitMatch.Success){
				AIChecker.Instance.ChangeListPathKey(obj.gameObject, spawnObject.gameObject);
			}
		}
		
		// The collider stays off until EnableColliderForUpgrade turns it back on after its delay.
		spawnObject.GetComponent<BoxCollider>().enabled = false;
		
		spawnObject.GetComponent<BlockBehaviour>().startLevel 		= obj.GetComponent<BlockBehaviour>().startLevel;
		spawnObject.GetComponent<BlockBehaviour>().maxUpgrade 		= obj.GetComponent<BlockBehaviour>().maxUpgrade;
		spawnObject.GetComponent<BlockBehaviour>().poison 			= obj.GetComponent<BlockBehaviour>().poison;
		if (spawnObject.GetComponent<BlockBehaviour>().poison > 0){spawnObject.tag = "Poison";}
		// Towers always get 200. Other buildings copy the old value, except that 100 becomes 0.
		// For example, an old building at 100 gives a new one at 0, while one at 40 stays at 40.
		spawnObject.GetComponent<BuildingDummy>().processBuildingSequence = (spawnObject.name.Contains("Tower")) ? 200 : obj.GetComponent<BuildingDummy>().processBuildingSequence;
		if (spawnObject.GetComponent<BuildingDummy>().processBuildingSequence == 100){
			spawnObject.GetComponent<BuildingDummy>().processBuildingSequence = 0;
		}
		spawnObject.GetComponent<BuildingDummy>().isAlreadyAddToAchievementWhenUpgrade = obj.GetComponent<BuildingDummy>().isAlreadyAddToAchievementWhenUpgrade;
		// The new level is used as the multiplier for every cost below.
		spawnObject.GetComponent<BuildingDummy>().upgradedLevel 	= obj.GetComponent<BuildingDummy>().upgradedLevel + 1;
		// The linked spawn object's back-reference is pointed at the new building, so it no longer
		// points at obj once obj is destroyed.
		if (obj.GetComponent<BuildingDummy>().refSpawnObject != null){
			spawnObject.GetComponent<BuildingDummy>().refSpawnObject = obj.GetComponent<BuildingDummy>().refSpawnObject;
			spawnObject.GetComponent<BuildingDummy>().refSpawnObject.refBuilding = spawnObject.GetComponent<BuildingDummy>();
		}
		
		if (!instant){
			// Costs are multiplied from the old object's values, which were already scaled, so
			// they compound. For example, food 10 at level 1 becomes 20 at level 2 and then 60 at
			// level 3.
			spawnObject.GetComponent<BlockBehaviour>().foodNeeded 	= obj.GetComponent<BlockBehaviour>().foodNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().woodNeeded 	= obj.GetComponent<BlockBehaviour>().woodNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().stoneNeeded 	= obj.GetComponent<BlockBehaviour>().stoneNeeded * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().goldNeeded 	= obj.GetComponent<BlockBehaviour>().goldNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().gives		= obj.GetComponent<BlockBehaviour>().gives		 * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().poison		= obj.GetComponent<BlockBehaviour>().poison;
			// Below level 2 the old manaNeeded becomes the base; from level 2 on the old base is
			// kept, so mana grows linearly. With a base of 5, levels 1, 2 and 3 need 5, 10 and 15.
			spawnObject.GetComponent<BlockBehaviour>().manaDefault 	= (spawnObject.GetComponent<BuildingDummy>().upgradedLevel < 2) ? obj.GetComponent<BlockBehaviour>().manaNeeded : obj.GetComponent<BlockBehaviour>().manaDefault;
			spawnObject.GetComponent<BlockBehaviour>().manaNeeded 	= spawnObject.GetComponent<BlockBehaviour>().manaDefault * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			// The objective is carried over only while the new level is under maxUpgrade. The old
			// object with the exact name "AirShip" keeps it at any level.
			if (spawnObject.GetComponent<BuildingDummy>().upgradedLevel < spawnObject.GetComponent<BlockBehaviour>().maxUpgrade){
				spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
			}
			if (obj.name == "AirShip"){
				spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
			}
		}else{
			// The instant path always keeps the objective and the hidden flag, and it re-bases
			// mana on the old manaNeeded every time. For example, manaNeeded 5 upgraded to level 3
			// gives 15, with manaDefault 5.
			spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
			spawnObject.GetComponent<BlockBehaviour>().foodNeeded 	= obj.GetComponent<BlockBehaviour>().foodNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().woodNeeded 	= obj.GetComponent<BlockBehaviour>().woodNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().stoneNeeded 	= obj.GetComponent<BlockBehaviour>().stoneNeeded * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().goldNeeded 	= obj.GetComponent<BlockBehaviour>().goldNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().gives		= obj.GetComponent<BlockBehaviour>().gives		 * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().manaDefault 	= obj.GetComponent<BlockBehaviour>().manaNeeded;
			spawnObject.GetComponent<BlockBehaviour>().manaNeeded 	= obj.GetComponent<BlockBehaviour>().manaNeeded  * spawnObject.GetComponent<BuildingDummy>().upgradedLevel;
			spawnObject.GetComponent<BlockBehaviour>().hidden 		= obj.GetComponent<BlockBehaviour>().hidden;
		}
		// Every child whose name contains "Objective" is tagged with the number; setObjective 2
		// gives the tag "Objective2".
		if (spawnObject.GetComponent<BlockBehaviour>().setObjective > 0){
			foreach(Transform item in spawnObject.GetComponentsInChildren<Transform>()){
				if (item.name.Contains("Objective")){
					item.tag = "Objective" + spawnObject.GetComponent<BlockBehaviour>().setObjective;
				}
			}
		}
		
		// The collider and any poison are applied only after the coroutine's delay, which runs
		// after this method returns.
		StartCoroutine(EnableColliderForUpgrade(spawnObject));
    
		// spawn star
		if (!spawnObject.name.Contains("ManaWell") && !spawnObject.name.Contains("CampVillian")){
			GenerateStar(spawnObject.GetComponent<UIButton>()); 
		}
		
		// A hidden building has all its child button renderers turned off and its collider
		// disabled, and it is lifted 1000 units in world y. Its star, if it has one, is lifted by
		// the same amount, which keeps both out of the editor view.
		if (spawnObject.GetComponent<BlockBehaviour>().hidden)
		{
			foreach (UIButton item in spawnObject.GetComponentsInChildren<UIButton>())
			{
				item.GetComponent<MeshRenderer>().enabled = false;
			}
			spawnObject.GetComponent<BoxCollider>().enabled = false;
			spawnObject.transform.position = new Vector3(spawnObject.transform.position.x, spawnObject.transform.position.y + 1000, spawnObject.transform.position.z);
			if (spawnObject.GetComponent<BuildingDummy>().refStar != null){
				spawnObject.GetComponent<BuildingDummy>().refStar.transform.position = new Vector3(spawnObject.GetComponent<BuildingDummy>().refStar.transform.position.x, spawnObject.GetComponent<BuildingDummy>().refStar.transform.position.y + 1000, spawnObject.GetComponent<BuildingDummy>().refStar.transform.position.z);
			}
			
		}
		
		// This runs only after every field above is set, and it is given the final upgraded level.
		SetBuildingUpgrade(spawnObject.GetComponent<BlockBehaviour>(), spawnObject.GetComponent<BuildingDummy>().upgradedLevel);
    
		// The shared spawnObject field is cleared so that other editor code does not treat the
		// upgraded building as still being placed.
		spawnObject = null;
		Destroy(obj.gameObject);
	}
    
    /// <summary>
    /// The delay gives the new building time to settle before it takes clicks; a hidden one takes
    /// none. Poison is applied only once the collider is back on.
    /// </summary>
    IEnumerator EnableColliderForUpgrade(UIButton obj){
        yield return new WaitForSeconds(0.15f);
        obj.GetComponent<BoxCollider>().enabled = !obj.GetComponent<BlockBehaviour>().hidden;
        if (obj.GetComponent<BlockBehaviour>().poison > 0){SetPoison(obj);}
    }
	
	/// <summary>
	/// Each call switches mode: night turns to day and day turns to night. All layers are activated
	/// first so both sets can show during the two-second cross-fade. Time-controller clicks stay
	/// blocked until the fade callback unlocks them.
	/// </summary>
	public void SetDayTime()
	{
		PowerUpBehave.Instance.isSafeToClickTimeController = false;
		bg[0].gameObject.SetActive(true);
		bg[1].gameObject.SetActive(true);
		UserInterface.Instance.bgPatchedMorning[0].gameObject.SetActive(true);
		bgNight[0].gameObject.SetActive(true);
		bgNight[1].gameObject.SetActive(true);
		UserInterface.Instance.bgPatchedNight[0].gameObject.SetActive(true);
		// Leaving night restores the level's chosen music and hides the night-only items.
		if (isNightMode){
			AudioMaxi.PlayBGM(chosenBGM);
			isNightMode = false;
			
			SetItemAvailableAtNightOnly(false);
			
			// The day and night layers swap positions, with the night layers now taking the values
			// the day layers use at night.
			bg[0].transform.localPosition = new Vector3(0, -2, 0);
			bg[1].transform.localPosition = new Vector3(0, -1.5f, 0);
			bgNight[0].transform.localPosition = new Vector3(0, -1, 0);
			bgNight[1].transform.localPosition = new Vector3(0, -0.5f, 0);
			UserInterface.Instance.bgPatchedMorning[0].transform.localPosition = new Vector3(0, 0, 20);
			UserInterface.Instance.bgPatchedNight[0].transform.localPosition = new Vector3(0, 0, 19);
			
			// The incoming layers are set fully opaque at once (duration 0) while the outgoing
			// ones fade from opaque to clear over 2 seconds. The last night fade calls
			// DisableObjectNight when it finishes.
			FadeSpriteEx2d.Do(bg[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0, null, null);
			FadeSpriteEx2d.Do(bgNight[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
			FadeSpriteEx2d.Do(UserInterface.Instance.bgPatchedMorning[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0, null, null);
			FadeSpriteEx2d.Do(UserInterface.Instance.bgPatchedNight[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, DisableObjectNight);
			// The second layers are faded here only if FadeBGAdded has not already faded them out,
			// so they stay clear after that call.
			if (!isAlreadyFaded){
				FadeSpriteEx2d.Do(bg[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0, null, null);
				FadeSpriteEx2d.Do(bgNight[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
			}
		}else{
			AudioMaxi.PlayBGM("BGMNight");
			isNightMode = true;
			
			SetItemAvailableAtNightOnly(true);
			
			// Going to night mirrors the day branch, with the positions and fades reversed and
			// DisableObjectMorning as the callback.
			bg[0].transform.localPosition = new Vector3(0, -1, 0);
			bg[1].transform.localPosition = new Vector3(0, -0.5f, 0);
			bgNight[0].transform.localPosition = new Vector3(0, -2, 0);
			bgNight[1].transform.localPosition = new Vector3(0, -1.5f, 0);
			UserInterface.Instance.bgPatchedMorning[0].transform.localPosition = new Vector3(0, 0, 19);
			UserInterface.Instance.bgPatchedNight[0].transform.localPosition = new Vector3(0, 0, 20);
			
			FadeSpriteEx2d.Do(bg[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
			FadeSpriteEx2d.Do(bgNight[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0, null, null);
			FadeSpriteEx2d.Do(UserInterface.Instance.bgPatchedMorning[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, DisableObjectMorning);
			FadeSpriteEx2d.Do(UserInterface.Instance.bgPatchedNight[0].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0,null, null);
			if (!isAlreadyFaded){
				FadeSpriteEx2d.Do(bg[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
				FadeSpriteEx2d.Do(bgNight[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 0, 0, null, null);
			}
		}
	}
	
	/// <summary>
	/// This runs when the day fade-out finishes. It deactivates the day layers and lets the time
	/// controller take clicks again.
	/// </summary>
	void DisableObjectMorning(Ex2dAnimation anim)
	{
		PowerUpBehave.Instance.isSafeToClickTimeController = true;
		bg[0].gameObject.SetActive(false);
		bg[1].gameObject.SetActive(false);
		UserInterface.Instance.bgPatchedMorning[0].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// This is the night counterpart, called when the night fade-out finishes.
	/// </summary>
	void DisableObjectNight(Ex2dAnimation anim)
	{
		PowerUpBehave.Instance.isSafeToClickTimeController = true;
		bgNight[0].gameObject.SetActive(false);
		bgNight[1].gameObject.SetActive(false);
		UserInterface.Instance.bgPatchedNight[0].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fades the second day and night layers to clear over 2 seconds. Setting isAlreadyFaded keeps
	/// SetDayTime from making them opaque again.
	/// </summary>
	public void FadeBGAdded()
	{
		FadeSpriteEx2d.Do (bg[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.To, 	new Color (1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
		FadeSpriteEx2d.Do (bgNight[1].GetComponent<exSprite>(), Ex2dAnimation.ANIM_MODE.To, 	new Color (1, 1, 1, 0), new Ex2dAnimation.Interpolator(Ex2dAnimation.linear), 2, 0, null, null);
		isAlreadyFaded = true;
	}
	
	/// <summary>
	/// The left panel counts as showing when its x is zero or more, and it is dismissed only then.
	/// </summary>
	public void DismissLeftPanel(){
		if (leftPanel.transform.localPosition.x < 0){
		}else {
			leftPanel.Dismiss();
		}
	}
	
	/// <summary>
	/// These panels count as hidden when x is above zero, so a repeat call returns early. Before
	/// sliding out, the panel clears its selected object and saves the editor.
	/// </summary>
	public void DismissBlockNeed(){
		if (blockPanel.transform.localPosition.x > 0){
			return;
		}
		blockSettingObject = null;
		SaveEditor();
		blockPanel.Dismiss();
	}
  
  public void DismissWorkerStatus(){
    if (workerStatusPanel.transform.localPosition.x > 0){
			return;
		}
		workerSettingObject = null;
		SaveEditor();
		workerStatusPanel.Dismiss();
  }
	
	/// <summary>
	/// This panel has no selection to clear; it only saves and slides out.
	/// </summary>
	public void DismissMaxUpgrade(){
		if (maxUpgradePanel.transform.localPosition.x > 0){
			return;
		}
		SaveEditor();
		maxUpgradePanel.Dismiss();
	}
	
	public void DismissEditObjective(){
		if (editObjectivePanel.transform.localPosition.x > 0){
			return;
		}
		SaveEditor();
		editObjectivePanel.Dismiss();
	}	
	
	/// <summary>
	/// A baseObj named Worker only disables play-mode control. Otherwise the character is removed
	/// from the list that matches its parent's name, so every non-worker baseObj needs a parent.
	/// </summary>
	public void BringInLeftPanel(GameObject baseObj){
		if (baseObj.name.Contains("Worker"))
    {
			playMode.controlIsEnabled = false;
		}
    else if (baseObj.transform.parent.name.Contains("Worker")){
			worker.Remove(baseObj.transform.parent.GetComponent<CharacterBehavior>());
		}
		else if (baseObj.transform.parent.name.Contains("Wizard")){
			wizard.Remove(baseObj.transform.parent.GetComponent<CharacterBehavior>());
		}
    else if (baseObj.transform.parent.name.Contains("Goblin")){
			goblin.Remove(baseObj.transform.parent.GetComponent<CharacterBehavior>());
		}
    else if (baseObj.transform.parent.name.Contains("Witch")){
			witch.Remove(baseObj.transform.parent.GetComponent<CharacterBehavior>());
		}
		
		BringInLeftPanel();
	}

	/// <summary>
	/// The left panel is hidden at negative x, and it is brought in only then so repeat calls do
	/// nothing.
	/// </summary>
	public void BringInLeftPanel(){
		if (leftPanel.transform.localPosition.x < 0){
			leftPanel.BringIn();
		}
	}
	
	/// <summary>
	/// The other panels are hidden at positive x, the reverse of the left panel.
	/// </summary>
	public void BringInBlockNeed(){
		if (blockPanel.transform.localPosition.x > 0){
			blockPanel.BringIn();
		}
	}
  
  public void BringInSetWorkerStat(){
		if (workerStatusPanel.transform.localPosition.x > 0){
			workerStatusPanel.BringIn();
		}
	}
	
	public void BringInSetMaxUpgrade(){
		if (maxUpgradePanel.transform.localPosition.x > 0){
			maxUpgradePanel.BringIn();
		}
	}
	
	public void BringInEditObjective(){
		if (editObjectivePanel.transform.localPosition.x > 0){
			editObjectivePanel.BringIn();
		}
	}
}
