/*
 * Runs, once per frame, the dispatch of queued items to idle characters and the on/off handling of
 * each power-up mode, all as small state machines stored in fields. Queued items in queueItem are
 * shared by two scans: items tagged Poison or Frozen go to wizards, all others to workers. Each
 * mode switch applies its effect once when its flag turns on and undoes it once when the flag
 * turns off, tracked by its own sequence field. The last block lets a right click or two-finger
 * touch cancel every queued order outside the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

public partial class LevelEditor : MonoBehaviour
{
	#region LATE UPDATE
    /// <summary>
    /// Each switch is a separate state machine: 0 waits for a trigger, and 100 or 200 marks the
    /// entered state. Entry and exit effects therefore run once per toggle rather than every frame.
    /// </summary>
    public void LateUpdate()
    {
        // Only queued items whose tag contains Poison or Frozen go to wizards. After a hand-off
        // wizardSequence becomes 200, and case 200 does nothing here, so wizard dispatch pauses
        // while it holds that value.
        switch (wizardSequence)
        {
            case 0:
                if (queueItem != null && queueItem.Count > 0)
                {
                    // The idle list is rebuilt on every scan, so a wizard that became busy since
                    // the last frame is not picked.
                    idleWizards.Clear();
                    var queueSelected = -1;
                    for (int i = 0; i < queueItem.Count; i++)
                    {
						if (i < queueItem.Count) {
	                        if (queueItem[i] != null) {
								// The first matching item wins, and the loop breaks right after
								// collecting idle wizards. For example, a queue of Rock,
								// FrozenLake and PoisonTree selects index 1, and Contains means
								// any tag holding either word qualifies.
								if (queueItem[i].tag.Contains ("Poison") || queueItem[i].tag.Contains ("Frozen")) {
									queueSelected = i;
									foreach (CharacterBehavior eachWizard in wizard.Where(eachWizard => eachWizard.charStatus == CharStatus.Idle))
										idleWizards.Add (eachWizard);
		                            break;
		                        }
							} else {
								// Null entries, including destroyed objects that Unity's equality
								// treats as null, are pruned from the queue during the scan.
								queueItem.RemoveAt (i);
							}
						}
					}

                    // Both conditions matter. A matching item with no idle wizard stays queued for
                    // a later frame, and idle wizards with no matching item do nothing.
                    if (idleWizards.Count > 0 && queueSelected > -1)
                    {
						// Only the first idle wizard is sent, and the item leaves the queue so it
						// is not handed out again.
						idleWizards[0].GoToProcessing(queueItem[queueSelected]);
						queueItem.RemoveAt (queueSelected);
                        wizardSequence = 200;
                    }
                }
                break;
            case 200:
                break;
        }
		
		// Worker dispatch mirrors the wizard scan but picks the first item whose tag contains
		// neither Poison nor Frozen. It moves to state 200 only when several workers are idle.
		switch (sequence)
        {
            case 0:
                if (queueItem != null && queueItem.Count > 0)
                {
                    idleWorkers.Clear();
                    var queueSelected = -1;
                    for (int i = 0; i < queueItem.Count; i++)
                    {
						if (i < queueItem.Count) {
	                        if (queueItem[i] != null) {
								if (!queueItem[i].tag.Contains ("Poison") && !queueItem[i].tag.Contains ("Frozen")) {
	                                queueSelected = i;
		                            foreach (CharacterBehavior eachWorker in worker.Where(eachWorker => eachWorker.charStatus == CharStatus.Idle))
		                                idleWorkers.Add(eachWorker);
		                            break;
		                        }
							} else {
								queueItem.RemoveAt(i);
							}
						}
                    }

                    // Exactly one idle worker is assigned directly in this frame. With two or
                    // more, the choice goes to CheckCloserDistance, which receives the idle list,
                    // the queue and the selected index.
                    if (idleWorkers.Count > 0 && queueSelected > -1)
                    {
						if (idleWorkers.Count == 1) {
							// The lone worker is skipped when its own sequence is 100 or it is
							// flagged as helping, and the item then stays queued.
							if (idleWorkers[0].sequence != 100 && !idleWorkers[0].isHelping) {
								// A workerNeeded of 1 is a one-worker job: the worker is sent and
								// the item is dropped from the queue at once.
								if (queueItem[queueSelected].GetComponent<BlockBehaviour>().workerNeeded == 1) {
									if (idleWorkers[0].charStatus == CharStatus.Idle) {
										idleWorkers[0].GoToProcessing(queueItem[queueSelected]);
										queueItem.RemoveAt (queueSelected);
									}
								} else {
									if (idleWorkers[0].charStatus == CharStatus.Idle) {
										var checkPos = queueItem[queueSelected].transform.position;
										// For a job needing several workers, each one sent raises
										// workerWaitingCount by one. The new count picks the spot
										// that worker walks to.
										queueItem[queueSelected].GetComponent<BlockBehaviour>().workerWaitingCount++;


										// On level 20 workers line up along z in 20-unit steps,
										// starting 40 units past the block. For a block at z=100,
										// counts 1 to 4 send workers to z=140, 120, 100 and 80.
										if (GlobalDefines.Instance.NowLevel == 20) {
											switch (queueItem[queueSelected].GetComponent<BlockBehaviour>().workerWaitingCount) {
												case 1:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(checkPos.x, checkPos.y, checkPos.z + 40f));
												break;
												case 2:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(checkPos.x, checkPos.y, checkPos.z + 20f));
												break;
												case 3:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(checkPos.x, checkPos.y, checkPos.z));
												break;
												case 4:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(checkPos.x, checkPos.y, checkPos.z - 20f));
												break;
											}
										} else if (GlobalDefines.Instance.NowLevel == 45) {
											switch (queueItem[queueSelected].GetComponent<BlockBehaviour>().workerWaitingCount) {
												case 1:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(-45f, checkPos.y, -5f));
												break;
												case 2:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(-40f, checkPos.y, -20f));
												break;
												case 3:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(-20f, checkPos.y, -40f));
												break;
												case 4:
												idleWorkers[0].GoToProcessing(queueItem[queueSelected], new Vector3(0f, checkPos.y, -55f));
												break;
											}
										}
										
										// The item stays queued until as many workers as it needs
										// have been sent, so later frames add one worker each. For
										// example, with workerNeeded 3 the item survives counts 1
										// and 2 and is removed at count 3.
										if (queueItem [queueSelected].GetComponent<BlockBehaviour> ().workerWaitingCount >= queueItem [queueSelected].GetComponent<BlockBehaviour> ().workerNeeded) {
											queueItem.RemoveAt (queueSelected);
										}
									}
								}
							}
						} else {
							// With sequence at 200 this scan stops, so a new coroutine is not
							// started for the same item on every frame while the closest worker is
							// chosen.
							StartCoroutine(CheckCloserDistance(idleWorkers, queueItem, queueSelected));
							sequence = 200;
						}
                    }
                }
                break;
            case 200:
                break;
        }

		// Autopilot exists only in cheat mode. Y starts it when the UI sequence is 0 and the level
		// is not won; Y again, a win or editor status stops it.
		if (GlobalDefines.Instance.CheatMode){
	        switch (autoPilotSequence)
	        {
	            case 0:
					if (Input.GetKeyUp (KeyCode.Y) && UserInterface.Instance.sequence == 0 && !UserInterface.Instance.isWin) {
						BeginCallAutoPilot ();
						autoPilotSequence = 100;
	                }
	                break;
				case 100:
					if (Input.GetKeyUp (KeyCode.Y) || UserInterface.Instance.isWin || GlobalDefines.Instance.GameStatus == GameStatus.Editor) {
						// Stopping by string affects only a coroutine that was started with
						// StartCoroutine using the same name.
						StopCoroutine ("BeginAutoPilot");
						autoPilotSequence = 0;
					}
				break;
			}
		}
			
		// Speed Up
        switch (speedUpSequence)
        {
            case 0:
                if (isSpeedUpMode)
                {
					// Speed-up sets the walk timescale to 1.5, applies it to each worker's "lari"
					// and "jalan" clips, and doubles the dust emitter's size and emission ranges.
					// The exit branch halves those ranges, so entry and exit must stay paired one
					// to one, or emitters drift to 4x or 1/4.
					TimeSpeedKeeper.timescale = 1.5f;
					UserInterface.Instance.AddAndCheckAchievement("23_SpeedRunner", "TROPHY_SPEEDRUNNER_INFO");
					foreach (CharacterBehavior eachWorker in worker) {
						eachWorker.GetComponentInChildren<Animation>().animation["lari"].speed = TimeSpeedKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["jalan"].speed = TimeSpeedKeeper.timescale;
						eachWorker.GetComponentInChildren<ParticleEmitter>().minSize *= 2;
						eachWorker.GetComponentInChildren<ParticleEmitter>().maxSize *= 2;
						eachWorker.GetComponentInChildren<ParticleEmitter>().minEmission *= 2;
						eachWorker.GetComponentInChildren<ParticleEmitter>().maxEmission *= 2;
					}
                    speedUpSequence = 100;
                }
                break;
            case 100:
                if (!isSpeedUpMode)
                {
					// On exit the keeper takes Time.timeScale rather than a fixed 1, so the clips
					// follow whatever global time scale is in effect.
					TimeSpeedKeeper.timescale = Time.timeScale;
					foreach (CharacterBehavior eachWorker in worker) {
                        eachWorker.GetComponentInChildren<Animation>().animation["lari"].speed = TimeSpeedKeeper.timescale;
                        eachWorker.GetComponentInChildren<Animation>().animation["jalan"].speed = TimeSpeedKeeper.timescale;
                        eachWorker.GetComponentInChildren<ParticleEmitter>().minSize /= 2;
                        eachWorker.GetComponentInChildren<ParticleEmitter>().maxSize /= 2;
                        eachWorker.GetComponentInChildren<ParticleEmitter>().minEmission /= 2;
                        eachWorker.GetComponentInChildren<ParticleEmitter>().maxEmission /= 2;
					}
                    speedUpSequence = 0;
                }
                break;
        }
		
		// Build Up
        switch (buildUpSequence)
        {
            case 0:
                if (isBuildUpMode)
                {
					// Build-up sets 2x on the four work-related clips and on every state of the
					// worker's animationSfx animation.
					TimeBuildKeeper.timescale = 2.0f;
					UserInterface.Instance.AddAndCheckAchievement("24_Hard_Worker", "TROPHY_HARD_WORKER_INFO");
					foreach (CharacterBehavior eachWorker in worker) {
						eachWorker.GetComponentInChildren<Animation>().animation["work"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_1"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_2"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["transaksi"].speed = TimeBuildKeeper.timescale;
						foreach (AnimationState eachState in eachWorker.animationSfx.animation)
							eachState.speed = TimeBuildKeeper.timescale;
					}
                    buildUpSequence = 100;
                }
                break;
            case 100:
                if (!isBuildUpMode)
                {
					// Exit restores the same clips and sfx states to the global time scale, in the
					// same order as entry.
					TimeBuildKeeper.timescale = Time.timeScale;
					foreach (CharacterBehavior eachWorker in worker) {
						eachWorker.GetComponentInChildren<Animation>().animation["work"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_1"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_2"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["transaksi"].speed = TimeBuildKeeper.timescale;
						foreach (AnimationState eachState in eachWorker.animationSfx.animation)
							eachState.speed = TimeBuildKeeper.timescale;
						
					}
                    buildUpSequence = 0;
                }
                break;
        }


		// isAlreadyNightMode records whether night was on when the power-up began. Entry calls
		// SetDayTime only when it was not, and exit repeats that call only in the same case, so a
		// level that was already night is left alone.
		switch (timeControllerSequence)
        {
            case 0:
				if (isTimeControllerToNightMode)
                {
					UserInterface.Instance.AddAndCheckAchievement("30_Its_Already_Midnight", "TROPHY_ITS_ALREADY_MIDNIGHT_INFO");
					if (!isNightMode) {
						isAlreadyNightMode = false;
						SetDayTime();
					} else {
						isAlreadyNightMode = true;
					}
					timeControllerSequence = 100;
                }
                break;
            case 100:
				// Exit also waits until isNightMode is true, so the state stays at 100 while night
				// is off even after the power-up ends.
				if (!isTimeControllerToNightMode && isNightMode) {
					if (!isAlreadyNightMode) {
						SetDayTime();
					}
					timeControllerSequence = 0;
                }
                break;
        }
		


		// Freeze Mode
		switch (freezeSequence)
        {
            case 0:
                if (isFreezeMode)
                {
					// Freeze sets its keeper to 0 and stops every animation state on goblins and
					// witches, plus goblin particle emission. Exit sets all those states to
					// Time.timeScale and turns emission back on.
					TimeFreezeKeeper.timescale = 0;
					UserInterface.Instance.AddAndCheckAchievement("26_Freeze", "TROPHY_FREEZE_INFO");
					foreach (CharacterBehavior eachGoblin in goblin) {
                        foreach (AnimationState eachAni in eachGoblin.GetComponentInChildren<Animation>().animation) {
                            eachAni.speed = TimeFreezeKeeper.timescale;
                        }
						eachGoblin.GetComponentInChildren<ParticleEmitter>().emit = false;
					}
					foreach (CharacterBehavior eachWitch in witch) {
                        foreach (AnimationState eachAni in eachWitch.GetComponentInChildren<Animation>().animation) {
							eachAni.speed = TimeFreezeKeeper.timescale;
						}
					}
                    freezeSequence = 100;
                }
                break;
            case 100:
                if (!isFreezeMode)
                {
					TimeFreezeKeeper.timescale = Time.timeScale;
					foreach (CharacterBehavior eachGoblin in goblin) {
                        foreach (AnimationState eachAni in eachGoblin.GetComponentInChildren<Animation>().animation) {
							eachAni.speed = TimeFreezeKeeper.timescale;
						}
						eachGoblin.GetComponentInChildren<ParticleEmitter>().emit = true;
					}
					foreach (CharacterBehavior eachWitch in witch) {
                        foreach (AnimationState eachAni in eachWitch.GetComponentInChildren<Animation>().animation) {
							eachAni.speed = TimeFreezeKeeper.timescale;
						}
					}
                    freezeSequence = 0;
                }
                break;
        }
		
		// Duplicate Mode
		switch (duplicateSequence)
        {
            case 0:
                if (isDuplicateMode)
                {
					UserInterface.Instance.AddAndCheckAchievement("31_The_Twins", "TROPHY_THE_TWINS_INFO");
					// One extra worker is spawned at workerHouseCheckPoint and added to both
					// worker and workerSpawn. workerSpawn lets the exit branch remove exactly the
					// clone and leave the original workers.
					var spawnWorker = Instantiate(Resources.Load("Worker"), workerHouseCheckPoint, Quaternion.identity) as GameObject;
					if (spawnWorker != null){
						spawnWorker.name = "Worker";
                        spawnWorker.transform.parent = isometricParent.transform;
                        workerSpawn.Add(spawnWorker.GetComponent<CharacterBehavior>());
						worker.Add(spawnWorker.GetComponent<CharacterBehavior>());
						// During a speed-up the clone's dust is doubled as the others' was, since
						// the speed-up's end halves every worker's.
						if (speedUpSequence == 100) {
							spawnWorker.GetComponentInChildren<ParticleEmitter>().minSize *= 2;
							spawnWorker.GetComponentInChildren<ParticleEmitter>().maxSize *= 2;
							spawnWorker.GetComponentInChildren<ParticleEmitter>().minEmission *= 2;
							spawnWorker.GetComponentInChildren<ParticleEmitter>().maxEmission *= 2;
						}
					}
					// A fresh clone starts with its prefab's clip speeds, so every worker gets the
					// current speed and build scales re-applied. This keeps the clone in step if
					// speed-up or build-up is already active.
					foreach (CharacterBehavior eachWorker in worker) {
						eachWorker.GetComponentInChildren<Animation>().animation["lari"].speed = TimeSpeedKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["jalan"].speed = TimeSpeedKeeper.timescale;
					}

					foreach (CharacterBehavior eachWorker in worker) {
						eachWorker.GetComponentInChildren<Animation>().animation["work"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_1"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["repair_2"].speed = TimeBuildKeeper.timescale;
						eachWorker.GetComponentInChildren<Animation>().animation["transaksi"].speed = TimeBuildKeeper.timescale;
						foreach (AnimationState eachState in eachWorker.animationSfx.animation)
							eachState.speed = TimeBuildKeeper.timescale;
						
					}
                    duplicateSequence = 100;
                }
                break;
            case 100:
                if (!isDuplicateMode)
                {
					// Exit removes only the oldest clone from worker and starts its self-destruct
					// by setting processSeftDestructSequence to 100. The count check keeps an
					// empty list from throwing.
					if (workerSpawn.Count > 0) {
                        worker.Remove(workerSpawn[0]);
                        workerSpawn[0].processSeftDestructSequence = 100;
                        workerSpawn.RemoveAt(0);
                    }
                    
					duplicateSequence = 0;
                }
                break;
        }
		
		// Double Production
		switch (doubleProductionSequence)
        {
            case 0:
                if (isDoubleProductionMode)
                {
					UserInterface.Instance.AddAndCheckAchievement("27_OverProduction", "TROPHY_OVERPRODUCTION_INFO");
					// Double production marks every building under buildingParent with a pooled
					// multiplier effect, except buildings whose names contain Worker or Tower.
					// Each effect is raised to local y 2 and tilted to 30 and 45 degrees.
					foreach (BuildingDummy eachBuilding in buildingParent.GetComponentsInChildren<BuildingDummy>()) {
						if (eachBuilding.name.Contains("Worker") || eachBuilding.name.Contains("Tower"))
							continue;
						var spawnEffectMultiplier = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(UserInterface.Instance.spawnEffectMultiplier, eachBuilding.gameObject.transform.position, Quaternion.identity);
						if (spawnEffectMultiplier != null) {
							spawnEffectMultiplier.GetComponent<PackedSprite>().PlayAnim(0);
							spawnEffectMultiplier.GetComponent<PackedSprite>().SetColor(new Color(1f, 1f, 1f, 1f));
							spawnEffectMultiplier.transform.localPosition = new Vector3(spawnEffectMultiplier.transform.localPosition.x, 2f, spawnEffectMultiplier.transform.localPosition.z);
							spawnEffectMultiplier.transform.localEulerAngles = new Vector3(30f, 45f, 0f);
						}
					}
                    doubleProductionSequence = 100;
                }
                break;
            case 100:
                if (!isDoubleProductionMode)
                {
					// Exit finds the effects by the Multiplier tag, so the spawned effect must
					// carry that tag to be cleaned up. Each one fades to transparent over one
					// second and is despawned after the same one-second delay, letting the fade
					// finish.
					GameObject[] multiplierObject = GameObject.FindGameObjectsWithTag("Multiplier");
					foreach (GameObject eachMultiplier in multiplierObject){
						FadeSprite.Do (eachMultiplier.GetComponent<PackedSprite>(), EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f),
                            EZAnimation.linear, 1f, 0f, null, null);
						PathologicalGames.PoolManager.Pools["PoolObject"].Despawn(eachMultiplier.transform, 1f);
					}
                    doubleProductionSequence = 0;
                }
                break;
        }
		
		// Gold Full
		switch (goldFullSequence)
        {
            case 0:
                if (isGoldFullMode)
                {
					UserInterface.Instance.AddAndCheckAchievement("32_Golden_Touch", "TROPHY_GOLDEN_TOUCH_INFO");
					// An idle BigGold block is replaced at once through UpgradeResourceForm with 4
					// and then destroyed. A BigGold block being processed is only flagged
					// isMarkToFullMode, so it is not destroyed mid-process.
					foreach (BlockBehaviour eachBlock in resourcesParent.GetComponentsInChildren<BlockBehaviour>()) {
                        if (!eachBlock.isProcessing && eachBlock.name.Contains("BigGold")){
                            UpgradeResourceForm(eachBlock.GetComponent<UIButton>(), 4);
                            Destroy (eachBlock.gameObject);
                        } else if (eachBlock.isProcessing && eachBlock.name.Contains("BigGold")){
                            eachBlock.isMarkToFullMode = true;
                        }
					}
                    goldFullSequence = 100;
                }
                break;
            case 100:
                if (!isGoldFullMode)
                {
                    // Exit only resets the state; blocks upgraded on entry stay upgraded.
                    goldFullSequence = 0;
                }
                break;
        }
		
		// Hour Glass Mode
		switch (hourGlassSequence)
        {
            case 0:
                if (isHourGlassMode)
                {
					UserInterface.Instance.AddAndCheckAchievement("25_Time_Freezer", "TROPHY_TIME_FREEZER_INFO");
					// Hour glass sets its keeper to 0 and freezes the level timer; exit restores
					// Time.timeScale and unfreezes the timer.
					TimeHourGlassKeeper.timescale = 0;
					TimerBehave.Instance.FreezeTimer(true);
					hourGlassSequence = 100;
                }
                break;
            case 100:
                if (!isHourGlassMode)
                {
					TimeHourGlassKeeper.timescale = Time.timeScale;
					TimerBehave.Instance.FreezeTimer(false);
					hourGlassSequence = 0;
                }
                break;
        }
		
		// Magnet Mode
		switch (magnetSequence)
        {
            case 0:
                if (isMagnetMode)
                {
					// Magnet only records the achievement and tracks on and off here; no other
					// effect is applied in this method.
					UserInterface.Instance.AddAndCheckAchievement("29_Magneto", "TROPHY_MAGNETO_INFO");
                    magnetSequence = 100;
                }
                break;
            case 100:
                if (!isMagnetMode)
                {
                    magnetSequence = 0;
                }
                break;
        }
		
		// Teleport Mode
		switch (teleportSequence)
        {
            case 0:
				// Entry moves each portal and its obstacle child to the Water layer, then shows
				// and plays the sprite. It also drops the DynamicGridObstacle 1000 units down so
				// it no longer blocks the grid. Broken paths lose their obstacle the same way, but
				// their sprite is shown only in editor status.
				if (isTeleportMode) {
					UserInterface.Instance.AddAndCheckAchievement("28_Open_The_Portal", "TROPHY_OPEN_THE_PORTAL_INFO");
					GameObject[] objectTeleport = GameObject.FindGameObjectsWithTag("Teleport");
					foreach (GameObject eachObj in objectTeleport){
	                    eachObj.GetComponentInChildren<DynamicGridObstacle>().gameObject.layer = LayerMask.NameToLayer("Water");
	                    eachObj.layer = LayerMask.NameToLayer("Water");
	                    eachObj.GetComponentInChildren<PackedSprite>().Hide(false);
	                    eachObj.GetComponentInChildren<PackedSprite>().PlayAnim(0);
	                    eachObj.GetComponentInChildren<DynamicGridObstacle>().transform.localPosition = new Vector3(0f, -1000f, 0f);
					}
					
					GameObject[] objectBrokenPath = GameObject.FindGameObjectsWithTag("BrokenPath");
					foreach (GameObject eachObj in objectBrokenPath){
						if (GlobalDefines.Instance.GameStatus == GameStatus.Editor) {
							eachObj.GetComponentInChildren<PackedSprite>().Hide(false);
						}
						eachObj.GetComponentInChildren<DynamicGridObstacle>().transform.localPosition = new Vector3(0f, -1000f, 0f);
					}
					
					// With an empty queue, leftover Queue markers are cleared. Each parent's
					// button and collider are re-enabled, items not named Direct go back through
					// RestoreItem at twice the camera-local direction of their position, and the
					// marker is destroyed.
					if (queueItem.Count == 0) {
						GameObject[] queueObject = GameObject.FindGameObjectsWithTag("Queue");
						foreach (GameObject eachQueue in queueObject){
							eachQueue.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;
							eachQueue.transform.parent.GetComponent<BoxCollider>().enabled = true;

							if (!eachQueue.transform.parent.name.Contains("Direct")) {
								UserInterface.Instance.RestoreItem(eachQueue.transform.parent.GetComponent<BlockBehaviour>(), GameObject.FindGameObjectWithTag ("Leveling Camera").transform.InverseTransformDirection(eachQueue.transform.parent.position) * 2);
							}
							Destroy (eachQueue.gameObject);
						}
					}
                	// Entry moves to 200 rather than 100. State 200 waits for the flag to drop and
                	// for no worker to be mid-teleport, and only then hands over to the cleanup in
                	// state 100.
                	teleportSequence = 200;
				}
                break;
            case 100:
                if (!isTeleportMode)
                {
					// Cleanup returns each obstacle to the Block layer and its local origin and
					// hides the portal sprite. The portal object itself stays on Water until the
					// delayed coroutine runs.
					GameObject[] objectTeleport = GameObject.FindGameObjectsWithTag("Teleport");
					foreach (GameObject eachObj in objectTeleport){
	                    eachObj.GetComponentInChildren<DynamicGridObstacle>().gameObject.layer = LayerMask.NameToLayer("Block");
	                    eachObj.GetComponentInChildren<PackedSprite>().Hide(true);
	                    eachObj.GetComponentInChildren<DynamicGridObstacle>().transform.localPosition = Vector3.zero;
					}
					// The portals go back to the Item layer once the workers have stepped clear.
					StartCoroutine(WaitWorkerFleeFromTeleport());
					
					GameObject[] objectBrokenPath = GameObject.FindGameObjectsWithTag("BrokenPath");
					foreach (GameObject eachObj in objectBrokenPath){
						eachObj.GetComponentInChildren<PackedSprite>().Hide(true);
						eachObj.GetComponentInChildren<DynamicGridObstacle>().transform.localPosition = Vector3.zero;
					}
					
					// Unlike entry, exit clears every Queue marker whatever the queue count.
					GameObject[] queueObject = GameObject.FindGameObjectsWithTag("Queue");
					foreach (GameObject eachQueue in queueObject){
						eachQueue.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;
						eachQueue.transform.parent.GetComponent<BoxCollider>().enabled = true;
						if (!eachQueue.transform.parent.name.Contains("Direct")) {
							UserInterface.Instance.RestoreItem(eachQueue.transform.parent.GetComponent<BlockBehaviour>(), GameObject.FindGameObjectWithTag ("Leveling Camera").transform.InverseTransformDirection(eachQueue.transform.parent.position) * 2);
						}
						Destroy (eachQueue.gameObject);
					}
                	teleportSequence = 0;
                    
                }
                break;
            case 200:
                if (!isTeleportMode)
                {
					// A single worker still flagged isStillTeleporting holds the state at 200 for
					// another frame.
					bool noWorkerTeleporting = true;
					foreach (CharacterBehavior eachWorker in worker) {
						if (eachWorker.isStillTeleporting) {
							noWorkerTeleporting = false;
							break;
						}
					}
					if (noWorkerTeleporting) {
						teleportSequence = 100;
						isTeleportMode = false;
					}
                }
                break;
        }
		
		
	    // Outside the editor, a right click or exactly two touches cancels all queued orders.
	    if (GlobalDefines.Instance.GameStatus != GameStatus.Editor) {
	        if (Input.GetMouseButtonDown(1) || Input.touchCount == 2)
	        {
				if (queueItem != null) {
					// Each queued item goes back to normal state, and items not named Direct are
					// restored. Building items get their upgrade icon reset to sequence 0.
					foreach (UIButton eachQueue in queueItem) {
						eachQueue.SetControlState(UIButton.CONTROL_STATE.NORMAL);
						if (!eachQueue.name.Contains("Direct")) {
							UserInterface.Instance.RestoreItem(eachQueue.GetComponent<BlockBehaviour>(), GameObject.FindGameObjectWithTag ("Leveling Camera").transform.InverseTransformDirection(eachQueue.transform.position) * 2);
						}
						// A tag containing Building is expected to come with a BuildingDummy
						// component, since it is read without a null check.
						if (eachQueue.tag.Contains("Building") && eachQueue.GetComponent<BuildingDummy>().icon != null) {
							eachQueue.GetComponent<BuildingDummy>().icon.gameObject.GetComponentInChildren<IconUpgrade>().sequence = 0;
						}
						destroyQueueObject = eachQueue.gameObject.GetComponentsInChildren<UIButton>();
						// The break limits this to the first child button named Queue on each
						// item, and the list is cleared once every item is handled.
						foreach (UIButton eachButton in destroyQueueObject.Where(button => button.name == "Queue")){
							Destroy(eachButton.gameObject);
							break;
						}
					}
					queueItem.Clear();
				} else {
					// Without a queue list, the Queue markers are found by tag and their parents
					// are restored in the same way as on teleport exit.
					GameObject[] queueObject = GameObject.FindGameObjectsWithTag("Queue");
					foreach (GameObject eachQueue in queueObject){
						eachQueue.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;
						eachQueue.transform.parent.GetComponent<BoxCollider>().enabled = true;
						
						if (!eachQueue.transform.parent.name.Contains("Direct")) {
							UserInterface.Instance.RestoreItem(eachQueue.transform.parent.GetComponent<BlockBehaviour>(), GameObject.FindGameObjectWithTag ("Leveling Camera").transform.InverseTransformDirection(eachQueue.transform.parent.position) * 2);
						}

						if (eachQueue.tag.Contains("Building") && eachQueue.GetComponent<BuildingDummy>().icon != null) {
							eachQueue.GetComponent<BuildingDummy>().icon.gameObject.GetComponentInChildren<IconUpgrade>().sequence = 0;
						}
						
						Destroy (eachQueue.gameObject);
					}
				}
            }
		}
    }
    #endregion

    #region OTHER METHODS
    /// <summary>
    /// WaitForSeconds uses scaled time, so the half-second delay stretches or shrinks with
    /// Time.timeScale. Afterwards every Teleport object moves to the Item layer and its sprite is
    /// hidden.
    /// </summary>
    private IEnumerator WaitWorkerFleeFromTeleport()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject[] objectTeleport = GameObject.FindGameObjectsWithTag("Teleport");
        foreach (GameObject eachObj in objectTeleport)
        {
            eachObj.layer = LayerMask.NameToLayer("Item");
            eachObj.GetComponentInChildren<PackedSprite>().Hide(true);
        }
    }
    #endregion

    /// <summary>
    /// Pairs a CharacterBehavior with an integer distance. As a struct, each copy holds its own
    /// distance value.
    /// </summary>
    public struct DistanceChar
    {
        public int distance;
        public CharacterBehavior charBehave;
    }
}
