/*
 * Click handlers for the editor's setting buttons, plus the switch from editing into play. Each
 * handler parses the number shown in its text field and steps it by one, wrapping at the ends of
 * its range. A parse failure prints the exception and starts from a fallback value. The stepped
 * number is written back to the field in invariant culture and then copied onto blockSettingObject
 * or workerSettingObject. PlayPressed then prepares the scene in order: audio and weather, day or
 * night state, buildings, resources and characters, and finally objective display and map
 * scanning.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Ionic.Zip;

using UnityEngine;
using JsonFx.Json;

/*
 * 
 * Don't Use These Words:
 * Map -> State
 * Guide -> Objective
 * 
 * 
 * 
 */
public partial class LevelEditor : MonoBehaviour
{
	/* RIGHT CLICK FOLLOW ... */
	public void RightHiddenClick () {
		// Cycles 0 and 1. If the text does not parse it starts from 0, so the first click shows 1;
		// from "1" the next click wraps back to 0. Only the value 1 marks the block as hidden.
		int valueText;
		try {
			valueText = int.Parse(txtHidden.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 0;
		}
		
		++valueText;
		
		if (valueText > 1)
			valueText = 0;
		
		txtHidden.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.hidden = (valueText == 1);
	}
	
	public void RightWorkerStatusClick () {
		// Same 0/1 cycle as RightHiddenClick. It drives the worker's status, where 0 maps to Idle
		// and 1 maps to Trapped.
		int valueText;
		try {
			valueText = int.Parse(txtWorkerStatus.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 0;
		}
		
		++valueText;
		
		if (valueText > 1)
			valueText = 0;
		
		txtWorkerStatus.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		workerSettingObject.charStatus = (valueText == 0) ? CharStatus.Idle : CharStatus.Trapped;
	}
	
	public void RightMaxUpgradeClick () {
		// Range is 1 to 3. A parse failure falls back to 1 and steps to 2; from 3 the value wraps
		// back to 1, so 0 never appears.
		int valueText;
		try {
			valueText = int.Parse(txtMaxUpgrade.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 1;
		}
		
		++valueText;
		
		if (valueText > 3)
			valueText = 1;
		
		txtMaxUpgrade.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.maxUpgrade = valueText;
	}
	
	public void RightEditObjectiveClick () {
		// Range is 0 to 4. Every child transform whose name contains "Objective" is retagged;
		// GetComponentsInChildren also returns the block's own transform if its name matches.
		// Value 0 tags them "NotObjective", and values 1 to 4 tag them "Objective1" to
		// "Objective4".
		int valueText;
		try {
			valueText = int.Parse(txtEditObjective.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 0;
		}
		
		++valueText;
		
		if (valueText > 4)
			valueText = 0;
		
		txtEditObjective.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.setObjective = valueText;
		
		
		if (valueText == 0) {
			foreach (Transform tempTransform in blockSettingObject.transform.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Objective"))) {
				tempTransform.tag = "NotObjective";
			}
		}
		else {
			foreach (Transform tempTransform in blockSettingObject.transform.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Objective"))) {
				tempTransform.tag = "Objective" + valueText.ToString(CultureInfo.InvariantCulture);
			}		
		}
	}
	
	public void RightStartLevelClick () {
		// Range is 0 to 3. A parse failure falls back to 1 and steps to 2; from 3 the value wraps
		// to 0, unlike max upgrade, which wraps to 1.
		int valueText;
		try {
			valueText = int.Parse(txtStartLevel.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 1;
		}
		
		++valueText;
		
		if (valueText > 3)
				valueText = 0;
		
		txtStartLevel.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.startLevel = valueText;
	}
	
	public void LeftClickLvl () {
		// Steps the stage index down, wrapping from 1 to maxLevel. The field shows the item at
		// that position in listAvailableStage, parsed as an integer; this parse has no try/catch,
		// so a non-numeric item throws here.
		--idxLevel;
		if (idxLevel < 1) idxLevel = maxLevel;
		
		txtLvlToChange.Text = (int.Parse(Module.GetItemPos(listAvailableStage, idxLevel))).ToString(CultureInfo.InvariantCulture);
		
	}
	
	/* END OF RIGHT CLICK FOLLOW ... */
	
	
	/* LEFT CLICK FOLLOW ... */
	public void LeftWorkerNeededClick () {	// min: 0	max: 99
		// A parse failure falls back to 99, so the first click shows 98. From "0" the value goes
		// to -1 and wraps to 99. The same pattern repeats in the five handlers for needed amounts
		// and the two for gives below.
		int valueText;
		try {
			valueText = int.Parse(txtWorkerNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtWorkerNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.workerNeeded = valueText;
	}
		
	public void LeftFoodNeededClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtFoodNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtFoodNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.foodNeeded = valueText;
	}
	
	public void LeftWoodNeededClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtWoodNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtWoodNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.woodNeeded = valueText;
	}
	
	public void LeftGoldNeededClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtGoldNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtGoldNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.goldNeeded = valueText;
	}
	
	public void LeftStoneNeededClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtStoneNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtStoneNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.stoneNeeded = valueText;
	}
	
	public void LeftManaNeededClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtManaNeeded.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtManaNeeded.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.manaNeeded = valueText;
	}
	
	public void LeftGiveClick () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtGive.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtGive.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.gives = valueText;
	}
	
	public void LeftGive2Click () {	// min: 0	max: 99
		int valueText;
		try {
			valueText = int.Parse(txtGive2.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 99;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 99;
		
		txtGive2.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.gives2 = valueText;
	}
	
	/// <summary>
	/// Cycles 1 and 0 downward. A parse failure falls back to 1 and steps to 0, and 0 wraps to 1.
	/// The raw integer is stored as the poison value.
	/// </summary>
	public void LeftPoisonClick () {
		int valueText;
		try {
			valueText = int.Parse(txtPoison.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 1;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 1;
		
		txtPoison.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.poison = valueText;
	}
	
	/// <summary>
	/// Downward version of the hidden toggle. From 0 the value wraps to 1, which hides the block; a
	/// parse failure falls back to 1, so the click yields 0 (visible).
	/// </summary>
	public void LeftHiddenClick () {
		int valueText;
		try {
			valueText = int.Parse(txtHidden.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 1;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 1;
		
		txtHidden.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.hidden = (valueText == 1);
	}
	
	/// <summary>
	/// Downward status toggle with the same mapping as RightWorkerStatusClick: 0 is Idle and 1 is
	/// Trapped.
	/// </summary>
	public void LeftWorkerStatusClick () {
		int valueText;
		try {
			valueText = int.Parse(txtWorkerStatus.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 1;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 1;
		
		txtWorkerStatus.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		workerSettingObject.charStatus = (valueText == 0) ? CharStatus.Idle : CharStatus.Trapped;
	}
	
	/// <summary>
	/// Range is 1 to 3. From 1 the value drops to 0 and wraps to 3; a parse failure falls back to 3
	/// and yields 2.
	/// </summary>
	public void LeftMaxUpgradeClick () {
		int valueText;
		try {
			valueText = int.Parse(txtMaxUpgrade.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 3;
		}
		
		--valueText;
		
		if (valueText < 1)
			valueText = 3;
		
		txtMaxUpgrade.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.maxUpgrade = valueText;
	}
	
	/// <summary>
	/// A parse failure falls back to 0, which steps to -1 and wraps to 4. The retagging then
	/// matches RightEditObjectiveClick for the resulting value.
	/// </summary>
	public void LeftEditObjectiveClick () {
		int valueText;
		try {
			valueText = int.Parse(txtEditObjective.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 0;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 4;
		
		txtEditObjective.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.setObjective = valueText;
		
		
		if (valueText == 0) {
			foreach (Transform tempTransform in blockSettingObject.transform.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Objective"))) {
				tempTransform.tag = "NotObjective";
			}
		}
		else {
			foreach (Transform tempTransform in blockSettingObject.transform.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Objective"))) {
				tempTransform.tag = "Objective" + valueText.ToString(CultureInfo.InvariantCulture);
			}		
		}
	}
	
	/// <summary>
	/// Range is 0 to 3. From 0 the value wraps to 3; a parse failure falls back to 3 and yields 2.
	/// </summary>
	public void LeftStartLevelClick () {
		int valueText;
		try {
			valueText = int.Parse(txtStartLevel.text);
		}
		catch (Exception ex) {
			print(ex.ToString());
			valueText = 3;
		}
		
		--valueText;
		
		if (valueText < 0)
			valueText = 3;
		
		txtStartLevel.Text = valueText.ToString(CultureInfo.InvariantCulture);
		
		blockSettingObject.startLevel = valueText;
	}
	/* END OF LEFT CLICK FOLLOW ... */
	
	public void SetPoison (SpriteRoot obj) {
		// Acts only on the first PackedSprite child whose name contains "Poison" (the loop breaks
		// after it). It fades that sprite to full opacity over 0.5 s and scales it so its width
		// and height match obj's. It then shows the sprite and starts animation 0.
		foreach (PackedSprite tempChild in obj.GetComponentsInChildren<PackedSprite>()) {
			if (tempChild.name.Contains("Poison")) {
				FadeSpriteAlpha.Do(tempChild, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), EZAnimation.linear, 0.5f);
				tempChild.transform.localScale = new Vector3(obj.width / tempChild.width, obj.height / tempChild.height, 1);
				
				tempChild.Hide(false);
				tempChild.PlayAnim(0);
				break;
			}
		}
	}
	
	private void HideSprite (EZAnimation anim) {
    	// Used as an animation callback. Subjects that are not UIButtons are ignored.
    	UIButton sprite = (anim.GetSubject() as UIButton);
    	if (sprite != null) { 
			sprite.Hide(true);
    	}
	}
	
	private void VisibleSprite (EZAnimation anim) {
    	// Used as an animation callback. It restores a UIButton subject to opaque white and
    	// ignores other subjects.
    	UIButton sprite = (anim.GetSubject() as UIButton);
    	if (sprite != null) {
			sprite.SetColor(new Color(1, 1, 1, 1));
    	}
	}
	
	private void SetItemAvailableAtNightOnly (bool isNight) {
		if (isNight == false) {
			// Random.Range with integer bounds excludes the upper bound, so the clip is
			// FlowerManaAnim1 or FlowerManaAnim2. One clip is chosen per call and shared by every
			// tagged object.
			string chosenMana = "FlowerManaAnim" + UnityEngine.Random.Range(1, 3).ToString(CultureInfo.InvariantCulture);
			
			// Daytime: NightOnly objects stop emitting particles, or are hidden. Because the
			// checks are if/else-if, an object with both a ParticleEmitter and a UIButton only has
			// its emission changed.
			foreach (GameObject tempObj in GameObject.FindGameObjectsWithTag("NightOnly")) {
				if (tempObj.GetComponent<ParticleEmitter>()) {
					tempObj.GetComponent<ParticleEmitter>().emit = false;
				}
				else if (tempObj.GetComponent<UIButton>()) {
					// Hiding a night-only button also hides the UIButton on its grandparent
					// transform. The object therefore needs at least two ancestors.
					tempObj.transform.parent.parent.GetComponent<UIButton>().Hide(true);
					tempObj.GetComponent<UIButton>().Hide(true);
				}
				
				if (tempObj.GetComponent<Animation>()) {
					tempObj.GetComponent<Animation>().Play(chosenMana);
				}
			}
			
			// MorningOnly objects are the mirror image: they emit particles, or are shown and
			// reset to opaque white.
			foreach (GameObject tempObj in GameObject.FindGameObjectsWithTag("MorningOnly")) {
				if (tempObj.GetComponent<ParticleEmitter>()) {
					tempObj.GetComponent<ParticleEmitter>().emit = true;
				}
				else if (tempObj.GetComponent<UIButton>()) {
					tempObj.GetComponent<UIButton>().Hide(false);
					tempObj.GetComponent<UIButton>().SetColor(new Color(1, 1, 1, 1));
				}
				
				if (tempObj.GetComponent<Animation>()) {
					tempObj.GetComponent<Animation>().Play(chosenMana);
				}
			}
		}
		else {
			string chosenMana = "FlowerManaAnim" + UnityEngine.Random.Range(1, 3).ToString(CultureInfo.InvariantCulture);
				
			// Night: the roles swap. NightOnly objects, along with their grandparent button,
			// become visible, and MorningOnly objects are hidden.
			foreach (GameObject tempObj in GameObject.FindGameObjectsWithTag("NightOnly")) {
				if (tempObj.GetComponent<ParticleEmitter>()) {
					tempObj.GetComponent<ParticleEmitter>().emit = true;
				}
				else if (tempObj.GetComponent<UIButton>()) {
					tempObj.transform.parent.parent.GetComponent<UIButton>().Hide(false);
					tempObj.GetComponent<UIButton>().Hide(false);
					tempObj.GetComponent<UIButton>().SetColor(new Color(1, 1, 1, 1));
				}
				
				if (tempObj.GetComponent<Animation>()) {
					tempObj.GetComponent<Animation>().Play(chosenMana);
				}
			}
				
			foreach (GameObject tempObj in GameObject.FindGameObjectsWithTag("MorningOnly")) {
				if (tempObj.GetComponent<ParticleEmitter>()) {
					tempObj.GetComponent<ParticleEmitter>().emit = false;
				}
				else if (tempObj.GetComponent<UIButton>()) {
					tempObj.GetComponent<UIButton>().Hide(true);										
				}
				
				if (tempObj.GetComponent<Animation>()) {
					tempObj.GetComponent<Animation>().Play(chosenMana);
				}
			}
			
			// Only on level 3 with the tutorial at step 1 does nightfall trigger tutorial step 2,
			// after a one-second delay.
			if (GlobalDefines.Instance.NowLevel == 3 && UserInterface.Instance.idxTuto == 1) {
				StartCoroutine(WaitAWhileToShowTutorial());	
			}
		}
	}
	
	public void CallNextTutorial (GameObject obj) {
		StartCoroutine(WaitAWhileToCallOtherTutorial(obj));
	}
	
	private IEnumerator WaitAWhileToCallOtherTutorial (GameObject obj) {
		// The name is read before the wait, so the branch taken depends on the object as it was at
		// click time.
		string nameToCheck = obj.name;
		
		yield return new WaitForSeconds(0.3f);
		
		// A "Skip" object ends the tutorial. Otherwise the next step is chosen from the current
		// tutorial index and level; combinations not listed here do nothing.
		if (nameToCheck.Contains("Skip")) {
			GlobalDefines.Instance.SkipTutorial = true;
		}
		else if (UserInterface.Instance.idxTuto == 1 && GlobalDefines.Instance.NowLevel == 1) {
			UserInterface.Instance.ShowTutorial(2, new Vector3(-245, -40, 0), new Vector3(-14, 180, 0), new Vector3(0, -123, 0), new Vector3(1424, 500, 0));
		}
		else if (UserInterface.Instance.idxTuto == 2 && GlobalDefines.Instance.NowLevel == 1) {
			UserInterface.Instance.ShowTutorial(3, new Vector3(188, -50, 0), new Vector3(90, -180, 0), new Vector3(-200, 140, 0), new Vector3(1424, 500, 0));
		}
		else if (UserInterface.Instance.idxTuto == 1 && GlobalDefines.Instance.NowLevel == 2) {
			UserInterface.Instance.ShowTutorial(2, new Vector3(160, 111, 0), new Vector3(UserInterface.Instance.taskBarPanel.transform.position.x - 200, 240, -13), Vector3.zero, new Vector3(1424, 768, 0));
		}
		else if (UserInterface.Instance.idxTuto == 2 && GlobalDefines.Instance.NowLevel == 2) {
			UserInterface.Instance.ShowTutorial(3, new Vector3(160, -45, 0), new Vector3(152, 252, 0), Vector3.zero, new Vector3(1424, 768, 0));
		}
		else if (UserInterface.Instance.idxTuto == 3 && GlobalDefines.Instance.NowLevel == 2) {
			UserInterface.Instance.ShowTutorial(4, new Vector3(54, 76, 0), new Vector3(3, -189, 0), Vector3.zero, new Vector3(1424, 768, 0));
		}
	}
	
	private IEnumerator WaitAWhileToShowTutorial () {
		yield return new WaitForSeconds(1);
		
		UserInterface.Instance.ShowTutorial(2, new Vector3(164, 110, 0), new Vector3(13, -195, 0), Vector3.zero, new Vector3(1424, 768, 0));
	}
	
	public void PlayPressed () {
		// Entry point with no arguments; it starts play in editor mode.
		PlayPressed(true);
	}
	
	public void PlayPressed (bool editorMode) {
		// Workers are blocked from going idle during setup; nothing sets this true.
		workerCanBeginIdle = false;
		
		// Enables pause and handles the slow-motion achievement before any scene changes. The
		// achievement counter is stopped only while its saved value is still 0.
		UserInterface.Instance.menuPauseBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		if (SaveStructure.achievement["33_SlowMo"] == 0) {
			TimerBehave.Instance.StopCountSlowMoAchievement();	
		}
		
		// if level > 30 to level < 41	snow is on
		GameObject snowParticles = GameObject.FindGameObjectWithTag("SnowParticles");
		
		if (GlobalDefines.Instance.NowLevel > 30 && GlobalDefines.Instance.NowLevel < 41) {
			snowParticles.GetComponent<ParticleEmitter>().emit = true;	
		}
		else {
			snowParticles.GetComponent<ParticleEmitter>().emit = false;
		}
		
		foreach (UIButton tempButton in pathBlockedParent.GetComponentsInChildren<UIButton>(false)) {
			Destroy(tempButton.gameObject);	
		}
		
		listOfPathPoint.Clear();
		
		// Integer Random.Range excludes its upper bound, so the music is BGM1, BGM2 or BGM3.
		chosenBGM = "BGM" + UnityEngine.Random.Range(1, 4);
		AudioMaxi.PlayBGM(chosenBGM);
		
		// Ambience by level: below 21 forest, 21 to 30 desert, 31 to 40 snow, 41 to 45 forest
		// again. Level 46 and above leaves the ambience unchanged.
		if (GlobalDefines.Instance.NowLevel < 21) 
			AudioMaxi.PlayAmbience("ambience_forest");
		else if (GlobalDefines.Instance.NowLevel < 31)
			AudioMaxi.PlayAmbience("ambience_desert");
		else if (GlobalDefines.Instance.NowLevel < 41)
			AudioMaxi.PlayAmbience("ambience_snow");	
		else if (GlobalDefines.Instance.NowLevel < 46)
			AudioMaxi.PlayAmbience("ambience_forest");	
			
		bg[1].GetComponent<exSprite>().color = new Color(1, 1, 1, 1);
		
		queueItem.Clear();
		UserInterface.Instance.dayAndNight.controlIsEnabled = false;
		
		// ada power up atau enggak
		PowerUpBehave.Instance.GeneratePowerUp();
		
		// The day/night text is a "+"-separated list. On levels above 2, the item at TimerBehave's
		// pointer index is checked only if the list has at least that many items. An item
		// containing "n" in either case calls SetDayTime; any other item turns off both night
		// backgrounds.
		timeForDayAndNight = UserInterface.Instance.dayAndNight.Text;
		if (GlobalDefines.Instance.NowLevel > 2 && Module.GetItemCount(timeForDayAndNight, "+") >= TimerBehave.Instance.idxPointerTime) {
			if (Module.GetItemPos(timeForDayAndNight, TimerBehave.Instance.idxPointerTime, "+").ToLower().Contains("n")) {
				SetDayTime();
			}
			else {
				bgNight[0].gameObject.SetActive(false);
				bgNight[1].gameObject.SetActive(false);
			}
		}
		
		// Runs after the day/night check so night-only and morning-only objects follow the current
		// isNightMode.
		SetItemAvailableAtNightOnly(isNightMode);
	
		// The five resource value fields are locked, so starting amounts cannot be typed in during
		// play.
		GameObject.Find("FoodValue").GetComponent<UITextField>().controlIsEnabled = false;
		GameObject.Find("WoodValue").GetComponent<UITextField>().controlIsEnabled = false;
		GameObject.Find("GoldValue").GetComponent<UITextField>().controlIsEnabled = false;
		GameObject.Find("StoneValue").GetComponent<UITextField>().controlIsEnabled = false;
		GameObject.Find("ManaValue").GetComponent<UITextField>().controlIsEnabled = false;

		playMode.Hide(true);
		
		GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<AddPointMover>().isActive = false;
		// The level is saved only in Editor status, and before SetToPlayMode changes the scene.
		if (GlobalDefines.Instance.GameStatus == GameStatus.Editor) SaveEditor();
		
		SetToPlayMode();
        
		// The counters are rebuilt from scratch. Trapped workers and wizards are turned to face
		// 225° but are not counted.
		GlobalDefines.Instance.HaveWorker = 0;
		GlobalDefines.Instance.HaveWizard = 0;
		
		foreach (CharacterBehavior tempWorker in worker) {
			tempWorker.transform.eulerAngles = new Vector3(0, 225, 0);
			if (tempWorker.charStatus != CharStatus.Trapped) GlobalDefines.Instance.HaveWorker++;
		}
		
foreach (CharacterBehavior tempWizard in wizard) {
			tempWizard.transform.eulerAngles = new Vector3(0, 225, 0);
			if (tempWizard.charStatus != CharStatus.Trapped) GlobalDefines.Instance.HaveWizard++;
		}
		
		// The first worker and the first wizard set the reference positions. Empty lists leave the
		// previous values in place.
		if(worker.Count > 0) 
			workerHouseCheckPoint = worker[0].transform.position;
		if(wizard.Count > 0) 
			wizardStandingPos = wizard[0].transform.position;
	
		// BUILDING ... only
		foreach (BuildingDummy tempBuilding in buildingParent.GetComponentsInChildren<BuildingDummy>()) {	
			// A worker house gets a start level of 3 clamped to 2. For example, 3 becomes 2,
			// giving upgradedLevel 1 and the name suffix "2"; start levels 1 and 2 pass through
			// unchanged.
			if (tempBuilding.name.Contains("Worker")) {
				workerHousePos = tempBuilding.transform.position;	
			
BlockBehaviour workerHouseBlock = tempBuilding.GetComponent<BlockBehaviour>();
					workerHouseBlock.startLevel = (workerHouseBlock.startLevel == 3) ? 2 : workerHouseBlock.startLevel;}
					
			// Any positive poison value tags the building "Poison" and shows its poison overlay.
			if (tempBuilding.GetComponent<BlockBehaviour>().poison > 0) {
				tempBuilding.tag = "Poison";
				
				SetPoison(tempBuilding.GetComponent<UIButton>());
			}
			
			// A start level of n stores upgradedLevel n-1 and runs UpgradeBuilding with its second
			// argument true. Other buildings get the suffix n-1, so 3 appends "2". A worker house
			// gets the suffix "2" only when its start level is 2, and none when it is 1.
			if (tempBuilding.GetComponent<BlockBehaviour>().startLevel > 0) {
				tempBuilding.upgradedLevel = (tempBuilding.GetComponent<BlockBehaviour>().startLevel - 1);
				
				if (tempBuilding.name.Contains("Worker")) {
					if (tempBuilding.GetComponent<BlockBehaviour>().startLevel == 2)
					tempBuilding.name += tempBuilding.GetComponent<BlockBehaviour>().startLevel;
				}
				else {
				tempBuilding.name += (tempBuilding.GetComponent<BlockBehaviour>().startLevel - 1);}
					
				
				UpgradeBuilding(tempBuilding.GetComponent<UIButton>(), true);
			}
			else {
				// Buildings with no start level get a star, except mana wells and villain camps.
				if(!tempBuilding.name.Contains("ManaWell") && !tempBuilding.name.Contains("CampVillian"))
				 GenerateStar(tempBuilding.GetComponent<UIButton>());
			}
			
			// Hidden buildings turn off every child button renderer and the box collider. They are
			// then lifted 1000 units, together with their star if they have one.
			if (tempBuilding.GetComponent<BlockBehaviour>().hidden) {
				foreach (UIButton childButton in tempBuilding.GetComponentsInChildren<UIButton>()) {
					childButton.GetComponent<MeshRenderer>().enabled = false;
				}
				tempBuilding.GetComponent<BoxCollider>().enabled = false;

				tempBuilding.transform.position = new Vector3(tempBuilding.transform.position.x, tempBuilding.transform.position.y + 1000, tempBuilding.transform.position.z);
				if (tempBuilding.refStar != null)  tempBuilding.refStar.transform.position = new Vector3(tempBuilding.refStar.transform.position.x, tempBuilding.refStar.transform.position.y + 1000, tempBuilding.refStar.transform.position.z);
			}
			
			// check building for upgrade
			SetBuildingUpgrade(tempBuilding.GetComponent<BlockBehaviour>(), tempBuilding.upgradedLevel);
		}
		
		// Every resource character faces 225° and plays "idle" before the resource pass.
		foreach (AIPathMod resourceCharacter in resourcesParent.GetComponentsInChildren<AIPathMod>()) {
			resourceCharacter.transform.localEulerAngles = new Vector3(0, 225, 0);
			resourceCharacter.GetComponentInChildren<Animation>().Play("idle");	
		}
		
		// RESOURCE .. only
		foreach (BlockBehaviour tempResource in resourcesParent.GetComponentsInChildren<BlockBehaviour>()) {
			// Hidden resources lose their renderers and collider, but they are only lifted out of
			// view on level 7.
			if (tempResource.hidden) {
				foreach (UIButton childResource in tempResource.GetComponentsInChildren<UIButton>()) {
					childResource.GetComponent<MeshRenderer>().enabled = false;
				}
				tempResource.GetComponent<BoxCollider>().enabled = false;	
			if (GlobalDefines.Instance.NowLevel == 7) {tempResource.transform.position = new Vector3(tempResource.transform.position.x, tempResource.transform.position.y + 1000, tempResource.transform.position.z);}
			}

			// check resource for upgrade
			SetResourceUpgrade(tempResource.GetComponentInChildren<BlockBehaviour>());

		}
		
		// Trapped workers keep their status; all others are reset to Idle. Every worker, trapped
		// or not, plays "diam1".
		foreach (CharacterBehavior tempWorker in worker) {
			if (tempWorker.charStatus != CharStatus.Trapped) tempWorker.charStatus = CharStatus.Idle;
			tempWorker.GetComponentInChildren<Animation>().Play("diam1");
		}
		
		// Goblins record their start position and become inert and invisible. Child buttons whose
		// names contain "Button" lose their collider and control, the sequence is set to 100, the
		// skin is turned off and the shadow hidden.
		foreach (CharacterBehavior tempGoblin in goblin) {
			tempGoblin.startPosition = tempGoblin.transform.position;
			
			foreach (UIButton childButton in tempGoblin.GetComponentsInChildren<UIButton>()) {
				if (childButton.name.Contains("Button"))
			{childButton.GetComponent<BoxCollider>().enabled = false;
			childButton.controlIsEnabled = false;}
			}
			
			tempGoblin.GetComponent<EnemySpawnBehave>().sequence = 100;
			tempGoblin.charStatus = CharStatus.Idle;
			tempGoblin.characterSkin.enabled = false;
			tempGoblin.charShadow.Hide(true);
			
			// Level 28 alone raises the goblin skin's render queue to 3600.
			if (GlobalDefines.Instance.NowLevel == 28) { tempGoblin.characterSkin.renderer.material.renderQueue = 3600;}

		}
		
		// Witches are prepared like goblins, except that their child buttons keep control enabled
		// and only lose the collider.
		foreach (CharacterBehavior tempWitch in witch) {
			tempWitch.startPosition = tempWitch.transform.position;
			
			foreach (UIButton childButton in tempWitch.GetComponentsInChildren<UIButton>()) {
				if (childButton.name.Contains("Button"))
				childButton.GetComponent<BoxCollider>().enabled = false;
			}
			
			tempWitch.GetComponent<EnemySpawnBehave>().sequence = 100;
			tempWitch.charStatus = CharStatus.Idle;
			tempWitch.characterSkin.enabled = false;
			tempWitch.charShadow.Hide(true);
		}		
		
		// Teleports and broken paths move to the "Item" layer and have their sprite hidden.
		foreach (GameObject tempTeleport in GameObject.FindGameObjectsWithTag("Teleport")) {
			tempTeleport.layer = LayerMask.NameToLayer("Item");
			tempTeleport.GetComponentInChildren<PackedSprite>().Hide(true);	
		}
		
		foreach (GameObject tempBrokenPath in GameObject.FindGameObjectsWithTag("BrokenPath")) {
			tempBrokenPath.layer = LayerMask.NameToLayer("Item");
			tempBrokenPath.GetComponentInChildren<PackedSprite>().Hide(true);	
		}
		
	
		
		// Level 7 starts its troll in the "Feed" state.
		if (GlobalDefines.Instance.NowLevel == 7) {
			trollStatus = "Feed";
		}
		
		// Both coroutines start this frame: the objective display for the current level, and the
		// map scan, which receives the editor-mode flag.
		StartCoroutine(UserInterface.Instance.ShowObjective(GlobalDefines.Instance.NowLevel));
		StartCoroutine(ScanMap(editorMode));
	}  
}
