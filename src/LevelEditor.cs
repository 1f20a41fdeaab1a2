/*
 * Builds a level scene from saved editor data and switches it between editing and playing. Start
 * first sets up profile, save and setting objects when no object is tagged GameController, and
 * publishes the singleton. It then picks the level, loads the background and calls LoadData, which
 * instantiates one prefab per saved Item and fills the worker, wizard, goblin and witch lists.
 * Finally it enters editor mode, or schedules PlayPressed after half a second. SetToEditorMode and
 * SetToPlayMode show or hide panels and character buttons from those lists. Both end by starting
 * WaitAWhileToGenerateTimer, which calls TimerBehave.EditorOrPlayMode 0.5 seconds later.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using System.Globalization;


using UnityEngine;



public partial class LevelEditor : MonoBehaviour
{
	
	
	/// <summary>
	/// Filled by LoadData with one entry per saved Part.Worker item. SetToEditorMode shows each
	/// entry's child UIButton and SetToPlayMode hides it.
	/// </summary>
	public List<CharacterBehavior> worker           = new List<CharacterBehavior>();
	/// <summary>
	/// Filled by LoadData from Part.Wizard items; SetToPlayMode hides each entry's child UIButton.
	/// </summary>
	public List<CharacterBehavior> wizard           = new List<CharacterBehavior>();
	/// <summary>
	/// Filled by LoadData from Part.Goblin items, which are placed with localPosition under
	/// isometricParent.
	/// </summary>
	public List<CharacterBehavior> goblin           = new List<CharacterBehavior>();
	public List<CharacterBehavior> witch            = new List<CharacterBehavior>();
	public List<UIButton> queueItem                 = new List<UIButton>();
	public   Transform spawnWrongMark;
	public   Transform spawnPathPoint;
	public   Transform[] spawnDirectItem;
	public   Transform spawnEffectBomb;
	public   Transform spawnEffectStoneDust;
	
	public GameObject pathBlockedParent;
	public Camera mainCam          = null;
	public Camera bgCam            = null;
	public GameObject maskingBG    = null;
	public GameObject[] bg         = null; //Sekuens di background
	public GameObject[] bgNight	;  // Holding Sekuens di night
	public Texture2D bgWhite       = null; 
	[HideInInspector]
	public string trollStatus      = string.Empty;
	[HideInInspector]
	public bool   firstTimeTutoLevel2 = true;
	
	public SpriteText txtLevelNow;
	public SpriteText txtLvlToChange;
	public SpriteText txtWorkerNeeded;
	public SpriteText txtFoodNeeded        , txtWoodNeeded       , txtGoldNeeded, txtStoneNeeded        , txtManaNeeded;
	public SpriteText txtGive               , txtGive2;
	public SpriteText txtPoison;
	public SpriteText txtHidden;
	public SpriteText txtWorkerStatus;
	public SpriteText txtMaxUpgrade;
	public SpriteText txtStartLevel;
	public SpriteText txtEditObjective;
	
	public UIPanel leftPanel;
	public UIPanel resourcePanel           , buildingPanel       , blockPanel;
	public UIPanel workerStatusPanel;
	public UIPanel maxUpgradePanel;
	public UIPanel editObjectivePanel;
	public UIButton playMode               , pauseMode           , stopMode;
	public GameObject resourcesParent;
	public GameObject buildingParent;
	public GameObject isometricParent;
	public UIButton[] resourcesSpawn;
	public UIButton[] buildingSpawn;
	public GameObject starNoticeHolder;
	
	public List<UIButton>           listOfPathPoint       = new List<UIButton>(); //blocked path
	public List<UIButton>           listOfChosenPoint     = new List<UIButton>(); // queue path manual
	[HideInInspector]
	public Vector3 workerHouseCheckPoint                  = Vector3.zero;
	[HideInInspector]
	public Vector3 workerHousePos                         = Vector3.zero;
	[HideInInspector]
	public Vector3 wizardStandingPos                      = Vector3.zero;
	[HideInInspector]
	public bool isEarthquake                              = false;
	[HideInInspector]
	public bool isNightMode                               = false;
	public ParticleEmitter repairPar;
	
	public int sequence = 0;
	public int wizardSequence = 0;
	[HideInInspector]
	public bool isSpeedUpMode                   = false;
	[HideInInspector]
	public bool isBuildUpMode                   = false;
	[HideInInspector]
    public bool isDoubleProductionMode          = false;
	[HideInInspector]
	public bool isTimeControllerToNightMode     = false;
	[HideInInspector]
	public bool isFreezeMode                    = false;
	[HideInInspector]
	public bool isHourGlassMode                 = false;
	[HideInInspector]
	public bool isDuplicateMode                 = false;
	[HideInInspector]
	public bool isGoldFullMode                  = false;
	[HideInInspector]
	public bool isMagnetMode                    = false;
	[HideInInspector]
	public bool isTeleportMode                  = false;
	[HideInInspector]
	public int teleportSequence         = 0;
	[HideInInspector]
	public bool isEditorMode                    = false;
	/// <summary>
	/// Comma-separated list; Start assigns this same value again, so an Inspector value is replaced
	/// at startup.
	/// </summary>
	[HideInInspector]
	public string listAvailableFairy            = "5,10,12,24";
	
	[HideInInspector]
	public bool workerCanBeginIdle              = false;
	
	[HideInInspector]
	public bool isDestroyBlockStone2            = false;
	
	/// <summary>
	/// Assigned in Start only after the standalone setup has run, so Instance returns null for any
	/// code that reads it earlier.
	/// </summary>
	protected static LevelEditor instance = null;
	public  static LevelEditor Instance {
		get {
			return instance;
		}
	}
	
	protected UIButton objDrag            = null;
	/// <summary>
	/// Set in Start to the value Module.GetItemCount returns for listAvailableStage.
	/// </summary>
	protected int maxLevel                = 0;
	
	/// <summary>
	/// Scratch reference that LoadData reuses for each building or resource it creates; the
	/// Building branch clears it after use, while the other branches leave the last object in it.
	/// </summary>
	protected UIButton spawnObject        = null;
	protected MeshRenderer spawnMeshObject   = null;
	protected GameObject spawnCube        = null;
	protected UIButton[] destroyQueueObject = null;
	
	protected string listAvailablePatched      = string.Empty;
	
	protected bool toogleEnable = true;
	
	protected List<CharacterBehavior> idleWorkers = new List<CharacterBehavior>();
	protected List<CharacterBehavior> idleWizards = new List<CharacterBehavior>();
	protected List<DistanceChar> workerDistance   = new List<DistanceChar>();
	/// <summary>
	/// Comma-separated stage numbers; in editor status Start parses the entry that
	/// Module.GetItemPos returns for idxLevel as the current level.
	/// </summary>
	protected string listAvailableStage           = "1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40,41,42,43,44,45";
	
	/// <summary>
	/// Position passed to Module.GetItemPos on listAvailableStage to choose the level edited at
	/// startup.
	/// </summary>
	protected int idxLevel                        = 1;
	
	
	protected int pathSequence = 0;
	protected int speedUpSequence = 0;
	protected int buildUpSequence = 0;
	protected int timeControllerSequence = 0;
	protected int freezeSequence = 0;
	protected int hourGlassSequence = 0;
	protected int duplicateSequence = 0;
	protected int goldFullSequence  = 0;
	protected int magnetSequence = 0;
	protected int doubleProductionSequence = 0;
	
	protected bool isArrowCheckOnIdle = false;
	
	protected BlockBehaviour blockSettingObject = null;
	protected CharacterBehavior workerSettingObject = null;
	
	protected bool isFullScreen = false;
	protected string timeForDayAndNight = string.Empty;
	
	protected List<CharacterBehavior> workerSpawn = new List<CharacterBehavior>();
	
	protected AudioSource clickTrollSFXRef                = null;
	
	protected string chosenBGM                            = string.Empty;
	
	protected bool isAlreadyNightMode                     = false;
	protected bool isAlreadyFaded                         = false;
	protected int autoPilotSequence                       = 0;
	
	/// <summary>
	/// Factor applied by LoadData to loaded positions and X scales; at 1 the saved values are used
	/// unchanged. Fairy, Troll and Seller characters take their position from data.x and data.z
	/// without it.
	/// </summary>
	protected int multiplier                              = 1;
	
	public void Start()
	{
		// Ads are hidden only when MaxiAds.lockAds is false.
		if (MaxiAds.lockAds == false)
		{
			MaxiAds.SetVisible(false);
		}
		
		listAvailableFairy          = "5,10,12,24";
		
		listAvailablePatched        = "13,15,17,22,26,28,37";
		
		// With no GameController-tagged object present, the editor status is forced and the
		// profile, save and SettingStructure objects are loaded here, before anything below reads
		// GlobalDefines.
		if (GameObject.FindGameObjectWithTag("GameController") == null)
		{
			GlobalDefines.Instance.GameStatus = GameStatus.Editor;
			ProfileStructure.Load();
			SaveStructure.Load();
			
			GameObject settingStructure = Instantiate(Resources.Load("SettingStructure")) as GameObject;
			settingStructure.name = "SettingStructure";
		}
		
		instance = this;
		
		
		maxLevel = Module.GetItemCount(listAvailableStage);
		
		isFullScreen = Screen.fullScreen;
		
		if (GlobalDefines.Instance.GameStatus == GameStatus.Editor)
		{
			// int.Parse throws if the chosen list entry is not an integer.
			GlobalDefines.Instance.NowLevel = int.Parse(Module.GetItemPos(listAvailableStage, idxLevel));
		}
		
		SetLevelText(GlobalDefines.Instance.NowLevel);
		
		LoadLastBackground(GlobalDefines.Instance.NowLevel);
		
		// Stays disabled unless LoadData finds a saved building whose name contains "Worker".
		playMode.controlIsEnabled = false;
		
		LoadData();
		
		// In play status the mask is moved 1000 units up, play and stop buttons are hidden, and
		// the day/night display is switched off before play starts after the delay.
		if (GlobalDefines.Instance.GameStatus == GameStatus.Editor)
		{
			isEditorMode = true;
			SetToEditorMode();
		} else
		{
			isEditorMode = false;
			maskingBG.transform.localPosition = Vector3.up * 1000;
			playMode.Hide(true);
			stopMode.Hide(true);
			UserInterface.Instance.dayAndNight.enabled = false;
	        UserInterface.Instance.dayAndNight.GetComponentInChildren<SpriteText>().Hide(true);
			
			StartCoroutine(WaitAWhileToPlay());
		}
		
		// The spawn buttons get their delegates in both modes.
		foreach (UIButton objResource in resourcesSpawn)
		{
			objResource.SetValueChangedDelegate(SpawnResource);
		}
		
		foreach (UIButton objBuilding in buildingSpawn)
		{
			objBuilding.SetValueChangedDelegate(SpawnBuilding);
		}
		
		// The mask renderer is turned off whichever branch ran.
		maskingBG.GetComponent<MeshRenderer>().enabled = false;
	}
	
	
	
	
	
	/// <summary>
	/// Waits half a second before calling PlayPressed(false), so Start and the first frames finish
	/// before play begins.
	/// </summary>
	private IEnumerator WaitAWhileToPlay()
	{
		yield return new WaitForSeconds(0.5f);
		PlayPressed(false);
	}
	
	
	/// <summary>
	/// Reads EditorStructure and rebuilds the level from it. Any of the five named text fields that
	/// is missing makes GameObject.Find return null and throws. Values are written with the
	/// invariant culture, so the separator does not depend on the device locale. Each saved Item is
	/// then instantiated from Resources by its name and branch on Item.part.
	/// </summary>
	private void LoadData()
	{
		isDestroyBlockStone2 = false;
		
		EditorStructure.Load();
		
		GameObject.Find("FoodValue").GetComponent<UITextField>().Text = EditorStructure.resourceDefaultValue.food.ToString(CultureInfo.InvariantCulture);
		GameObject.Find("WoodValue").GetComponent<UITextField>().Text = EditorStructure.resourceDefaultValue.wood.ToString(CultureInfo.InvariantCulture);
		GameObject.Find("GoldValue").GetComponent<UITextField>().Text = EditorStructure.resourceDefaultValue.gold.ToString(CultureInfo.InvariantCulture);
		GameObject.Find("StoneValue").GetComponent<UITextField>().Text = EditorStructure.resourceDefaultValue.stone.ToString(CultureInfo.InvariantCulture);
		GameObject.Find("ManaValue").GetComponent<UITextField>().Text = EditorStructure.resourceDefaultValue.mana.ToString(CultureInfo.InvariantCulture);
		
		UserInterface.Instance.dayAndNight.Text = EditorStructure.timeForDayAndNight;
		
		
		
		foreach (Item data in EditorStructure.editor)
		{
			// Building prefabs load from "LevelEditor/Building/". Y is fixed at 2 before the whole
			// vector is multiplied, so with multiplier 1, x 3 and z -4 the building lands at (3,
			// 2, -4). Requirements and rewards are copied onto its BlockBehaviour.
			if (data.part == Part.Building)
			{
				if (data.name.Contains("Worker"))
				{
					playMode.controlIsEnabled = true;
				}
				spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Building/" + data.name, typeof(UIButton)));
				spawnObject.name = data.name;
				spawnObject.GetComponent<DraggingMover>().isDragging = false;
				spawnObject.SetValueChangedDelegate(SetDragitem);
				spawnObject.transform.parent = buildingParent.transform;
				spawnObject.transform.position = new Vector3(data.x,2f,data.z) * multiplier;
				spawnObject.transform.localScale = new Vector3(data.scaleX * multiplier, spawnObject.transform.localScale.y, spawnObject.transform.localScale.z);
				spawnObject.GetComponent<BlockBehaviour>().workerNeeded = data.needWorker;
				spawnObject.GetComponent<BlockBehaviour>().foodNeeded = data.needFood;
				spawnObject.GetComponent<BlockBehaviour>().goldNeeded = data.needGold;
				spawnObject.GetComponent<BlockBehaviour>().woodNeeded = data.needWood;
				spawnObject.GetComponent<BlockBehaviour>().stoneNeeded = data.needStone;
				spawnObject.GetComponent<BlockBehaviour>().manaNeeded = data.needMana;
				spawnObject.GetComponent<BlockBehaviour>().gives = data.give;
				spawnObject.GetComponent<BlockBehaviour>().poison = data.poison;
				spawnObject.GetComponent<BlockBehaviour>().maxUpgrade = data.maxUpgrade;
				spawnObject.GetComponent<BlockBehaviour>().startLevel = data.startLevel;
				spawnObject.GetComponent<BlockBehaviour>().hidden = data.hidden;
				spawnObject.GetComponent<BlockBehaviour>().setObjective = data.setObjective;
				
				// GetComponentsInChildren includes the root. Every transform whose name contains
				// "Objective" is retagged: setObjective 0 gives "NotObjective", 3 gives
				// "Objective3". Unity throws when a tag is not defined in the project's tag list.
				foreach (Transform objective in spawnObject.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Objective")))
				{
					
					if (spawnObject.GetComponent<BlockBehaviour>().setObjective == 0)
					{
						objective.tag = "NotObjective";
					} else
					{
						objective.tag = "Objective" + spawnObject.GetComponent<BlockBehaviour>().setObjective.ToString(CultureInfo.InvariantCulture);
					}
					
				}
				
				spawnObject = null;
			} else if (data.part == Part.Resource)
			{
				// These load as CharacterBehavior. Only the first child button whose name matches
				// gets the saved values, because of the break. maxUpgrade, startLevel and
				// setObjective are not copied here.
				if (data.name.Contains("Fairy") || data.name.Contains("Troll") || data.name.Contains("Seller"))
				{
					CharacterBehavior characterResource = (CharacterBehavior)Instantiate(Resources.Load("LevelEditor/Resources/" + data.name, typeof(CharacterBehavior)));
					characterResource.name = data.name;
					characterResource.transform.parent = resourcesParent.transform;
					characterResource.transform.position = new Vector3(data.x,1f,data.z);
					characterResource.transform.localScale = new Vector3(data.scaleX * multiplier, characterResource.transform.localScale.y, characterResource.transform.localScale.z);
					
					foreach (UIButton btn in characterResource.GetComponentsInChildren<UIButton>().Where(btn => btn.name.Contains("FairyButton") || btn.name.Contains("TrollButton") || btn.name.Contains("SellerButton")))
					{
						btn.SetValueChangedDelegate(SetDragitem);
						btn.GetComponent<BlockBehaviour>().workerNeeded = data.needWorker;
						btn.GetComponent<BlockBehaviour>().foodNeeded   = data.needFood;
						btn.GetComponent<BlockBehaviour>().goldNeeded   = data.needGold;
						btn.GetComponent<BlockBehaviour>().woodNeeded   = data.needWood;
						btn.GetComponent<BlockBehaviour>().stoneNeeded  = data.needStone;
						btn.GetComponent<BlockBehaviour>().manaNeeded   = data.needMana;
						btn.GetComponent<BlockBehaviour>().gives        = data.give;
						btn.GetComponent<BlockBehaviour>().gives2       = data.give2;
						btn.GetComponent<BlockBehaviour>().hidden       = data.hidden;
						
						break;
					}
				} else if (data.name.Contains("Teleport"))
				{
					// Teleports get position, scale and the drag delegate only; no BlockBehaviour
					// values are copied.
					spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Resources/" + data.name, typeof(UIButton)));
					spawnObject.name = data.name;
					spawnObject.GetComponent<DraggingMover>().isDragging = false;
					spawnObject.SetValueChangedDelegate(SetDragitem);
					spawnObject.transform.parent = resourcesParent.transform;
					spawnObject.transform.position = new Vector3(data.x,1f,data.z) * multiplier;
					spawnObject.transform.localScale = new Vector3(data.scaleX * multiplier, spawnObject.transform.localScale.y, spawnObject.transform.localScale.z);
				} else
				{
					spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Resources/" + data.name, typeof(UIButton)));
					spawnObject.name = data.name;
					spawnObject.GetComponent<DraggingMover>().isDragging = false;
					
					// Mana flowers also register SetDragitem on their first child button named
					// ManaFlowerCloseBase.
					if (spawnObject.name.Contains("FlowerMana"))
					{
						foreach (UIButton objInMana in spawnObject.GetComponentsInChildren<UIButton>())
						{
							
							if (objInMana.name.Contains("ManaFlowerCloseBase"))
							{
								objInMana.SetValueChangedDelegate(SetDragitem);
								break;
							}
						}
					}
					
					spawnObject.SetValueChangedDelegate(SetDragitem);
					spawnObject.transform.parent = resourcesParent.transform;
					
					// BigGold is placed at height 15; every other resource is placed at height 1.
					if (spawnObject.name.Contains("BigGold"))
					{
						spawnObject.transform.position = new Vector3(data.x,15f,data.z) * multiplier;
					} else
					{
						spawnObject.transform.position = new Vector3(data.x,1f,data.z) * multiplier;
					}
					spawnObject.transform.localScale = new Vector3(data.scaleX * multiplier, spawnObject.transform.localScale.y, spawnObject.transform.localScale.z);
					// Overwrites the X scale set just above. Only the sign of data.scaleX is kept
					// and the magnitude becomes the prefab's Y scale: with Y scale 2 and scaleX
					// -0.5, X becomes -2.
					spawnObject.transform.localScale = (data.scaleX < 0) ? new Vector3(-1f * spawnObject.transform.localScale.y, spawnObject.transform.localScale.y, spawnObject.transform.localScale.z) : new Vector3(spawnObject.transform.localScale.y, spawnObject.transform.localScale.y, spawnObject.transform.localScale.z);
					spawnObject.GetComponent<BlockBehaviour>().workerNeeded = data.needWorker;
					spawnObject.GetComponent<BlockBehaviour>().foodNeeded = data.needFood;
					spawnObject.GetComponent<BlockBehaviour>().goldNeeded = data.needGold;
					spawnObject.GetComponent<BlockBehaviour>().woodNeeded = data.needWood;
					spawnObject.GetComponent<BlockBehaviour>().stoneNeeded = data.needStone;
					spawnObject.GetComponent<BlockBehaviour>().manaNeeded = data.needMana;
					spawnObject.GetComponent<BlockBehaviour>().gives = data.give;
					spawnObject.GetComponent<BlockBehaviour>().gives2 = data.give2;
					spawnObject.GetComponent<BlockBehaviour>().hidden = data.hidden;
					spawnObject.GetComponent<BlockBehaviour>().setObjective = data.setObjective;
					
					// Same objective tagging as for buildings. GetComponentsInChildren is called
					// again on each pass.
					for (int i = 0; i < spawnObject.GetComponentsInChildren<Transform>().Length; i++)
					{
						Transform objective = spawnObject.GetComponentsInChildren<Transform>()[i];
						
						if (!(objective.name.Contains("Objective")))
						{
							continue;
						}
						
						if (spawnObject.GetComponent<BlockBehaviour>().setObjective == 0)
						{
							objective.tag = "NotObjective";
						} else
						{
							objective.tag = "Objective" + spawnObject.GetComponent<BlockBehaviour>().setObjective.ToString(CultureInfo.InvariantCulture);
						}
					}
				}
			} else if (data.part == Part.Worker)
			{
				// When the prefab does not load as a GameObject, charHolder is null and the item
				// is skipped without notice.
				GameObject charHolder = Instantiate(Resources.Load("Worker")) as GameObject;
				if (charHolder != null)
				{
					charHolder.name = data.name;
					
					charHolder.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
					
					charHolder.transform.parent = isometricParent.transform;
					charHolder.transform.position = new Vector3(data.x,1f,data.z) * multiplier;
					// data.stat becomes the character's starting status.
					charHolder.GetComponent<CharacterBehavior>().charStatus = data.stat;
					
					worker.Add(charHolder.GetComponent<CharacterBehavior>());
				}
			} else if (data.part == Part.Wizard)
			{
				GameObject charHolder = Instantiate(Resources.Load("Wizard")) as GameObject;
				if (charHolder != null)
				{
					charHolder.name = data.name;
					
					charHolder.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
					
					charHolder.transform.parent = isometricParent.transform;
					charHolder.transform.position = new Vector3(data.x,1f,data.z) * multiplier;
					charHolder.GetComponent<CharacterBehavior>().charStatus = data.stat;
					
					wizard.Add(charHolder.GetComponent<CharacterBehavior>());
				}
			} else if (data.part == Part.Goblin)
			{
				GameObject charHolder = Instantiate(Resources.Load("Goblin")) as GameObject;
				if (charHolder != null)
				{
					charHolder.name = data.name;
					
					charHolder.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
					
					charHolder.transform.parent = isometricParent.transform;
					// Goblins use localPosition, so the saved coordinates are relative to
					// isometricParent; the other characters use world position.
					charHolder.transform.localPosition = new Vector3(data.x,1f,data.z) * multiplier;
					charHolder.GetComponent<CharacterBehavior>().charStatus = data.stat;
					
					goblin.Add(charHolder.GetComponent<CharacterBehavior>());
				}
			} else if (data.part == Part.Witch)
			{
				GameObject charHolder = Instantiate(Resources.Load("Witch")) as GameObject;
				if (charHolder != null)
				{
					charHolder.name = data.name;
					
					charHolder.GetComponentInChildren<UIButton>().SetValueChangedDelegate(SetDragitem);
					
					charHolder.transform.parent = isometricParent.transform;
					charHolder.transform.position = new Vector3(data.x,1f,data.z) * multiplier;
					charHolder.GetComponent<CharacterBehavior>().charStatus = data.stat;
					
					witch.Add(charHolder.GetComponent<CharacterBehavior>());
				}
			}
		}
		// Runs after all items exist, so the timer loads its data against the rebuilt scene.
		TimerBehave.Instance.LoadData();	
	}
	
	/// <summary>
	/// Lets other code register the same drag handler that LoadData uses for every loaded object.
	/// </summary>
	public void SetClickForSpawnItem(UIButton obj)
	{
		obj.SetValueChangedDelegate(SetDragitem);
	}
	
	/// <summary>
	/// Puts the scene in Editor status, disables pause and the menu pause button, hides stop, and
	/// slides the left panel in. It shows the buttons of the worker list only, then starts the
	/// timer coroutine by name.
	/// </summary>
	private void SetToEditorMode()
	{
		GlobalDefines.Instance.GameStatus = GameStatus.Editor;
		pauseMode.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		stopMode.Hide(true);
		leftPanel.BringIn();
		
		foreach (CharacterBehavior objWorker in worker)
		{
			objWorker.GetComponentInChildren<UIButton>().Hide(false);
		}
		
		UserInterface.Instance.menuPauseBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		leftPanel.BringIn();
		
		StartCoroutine ("WaitAWhileToGenerateTimer");
	}
	
	/// <summary>
	/// Stop is shown only if the status is already Editor when this runs. The left panel is
	/// dismissed only when its local x is zero or more, and the block panel only when its local z
	/// is zero or more. The other panels are always dismissed and the worker and wizard buttons are
	/// hidden.
	/// </summary>
	private void SetToPlayMode()
	{
		if (GlobalDefines.Instance.GameStatus == GameStatus.Editor)
		{
			stopMode.Hide(false);
		}
		
		pauseMode.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		if (leftPanel.transform.localPosition.x >= 0)
		{
			leftPanel.Dismiss();
		}
		
		resourcePanel.Dismiss();
		buildingPanel.Dismiss();
		
		if (blockPanel.transform.localPosition.z >= 0)
			blockPanel.Dismiss();
		
		workerStatusPanel.Dismiss();
		maxUpgradePanel.Dismiss();
		editObjectivePanel.Dismiss();
		
		foreach (CharacterBehavior objWorker in worker)
		{
			objWorker.GetComponentInChildren<UIButton>().Hide(true);
		}
		
		foreach (CharacterBehavior objWizard in wizard)
		{
			objWizard.GetComponentInChildren<UIButton>().Hide(true);
		}
		
		StartCoroutine ("WaitAWhileToGenerateTimer");
	}
	
	/// <summary>
	/// Started by name from both mode switches. The half-second delay gives panel moves and
	/// character button changes time to happen before TimerBehave.EditorOrPlayMode runs.
	/// </summary>
	private IEnumerator WaitAWhileToGenerateTimer()
	{
		yield return new WaitForSeconds(0.5f);
		TimerBehave.Instance.EditorOrPlayMode();
	}
}
