/*
 * Handles editor and in-game events for LevelEditor: mode buttons, character spawning, saving a
 * level, and sending characters to queued items. The mode methods set
 * GlobalDefines.Instance.EditorMode, turn on the AddPointMover of the camera tagged "Leveling
 * Camera" and close panels. The spawn methods load a prefab, put it in drag state, parent it under
 * isometricParent and record it in the worker, wizard, goblin or witch list. SaveEditor rebuilds
 * EditorStructure.editor from the scene and those lists, then calls EditorStructure.Save. At run
 * time CheckCloserDistance picks the nearest idle character for queueItem[idxCheck],
 * CheckTotalWorkerWaiting releases a group once enough workers wait, and BeginAutoPilot keeps
 * feeding eligible buttons to SetDragitem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class LevelEditor : MonoBehaviour {
	//===========================================================================
	//===========================================================================
	/// <summary>
	/// Event Edit Block
	/// </summary>
	public void EditBlock () {
		// -> Activate block drag mover
		GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<AddPointMover>().isActive = true;
		// -> Set editor mode
		GlobalDefines.Instance.EditorMode = EditorMode.Block;
		// -> Close left and resource and building panel
		buildingPanel.Dismiss();
		// The three panels are closed in every mode switch so the map is free for the camera mover
		// just enabled.
		resourcePanel.Dismiss();
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Same steps as EditBlock, with EditorMode.Objective. FindGameObjectWithTag returns null when
	/// no object has the tag, so GetComponent would throw before the mode changes.
	/// </summary>
	public void EditObjective () {
		// -> Activate block drag mover
		GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<AddPointMover>().isActive = true;
		// -> Set editor mode
		GlobalDefines.Instance.EditorMode = EditorMode.Objective;
		// -> Close left and resource and building panel
		buildingPanel.Dismiss();
		resourcePanel.Dismiss();
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Same steps as EditBlock, with EditorMode.Worker.
	/// </summary>
	public void SetWorkerStatus () {
		// -> Activate block drag mover
		GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<AddPointMover>().isActive = true;
		// -> Set editor mode
		GlobalDefines.Instance.EditorMode = EditorMode.Worker;
		// -> Close left and resource and building panel
		buildingPanel.Dismiss();
		resourcePanel.Dismiss();
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Same steps as EditBlock, with EditorMode.Upgrade.
	/// </summary>
	public void SetMaxUpgrade () {
		// -> Activate block drag mover
		GameObject.FindGameObjectWithTag("Leveling Camera").GetComponent<AddPointMover>().isActive = true;
		// -> Set editor mode
		GlobalDefines.Instance.EditorMode = EditorMode.Upgrade;
		// -> Close left and resource and building panel
		buildingPanel.Dismiss();
		resourcePanel.Dismiss();
		leftPanel.Dismiss();
	}

	/// <summary>
	/// The as cast gives null when the loaded asset is not a GameObject. In that case nothing is
	/// parented or recorded, but the left panel still closes.
	/// </summary>
	public void SpawnWorker () {
		// -> Instantiate Object
		GameObject goWorker = Instantiate(Resources.Load("Worker")) as GameObject;
		if (goWorker != null) {
			goWorker.name = "Worker";
			// The new character starts in drag state, so its first position comes from the user's
			// drag.
			goWorker.GetComponentInChildren<DraggingMover>().isDragging = true;
			// -> Set drag button delegate
			goWorker.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
			// -> Spawn worker
			goWorker.transform.parent = isometricParent.transform;
			// SaveEditor, CheckTrapped, CheckTotalWorkerWaiting and WinGotoObject read this list,
			// so a worker left out of it is never saved or dispatched.
			worker.Add(goWorker.GetComponent<CharacterBehavior>());
		}
		// -> Close left and resource and building panel
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Mirrors SpawnWorker with the "Wizard" prefab and the wizard list.
	/// </summary>
	public void SpawnWizard () {
		// -> Instantiate Object
		GameObject goWizard = Instantiate(Resources.Load("Wizard")) as GameObject;
		if (goWizard != null) {
			goWizard.name = "Wizard";
			goWizard.GetComponentInChildren<DraggingMover>().isDragging = true;
			// -> Set drag button delegate
			goWizard.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
			// -> Spawn wizard
			goWizard.transform.parent = isometricParent.transform;
			wizard.Add(goWizard.GetComponent<CharacterBehavior>());
		}
		// -> Close left and resource and building panel
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Mirrors SpawnWorker with the "Goblin" prefab and the goblin list.
	/// </summary>
	public void SpawnGoblin () {
		// -> Instantiate Object
		GameObject goGoblin = Instantiate(Resources.Load("Goblin")) as GameObject;
		if (goGoblin != null) {
			goGoblin.name = "Goblin";
			goGoblin.GetComponentInChildren<DraggingMover>().isDragging = true;
			// -> Set drag button delegate
			goGoblin.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
			// -> Spawn goblin
			goGoblin.transform.parent = isometricParent.transform;
			goblin.Add(goGoblin.GetComponent<CharacterBehavior>());
		}
		// -> Close left and resource and building panel
		leftPanel.Dismiss();
	}
	/// <summary>
	/// Mirrors SpawnWorker with the "Witch" prefab and the witch list.
	/// </summary>
	public void SpawnWitch () {
		// -> Instantiate Object
		GameObject goWitch = Instantiate(Resources.Load("Witch")) as GameObject;
		if (goWitch != null) {
			goWitch.name = "Witch";
			goWitch.GetComponentInChildren<DraggingMover>().isDragging = true;
			// -> Set drag button delegate
			goWitch.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
			// -> Spawn witch
			goWitch.transform.parent = isometricParent.transform;
			witch.Add(goWitch.GetComponent<CharacterBehavior>());
		}
		// -> Close left and resource and building panel
		leftPanel.Dismiss();
	}

	/// <summary>
	/// Event Save test level to external file
	/// </summary>
	public void SaveEditor () {
		// The list is cleared first, so each save holds the scene as it is now and not items added
		// on top of an earlier save.
		EditorStructure.editor.Clear();
		// -> Save Default Resource Value First
		EditorStructure.resourceDefaultValue.food = int.Parse(GameObject.Find("FoodValue").GetComponent<UITextField>().Text);
		EditorStructure.resourceDefaultValue.wood = int.Parse(GameObject.Find("WoodValue").GetComponent<UITextField>().Text);
		EditorStructure.resourceDefaultValue.gold = int.Parse(GameObject.Find("GoldValue").GetComponent<UITextField>().Text);
		EditorStructure.resourceDefaultValue.stone = int.Parse(GameObject.Find("StoneValue").GetComponent<UITextField>().Text);
		EditorStructure.resourceDefaultValue.mana = int.Parse(GameObject.Find("ManaValue").GetComponent<UITextField>().Text);
		// -> Save time for day and night
		EditorStructure.timeForDayAndNight = UserInterface.Instance.dayAndNight.Text;

		// -> Save resource from resourcesParent
		UIButton[] allResource = resourcesParent.GetComponentsInChildren<UIButton>();
		foreach (UIButton eachResource in allResource) {
			// Helper buttons whose names contain Base, Button or Shadow are skipped. Children
			// named like "FairyButton" contain "Button", so they are not saved here; the next loop
			// reads their values instead.
			if (eachResource.name.Contains("Base") || eachResource.name.Contains("Button") || eachResource.name.Contains("Shadow")) continue;
			// Teleport entries store only position and scale. No BlockBehaviour is read for them,
			// so a teleport button does not need one.
			if (!eachResource.name.Contains("Teleport")) {
				Item item = new Item {
					part = Part.Resource,
					name = eachResource.name,
					x = eachResource.transform.position.x,
					y = eachResource.transform.position.y,
					z = eachResource.transform.position.z,
					scaleX = eachResource.transform.localScale.x,
					needWorker = eachResource.GetComponent<BlockBehaviour>().workerNeeded,
					needFood = eachResource.GetComponent<BlockBehaviour>().foodNeeded,
					needGold = eachResource.GetComponent<BlockBehaviour>().goldNeeded,
					needWood = eachResource.GetComponent<BlockBehaviour>().woodNeeded,
					needStone = eachResource.GetComponent<BlockBehaviour>().stoneNeeded,
					needMana = eachResource.GetComponent<BlockBehaviour>().manaNeeded,
					give = eachResource.GetComponent<BlockBehaviour>().gives,
					give2 = eachResource.GetComponent<BlockBehaviour>().gives2,
					hidden = eachResource.GetComponent<BlockBehaviour>().hidden,
					setObjective = eachResource.GetComponent<BlockBehaviour>().setObjective
				};
				EditorStructure.editor.Add(item);
			} else {
				Item item = new Item {
					part = Part.Resource,
					name = eachResource.name,
					x = eachResource.transform.position.x,
					y = eachResource.transform.position.y,
					z = eachResource.transform.position.z,
					scaleX = eachResource.transform.localScale.x
				};
				EditorStructure.editor.Add(item);
			}
		}
		// -> Save resource from resourcesParent child
		CharacterBehavior[] allResourceChild = resourcesParent.GetComponentsInChildren<CharacterBehavior>();
		foreach (CharacterBehavior eachResourceChild in allResourceChild) {
			var item = new Item {
				part = Part.Resource,
				name = eachResourceChild.name,
				x = eachResourceChild.transform.position.x,
				y = eachResourceChild.transform.position.y,
				z = eachResourceChild.transform.position.z,
				scaleX = eachResourceChild.transform.localScale.x
			};
			// Only child buttons whose names contain FairyButton, TrollButton or SellerButton are
			// used to fill the cost and reward values.
			var allChildButton = eachResourceChild.GetComponentsInChildren<UIButton>().Where(btn => btn.name.Contains("FairyButton") || btn.name.Contains("TrollButton") || btn.name.Contains("SellerButton"));
			foreach (UIButton eachChildButton in allChildButton) {
				item.needWorker = eachChildButton.GetComponent<BlockBehaviour>().workerNeeded;
				item.needFood = eachChildButton.GetComponent<BlockBehaviour>().foodNeeded;
				item.needGold = eachChildButton.GetComponent<BlockBehaviour>().goldNeeded;
				item.needWood = eachChildButton.GetComponent<BlockBehaviour>().woodNeeded;
				item.needStone = eachChildButton.GetComponent<BlockBehaviour>().stoneNeeded;
				item.needMana = eachChildButton.GetComponent<BlockBehaviour>().manaNeeded;
				item.give = eachChildButton.GetComponent<BlockBehaviour>().gives;
				item.hidden = eachChildButton.GetComponent<BlockBehaviour>().hidden;
				// The break copies only the first matching button. If none match, the item keeps
				// Item's default need and give values. give2 and setObjective are never copied in
				// this loop.
				break;
			}
			EditorStructure.editor.Add(item);
		}
		// -> Save building from buildingParent
		UIButton[] allBuilding = buildingParent.GetComponentsInChildren<UIButton>();
		// Only "Base" buttons are skipped here. part is not assigned, so it keeps the default Item
		// gives it.
		foreach (UIButton eachBuilding in allBuilding) {
			if (eachBuilding.name.Contains("Base")) continue;
			// Unlike resources, buildings also save poison, maxUpgrade and startLevel.
			Item item = new Item {
				name = eachBuilding.name,
				x = eachBuilding.transform.position.x,
				y = eachBuilding.transform.position.y,
				z = eachBuilding.transform.position.z,
				scaleX = eachBuilding.transform.localScale.x,
				needWorker = eachBuilding.GetComponent<BlockBehaviour>().workerNeeded,
				needFood = eachBuilding.GetComponent<BlockBehaviour>().foodNeeded,
				needGold = eachBuilding.GetComponent<BlockBehaviour>().goldNeeded,
				needWood = eachBuilding.GetComponent<BlockBehaviour>().woodNeeded,
				needStone = eachBuilding.GetComponent<BlockBehaviour>().stoneNeeded,
				needMana = eachBuilding.GetComponent<BlockBehaviour>().manaNeeded,
				give = eachBuilding.GetComponent<BlockBehaviour>().gives,
				poison = eachBuilding.GetComponent<BlockBehaviour>().poison,
				maxUpgrade = eachBuilding.GetComponent<BlockBehaviour>().maxUpgrade,
				startLevel = eachBuilding.GetComponent<BlockBehaviour>().startLevel,
				hidden = eachBuilding.GetComponent<BlockBehaviour>().hidden,
				setObjective = eachBuilding.GetComponent<BlockBehaviour>().setObjective
			};
			EditorStructure.editor.Add(item);
		}

		// -> Save worker
		foreach (CharacterBehavior eachWorker in worker) {
			// Each character is saved with a fixed name, its charStatus and its position only. No
			// scale is stored, unlike blocks.
			var item = new Item {
				part = Part.Worker,
				name = "Worker",
				stat = eachWorker.charStatus,
				x = eachWorker.transform.position.x,
				y = eachWorker.transform.position.y,
				z = eachWorker.transform.position.z
			};
			EditorStructure.editor.Add(item);
		}
		// -> Save wizard
		foreach (CharacterBehavior eachWizard in wizard) {
			var item = new Item {
				part = Part.Wizard,
				name = "Wizard",
				stat = eachWizard.charStatus,
				x = eachWizard.transform.position.x,
				y = eachWizard.transform.position.y,
				z = eachWizard.transform.position.z
			};
			EditorStructure.editor.Add(item);
		}
		// -> Save goblin
		foreach (CharacterBehavior eachGoblin in goblin) {
			var item = new Item {
				part = Part.Goblin,
				name = "Goblin",
				stat = eachGoblin.charStatus,
				x = eachGoblin.transform.position.x,
				y = eachGoblin.transform.position.y,
				z = eachGoblin.transform.position.z
			};
			EditorStructure.editor.Add(item);
		}
		// -> Save witch
		foreach (CharacterBehavior eachWitch in witch) {
			var item = new Item {
				part = Part.Witch,
				name = "Witch",
				stat = eachWitch.charStatus,
				x = eachWitch.transform.position.x,
				y = eachWitch.transform.position.y,
				z = eachWitch.transform.position.z
			};
			EditorStructure.editor.Add(item);
		}

		// -> Save to file
		EditorStructure.Save();
	}
	/// <summary>
	/// Public wrapper, so callers only need a target position to start the trapped check as a
	/// coroutine.
	/// </summary>
	public void CheckTrappedWorker (Vector3 targetPos) {
		StartCoroutine(CheckTrapped(targetPos));
	}
	IEnumerator CheckTrapped (Vector3 targetPos) {
		// The scan runs only when HaveWorker is below the list size. For example, with 3 workers
		// in the list and HaveWorker at 3, no worker is checked.
		if (worker.Count > 0 && GlobalDefines.Instance.HaveWorker < worker.Count) {
			for (int i = 0; i < worker.Count; i++) {
				// Destroyed entries compare equal to null in Unity, so they are skipped and not
				// dereferenced.
				if (worker[i] != null && worker[i].charStatus == CharStatus.Trapped) {
					AIChecker.Instance.CheckPathAlreadyClear(worker[i], targetPos);
					// The 0.3 s wait follows each trapped character only. With five trapped
					// workers the checks spread over about 1.5 s.
					yield return new WaitForSeconds(0.3f);
				}
			}
		}
		// Wizards are checked only after the whole worker pass ends, under the same count rule
		// with HaveWizard.
		if (wizard.Count > 0 && GlobalDefines.Instance.HaveWizard < wizard.Count) {
			for (int i = 0; i < wizard.Count; i++) {
				if (wizard[i] != null && wizard[i].charStatus == CharStatus.Trapped) {
					AIChecker.Instance.CheckPathAlreadyClear(wizard[i], targetPos);
					yield return new WaitForSeconds(0.3f);
				}
			}
		}
	}
	/// <summary>
	/// Pairs a character with a distance value for the sort in CheckCloserDistance. If
	/// workerDistance is null, the entry is dropped without error.
	/// </summary>
	public void StoreWorkerDistance (CharacterBehavior whichWorker, int value) {
		var newData = new DistanceChar();
		newData.charBehave = whichWorker;
		newData.distance = value;
		// -------------------------------------------------------
		if (workerDistance != null) {
			// -> Store in collection
			workerDistance.Add(newData);
		}
	}
	/// <summary>
	/// Returns true only when both gates reach workerNeeded: the BlockBehaviour waiting counter,
	/// and the real count of workers that are WaitingToWork at processBuildingSequence 50 on this
	/// button. For example, with workerNeeded 2, a counter at 2 but one worker still walking gives
	/// false, so the caller must try again later.
	/// </summary>
	public bool CheckTotalWorkerWaiting (UIButton buttonProcessItem) {
		// -> แบบที่ต้องใช้ 2 คนขึ้นไป
		if (buttonProcessItem.GetComponent<BlockBehaviour>().workerWaitingCount >= buttonProcessItem.GetComponent<BlockBehaviour>().workerNeeded) {
			// -> จำนวนคนพร้อมทำงานต้องมากกว่าหรือเท่ากันจำนวนคนที่ต้องการ
			// Only the workers waiting at this item count, and only they are sent to it.
			int workerAvailable = worker.Count(eachWorker => eachWorker.charStatus == CharStatus.WaitingToWork && eachWorker.processBuildingSequence == 50 && eachWorker.buttonProcessItem == buttonProcessItem);
			if (workerAvailable >= buttonProcessItem.GetComponent<BlockBehaviour>().workerNeeded) {
				bool leaderChosen = false;
				// Every matching worker is sent, even if more than workerNeeded match.
				foreach (CharacterBehavior eachWorker in worker) {
					if (eachWorker.charStatus != CharStatus.WaitingToWork || eachWorker.processBuildingSequence != 50 || eachWorker.buttonProcessItem != buttonProcessItem) continue;
					// The first match in list order works as the non-helper. Each later match is
					// marked isHelping, which CheckCloserDistance tests before it picks a
					// character.
					if (!leaderChosen) {
						// -> คนแรก
						eachWorker.isHelping = false;
						leaderChosen = true;
					} else {
						// -> คนที่ 2 ไป
						eachWorker.isHelping = true;
					}
					StartCoroutine(eachWorker.LookTarget(buttonProcessItem));
				}
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Movement stops and the idle animation plays for every worker and wizard. Only level 17
	/// (Boat) or 20 (AirShip2) also sends them to a target; on other levels they just stand still.
	/// </summary>
	public void WinGotoObject (int level) {
		foreach (CharacterBehavior eachWorker in worker) {
			eachWorker.GetComponent<AIPathMod>().canMove = false;
			eachWorker.GetComponentInChildren<Animation>().Play("diam1");
			if (level == 17) {
				// GameObject.Find runs once per character and throws through GetComponent if the
				// named object is absent.
				eachWorker.GoToProcessing(GameObject.Find("Boat").GetComponent<UIButton>());
			} else if (level == 20) {
				eachWorker.GoToProcessing(GameObject.Find("AirShip2").GetComponent<UIButton>());
			}
		}
		foreach (CharacterBehavior eachWizard in wizard) {
			eachWizard.GetComponent<AIPathMod>().canMove = false;
			eachWizard.GetComponentInChildren<Animation>().Play("idle");
			if (level == 17) {
				eachWizard.GoToProcessing(GameObject.Find("Boat").GetComponent<UIButton>());
			} else if (level == 20) {
				eachWizard.GoToProcessing(GameObject.Find("AirShip2").GetComponent<UIButton>());
			}
		}
	}
	/// <summary>
	/// Keyed on GlobalDefines.Instance.NowLevel 18 and 21, not on a parameter like WinGotoObject.
	/// </summary>
	public void WinAnimation () {
		// -> Check now level
		if (GlobalDefines.Instance.NowLevel == 18) {
			var boat = GameObject.Find("Boat").GetComponent<UIButton>().gameObject;
			// The replacement boat is placed under the boat's grandparent at its parent's
			// position. It then moves in a straight line to x 100, z -500 over 6 s, keeping its
			// height.
			var boat2Obj = Instantiate(Resources.Load(@"LevelEditor/Resources/Boat2Complete")) as GameObject;
			if (boat2Obj != null) {
				boat2Obj.name = "Boat2Complete";
				boat2Obj.transform.parent = boat.transform.parent.parent;
				boat2Obj.transform.position = boat.transform.parent.position;
				AnimatePosition.Do(
					boat2Obj, 
					EZAnimation.ANIM_MODE.To, 
					new Vector3(100, boat2Obj.transform.position.y, -500), 
					EZAnimation.linear, 
					6.0f, 
					0f, 
					null, 
					null
				);
			}
			// The whole parent of the old boat is removed. Unity runs Destroy at the end of the
			// frame, so the reads above still see it.
			UnityEngine.Object.Destroy(boat.transform.parent.gameObject);
		} else if (GlobalDefines.Instance.NowLevel == 21) {
			var airShip2 = GameObject.Find("AirShip2").GetComponent<UIButton>().gameObject;
			// The airship rises to y 270 over 4 s and keeps its x and z.
			AnimatePosition.Do(
				airShip2, 
				EZAnimation.ANIM_MODE.To, 
				new Vector3(airShip2.transform.position.x, 270, airShip2.transform.position.z),
				EZAnimation.linear, 
				4.0f, 
				0f, 
				null, 
				null
			);
		}
	}
	/// <summary>
	/// Event check - Closer worker and move to process item
	/// </summary>
	/// <returns>A delay time</returns>
	IEnumerator CheckCloserDistance (IEnumerable<CharacterBehavior> workers, List<UIButton> queue, int idxCheck) {
		// Cleared so that distances from an earlier round do not compete with this one.
		workerDistance.Clear();
		// The loop uses the queue argument, but the checks and dispatch below use the queueItem
		// field, so idxCheck must be valid for queueItem.
		foreach (CharacterBehavior characterBehavior in workers) {
			// -> สั่งให้ทุกๆคนที่ว่างอยู่เดินไปหาที่อันดับ 1
			if (characterBehavior.charStatus == CharStatus.Idle)
				characterBehavior.CheckDistance(queue, idxCheck);
		}
		// The wait gives time for distance entries to reach workerDistance before it is sorted in
		// ascending order, so index 0 is the nearest character.
		yield return new WaitForSeconds(0.3f);

		// -> Sort object from low to high
		workerDistance.Sort(delegate(DistanceChar s1, DistanceChar s2) {
			return s1.distance.CompareTo(s2.distance);
		});
		// -> Check it is not empty
		if (workerDistance.Count > 0) {
			// -> Check worker distance first
			if (workerDistance[0].charBehave.sequence != 100) {
				// -> Check is helping status
				if (!workerDistance[0].charBehave.isHelping) {
					if (idxCheck < queueItem.Count) {
						// -> แบบที่ต้องใช้ 1 คน
						if (queueItem[idxCheck].GetComponent<BlockBehaviour>().workerNeeded == 1) {
							if (workerDistance[0].charBehave.charStatus == CharStatus.Idle) {
								if (workerDistance[0].charBehave != null) {
									workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck]);
									// RemoveAt shifts later items down, so idxCheck now points at
									// what was the next queued item.
									queueItem.RemoveAt(idxCheck);
								}
							}
						} else {
							// -> แบบที่ต้องใช้ 2 คนขึ้นไป
							if (workerDistance[0].charBehave.charStatus == CharStatus.Idle) {
								// The item position is taken before the counter rises. The first
								// arriving worker then sees a count of 1 and takes slot 1.
								Vector3 tempPos = queueItem[idxCheck].transform.position;
								// -> Increase worker waiting count
								queueItem[idxCheck].GetComponent<BlockBehaviour>().workerWaitingCount++;
								// -> Check difference level for worker position
								if (GlobalDefines.Instance.NowLevel == 20) {
									// -> Level 20 checker for worker position
									switch (queueItem[idxCheck].GetComponent<BlockBehaviour>().workerWaitingCount) {
										// On level 20, slots 1 to 4 are set along z at +40, +20, 0
										// and -20. An item at z 100 gives 140, 120, 100 and 80. A
										// fifth worker raises the count but gets no GoToProcessing
										// call.
										case 1:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(tempPos.x, tempPos.y, tempPos.z + 40));
											break;
										case 2:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(tempPos.x, tempPos.y, tempPos.z + 20));
											break;
										case 3:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(tempPos.x, tempPos.y, tempPos.z));
											break;
										case 4:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(tempPos.x, tempPos.y, tempPos.z - 20));
											break;
									}
								} else if (GlobalDefines.Instance.NowLevel == 45) {
									// -> Level 45 checker for worker position
									switch (queueItem[idxCheck].GetComponent<BlockBehaviour>().workerWaitingCount) {
										// On level 45 the slots are fixed x and z values, and only
										// y comes from the item. On levels other than 20 and 45
										// the count still rises but no worker is sent here.
										case 1:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(-45, tempPos.y, -5));
											break;
										case 2:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(-40, tempPos.y, -20));
											break;
										case 3:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(-20, tempPos.y, -40));
											break;
										case 4:
											workerDistance[0].charBehave.GoToProcessing(queueItem[idxCheck], new Vector3(0, tempPos.y, -55));
											break;
									}
								}
								// -> Remove from array
								if (queueItem[idxCheck].GetComponent<BlockBehaviour>().workerWaitingCount >= queueItem[idxCheck].GetComponent<BlockBehaviour>().workerNeeded) {
									// The item stays queued until the counter reaches
									// workerNeeded. With workerNeeded 3, it is removed when the
									// third worker is assigned.
									queueItem.RemoveAt(idxCheck);
								}
							}
						}
					}
				}
			}
		}
		// sequence is reset on every path, including an empty distance list and an index past the
		// end of the queue.
		sequence = 0;
	}
	void BeginCallAutoPilot () {
		// Started by name, so StopCoroutine("BeginAutoPilot") can end the loop.
		StartCoroutine("BeginAutoPilot");
	}
	IEnumerator BeginAutoPilot () {
		var buildings = buildingParent.GetComponentsInChildren<BlockBehaviour>();
		// Shuffled on each pass, so ties among eligible buildings do not always go to the same
		// one.
		FlockHelper.Shuffle(buildings);
		foreach (BlockBehaviour eachBuilding in buildings) {
			// A building is picked only if its button is enabled and not hidden and
			// IsHaveAllResources returns true.
			if (eachBuilding != null && eachBuilding.GetComponent<UIButton>().controlIsEnabled && eachBuilding.IsHaveAllResources() && !eachBuilding.GetComponent<UIButton>().IsHidden()) {
				SetDragitem(eachBuilding.GetComponent<UIButton>());
				// The 0.3 s wait follows each pick only, so a pass with no eligible items ends
				// almost at once.
				yield return new WaitForSeconds(0.3f);
			}
		}

		// Resources are considered only after all buildings in the pass.
		var resources = resourcesParent.GetComponentsInChildren<BlockBehaviour>();
		FlockHelper.Shuffle(resources);
		foreach (BlockBehaviour eachResource in resources) {
			if (eachResource != null && eachResource.GetComponent<UIButton>().controlIsEnabled && eachResource.IsHaveAllResources() && !eachResource.GetComponent<UIButton>().IsHidden()) {
				SetDragitem(eachResource.GetComponent<UIButton>());
				yield return new WaitForSeconds(0.3f);
			}
		}
		// After a 1.5 s pause the coroutine starts itself again by name. The loop runs until it is
		// stopped by that name.
		yield return new WaitForSeconds(1.5f);
		// -> Invoke continue
		StartCoroutine("BeginAutoPilot");
	}
}
