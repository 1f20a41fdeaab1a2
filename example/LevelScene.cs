// The "LevelEditor" scene, both the level editor and the game's level, and the Resources prefabs its
// scripts make: the characters, the palette's buildings and resources, the upgrade star.
// The "Leveling Camera" looks straight down: screen point (px, py) is ground point
// x = (px - 512) / 10, z = (py - 384) / 10 on the 1024x768 screen.
using PathologicalGames;
using UnityEngine;

namespace Example
{
	public static class LevelScene
	{
		// The layers the scripts use: blocks stand in the ways, the drags hit the ground.
		const int BlockLayer = 9, GroundLayer = 10, CharacterLayer = 11;

		// The palette's buttons (by prefab name) and the other forms the game turns them into.
		static readonly string[] paletteBuildings = { "Worker1", "House", "Food" };
		static readonly string[] otherBuildings = { "Worker2", "Worker3", "House1", "House2", "House3", "Food1", "Food2", "Food3" };
		static readonly string[] paletteResources = { "Tree", "PineTree", "Stone", "Bush", "BlockBigGold", "Teleport", "Fairy" };
		static readonly string[] characterClips = { "diam1", "idle", "jalan", "lari", "work", "repair_1", "repair_2", "transaksi" };

		public static void Register()
		{
			EngineHost.RegisterScene("LevelEditor", Make);
			foreach (string name in paletteBuildings) BuildingPrefab(name);
			foreach (string name in otherBuildings) BuildingPrefab(name);
			// BigGold is used up in stages: BlockBigGold, then BlockBigGold3 down to BlockBigGold0.
			foreach (string name in new string[] { "Tree", "PineTree", "Stone", "Bush", "BlockBigGold", "BlockBigGold0", "BlockBigGold1", "BlockBigGold2", "BlockBigGold3" }) ResourcePrefab(name);
			TeleportPrefab();
			FairyPrefab();
			CharacterPrefab("Worker", "CharButton");
			CharacterPrefab("Wizard", "WizardButton");
			CharacterPrefab("Goblin", "GoblinButton").AddComponent<EnemySpawnBehave>();
			CharacterPrefab("Witch", "WitchButton").AddComponent<EnemySpawnBehave>();
			StarPrefab();
			EnemyAndPathPrefabs();
			PausePrefabs();
			PlayPrefabs();
			// What each palette item costs and gives when placed (the editor's value buttons change it).
			Needs("Building/Worker1", 1, 10, 20, 0, 0);
			Needs("Building/House", 1, 0, 10, 5, 0);
			Needs("Building/Food", 1, 0, 10, 0, 10);
			Needs("Resources/Tree", 1, 5, 0, 0, 10);
			Needs("Resources/PineTree", 1, 5, 0, 0, 15);
			Needs("Resources/Stone", 1, 5, 0, 0, 10);
			Needs("Resources/Bush", 1, 0, 0, 0, 10);
			Needs("Resources/BlockBigGold", 2, 10, 0, 0, 20);
		}

		// ---- prefabs ----

		static void Needs(string path, int workers, int food, int wood, int stone, int gives)
		{
			BlockBehaviour block = ((GameObject)Resources.Load("LevelEditor/" + path)).GetComponent<BlockBehaviour>();
			block.workerNeeded = workers;
			block.foodNeeded = food;
			block.woodNeeded = wood;
			block.stoneNeeded = stone;
			block.gives = gives;
		}

		static Animation Clips(GameObject go, bool autoPlay, params string[] names)
		{
			Animation anim = go.AddComponent<Animation>();
			anim.playAutomatically = autoPlay;
			foreach (string name in names)
			{
				AnimationClip clip = new AnimationClip();
				clip.wrapMode = WrapMode.Loop;
				anim.AddClip(clip, name);
			}
			anim.clip = anim.clips[0];
			return anim;
		}

		static T Part<T>(string name, GameObject parent) where T : Component
		{
			GameObject go = Build.Object(name, parent);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<T>();
		}

		static void Box(GameObject go, float size)
		{
			go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		}

		/// <summary>A clickable, draggable item of the palette: button, needs, mover, collider, "Objective" child.</summary>
		static GameObject Block(string path, string name, string tag, float size)
		{
			GameObject go = Build.Prefab(path + name, name);
			go.tag = tag;
			go.layer = BlockLayer;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<UIButton>();
			go.AddComponent<BlockBehaviour>();
			go.AddComponent<DraggingMover>().mask = 1 << GroundLayer;
			Box(go, size);
			Build.Tagged("Objective", "NotObjective", go);
			return go;
		}

		static void BuildingPrefab(string name)
		{
			GameObject go = Block("LevelEditor/Building/", name, "Building", 6f);
			Clips(go, false, "upgrade");
			BuildingDummy dummy = go.AddComponent<BuildingDummy>();
			GameObject icon = Build.Object("IconUpgrade", go, 0f, 8f, 0f);
			dummy.icon = Clips(icon, false, "icon");
			icon.AddComponent<IconUpgrade>();
			Part<PackedSprite>("PoisonSprite", go).Hide(true);
		}

		static void ResourcePrefab(string name)
		{
			GameObject go = Block("LevelEditor/Resources/", name, "Resource", 3f);
			Clips(go, false, "idle", "hit");
			go.AddComponent<ResourceDummy>().progressBarResource = Part<UIProgressBar>("ProgressBar", go);
		}

		static void TeleportPrefab()
		{
			GameObject go = Build.Prefab("LevelEditor/Resources/Teleport", "Teleport");
			go.tag = "Teleport";
			go.AddComponent<MeshRenderer>();
			go.AddComponent<UIButton>();
			go.AddComponent<DraggingMover>().mask = 1 << GroundLayer;
			Box(go, 3f);
			Part<PackedSprite>("TeleportSprite", go);
			Build.Object("Obstacle", go).AddComponent<DynamicGridObstacle>();
		}

		static void FairyPrefab()
		{
			GameObject go = Build.Prefab("LevelEditor/Resources/Fairy", "Fairy");
			go.AddComponent<CharacterBehavior>();
			go.AddComponent<AIPathMod>();
			Clips(Build.Object("Skin", go), true, "idle");
			UIButton button = Part<UIButton>("FairyButton", go);
			button.gameObject.AddComponent<BlockBehaviour>();
			button.gameObject.AddComponent<DraggingMover>().mask = 1 << GroundLayer;
			Box(button.gameObject, 3f);
		}

		/// <summary>A character: skin with its clips, button (the drag handle), shadow, sounds' clips, dust.</summary>
		static GameObject CharacterPrefab(string name, string buttonName)
		{
			GameObject go = Build.Prefab(name, name);
			CharacterBehavior character = go.AddComponent<CharacterBehavior>();
			go.AddComponent<AIPathMod>();
			GameObject skin = Build.Object("Skin", go);
			character.characterSkin = skin.AddComponent<MeshRenderer>();
			Clips(skin, true, characterClips);
			UIButton button = Part<UIButton>(buttonName, go);
			button.gameObject.layer = CharacterLayer;
			button.gameObject.AddComponent<DraggingMover>().mask = 1 << GroundLayer;
			Box(button.gameObject, 2f);
			character.charShadow = Part<PackedSprite>("Shadow", go);
			// The work's hits are the events of the sound clips, one a swing.
			character.animationSfx = Clips(Build.Object("Sfx", go), false, "sfx_stone", "sfx_wood", "sfx_building");
			foreach (AnimationState state in character.animationSfx)
			{
				AnimationEvent hit = new AnimationEvent();
				hit.time = 0.5f;
				hit.functionName = state.name == "sfx_stone" ? "PlaySFXHitStone" : (state.name == "sfx_wood" ? "PlaySFXHitWood" : "PlaySFXHitBuilding");
				state.clip.AddEvent(hit);
			}
			Build.Object("Dust", go).AddComponent<ParticleEmitter>();
			return go;
		}

		/// <summary>Walkers feel pads, mud and path points; the frozen houses; the blocked-path marks.</summary>
		static void EnemyAndPathPrefabs()
		{
			foreach (string name in new string[] { "Worker", "Wizard", "Goblin", "Witch" })
			{
				// The button stands above the pads, the mud and the path points, which are triggers.
				GameObject go = (GameObject)Resources.Load(name);
				go.transform.Find(name == "Worker" ? "CharButton" : name + "Button").localPosition = new Vector3(0f, 5f, 0f);
				if (name == "Witch") continue;
				Box(go, 2f);
				go.AddComponent<TeleportBehave>();
				if (name == "Worker") go.AddComponent<TeleportHidePath>();
			}
			foreach (string name in new string[] { "House", "House1", "House2", "House3" })
			{
				BuildingPrefab(name + "Frozen");
				((GameObject)Resources.Load("LevelEditor/Building/" + name + "Frozen")).tag = "Frozen";
			}
			GameObject pad = (GameObject)Resources.Load("LevelEditor/Resources/Teleport");
			pad.GetComponent<BoxCollider>().isTrigger = true;
			GameObject obstacle = pad.GetComponentInChildren<DynamicGridObstacle>().gameObject;
			// Walkers keep off a shut pad, and only a walker on it touches its trigger.
			obstacle.layer = BlockLayer;
			Box(obstacle, 8f);
			foreach (string name in new string[] { "WrongMark", "PathPoint" })
			{
				GameObject go = Build.Prefab(null, name);
				go.AddComponent<MeshRenderer>();
				go.AddComponent<UIButton>();
				marks[name == "PathPoint" ? 1 : 0] = go.transform;
			}
			GameObject effect = Build.Prefab(null, "EffectMultiplier");
			effect.tag = "Multiplier";
			effect.AddComponent<MeshRenderer>();
			marks[2] = effect.AddComponent<PackedSprite>().transform;
			Box(Build.Object("PathPointMark", marks[1].gameObject), 2f);
			marks[1].GetComponentInChildren<BoxCollider>().isTrigger = true;
		}

		static Transform[] marks = new Transform[3];

		static void StarPrefab()
		{
			UpgradeStarNotice star = Build.Prefab("UpgradeStarNotice", "UpgradeStarNotice").AddComponent<UpgradeStarNotice>();
			star.upgradeStar = new UIButton[3];
			star.upgradedStar = new UIButton[3];
			for (int i = 0; i < 3; i++)
			{
				star.upgradeStar[i] = Part<UIButton>("Star" + (i + 1), star.gameObject);
				star.upgradedStar[i] = Part<UIButton>("StarDone" + (i + 1), star.gameObject);
			}
		}

		// ---- the scene ----

		static void Make()
		{
			Services();
			Camera levelCamera = Cameras();
			UserInterface ui = Interface();
			Timer();
			Editor(ui, levelCamera);
			PauseObjects(ui);
			PlayObjects(ui);
		}

		/// <summary>The clocks, the path checker, the power-ups and the pool the popups come from.</summary>
		static void Services()
		{
			GameObject keepers = Build.Object("TimeKeepers");
			keepers.AddComponent<TimeSpeedKeeper>();
			keepers.AddComponent<TimeBuildKeeper>();
			keepers.AddComponent<TimeFreezeKeeper>();
			keepers.AddComponent<TimeHourGlassKeeper>();
			Build.Object("AIChecker").AddComponent<AIChecker>();
			GameObject powerUps = Build.Object("PowerUps");
			string[] modes = { "SpeedUp", "BuildUp", "TimeController", "Freeze", "HourGlass", "Duplicate", "GoldFull", "Magnet", "Teleport", "DoubleProduction" };
			UIButton[] buttons = new UIButton[modes.Length];
			for (int i = 0; i < modes.Length; i++)
			{
				buttons[i] = Build.Control<UIButton>("PowerUp" + modes[i], powerUps);
				buttons[i].Hide(true);
			}
			powerUps.AddComponent<PowerUpBehave>().powerUpButtons = buttons;
			Build.Object("PoolObject").AddComponent<SpawnPool>().poolName = "PoolObject";
			Build.Tagged("SnowParticles", "SnowParticles", null).AddComponent<ParticleEmitter>().emit = false;
		}

		static Camera Cameras()
		{
			Build.Tagged("Main Camera", "MainCamera", null).AddComponent<Camera>();
			Build.Object("BG Camera").AddComponent<Camera>();
			// Under a rig, as the editor's panels read the parent of what sends them back.
			GameObject go = Build.Tagged("Leveling Camera", "Leveling Camera", Build.Object("CameraRig"));
			go.transform.position = new Vector3(0f, 100f, 0f);
			go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographicSize = 38.4f;
			AddPointMover mover = go.AddComponent<AddPointMover>();
			mover.mask = 1 << GroundLayer;
			mover.onlyOnDoubleClick = true;
			// The ground the drags hit, its top at height 0.
			GameObject ground = Build.Object("Ground", Build.Object("Map"), 0f, -0.5f, 0f);
			ground.layer = GroundLayer;
			ground.AddComponent<BoxCollider>().size = new Vector3(300f, 1f, 300f);
			return cam;
		}

		/// <summary>UserInterface: the counters on the task bar, the schedule, the pause button, the patched backgrounds, the fade.</summary>
		static UserInterface Interface()
		{
			GameObject go = Build.Object("UserInterface");
			UserInterface ui = go.AddComponent<UserInterface>();
			ui.taskBarPanel = Build.Object("TaskBar", go).AddComponent<UIPanel>();
			string[] counters = { "Food", "Wood", "Gold", "Stone", "Mana" };
			for (int i = 0; i < counters.Length; i++)
			{
				UITextField field = Build.Control<UITextField>(counters[i] + "Value", ui.taskBarPanel.gameObject);
				field.transform.localPosition = new Vector3(-300f + 120f * i, 350f, 0f);
				field.Text = "0";
			}
			ui.dayAndNight = Build.Control<UITextField>("DayAndNight", go);
			ui.dayAndNight.spriteText = Build.Text("DayAndNightText", ui.dayAndNight.gameObject);
			ui.menuPauseBtn = Build.Control<UIButton>("MenuPause", go);
			ui.bgPatchedMorning = new GameObject[] { Build.Sprite("PatchDay1", go).gameObject };
			ui.bgPatchedNight = new GameObject[] { Build.Sprite("PatchNight1", go).gameObject };
			ui.blackTexture = Build.Sprite("BlackTexture", go);
			ui.blackTexture.color = new Color(1f, 1f, 1f, 0f);
			ui.blackTexture.gameObject.AddComponent<BoxCollider>().enabled = false;
			ui.blackTexture.gameObject.SetActive(false);
			return ui;
		}

		/// <summary>TimerBehave: the bar, the limit, the silver and gold sliders (wired to set the medal times) and the medal.</summary>
		static void Timer()
		{
			GameObject go = Build.Object("TimerBehave");
			TimerBehave timer = go.AddComponent<TimerBehave>();
			timer.timer = Build.Control<UIProgressBar>("Timer", go);
			timer.allTimer = new UIProgressBar[] { timer.timer };
			timer.timeLimit = Build.Control<UITextField>("TimeLimit", go);
			timer.silverLimit = Build.Control<UISlider>("SilverLimit", go);
			timer.goldLimit = Build.Control<UISlider>("GoldLimit", go);
			timer.goldLimit.gameObject.AddComponent<BoxCollider>();
			timer.silverLimit.SetValueChangedDelegate(delegate(IUIObject o) { timer.SetSilverTime(); });
			timer.goldLimit.SetValueChangedDelegate(delegate(IUIObject o) { timer.SetGoldTime(); });
			timer.silverTxt = Build.Text("SilverText", go);
			timer.goldTxt = Build.Text("GoldText", go);
			timer.scoreStar = Build.Sprite("ScoreStar", go);
			timer.effectChangeStar = Part<PackedSprite>("EffectChangeStar", go);
			timer.bgFreeze = Part<PackedSprite>("FreezeBG", go);
			timer.bgFreeze.Hide(true);
		}

		/// <summary>LevelEditor, made last so that the scripts it reads in Start have started.</summary>
		static void Editor(UserInterface ui, Camera levelCamera)
		{
			GameObject go = Build.Object("LevelEditor");
			LevelEditor editor = go.AddComponent<LevelEditor>();
			editor.mainCam = Camera.main;
			editor.bgCam = GameObject.Find("BG Camera").GetComponent<Camera>();
			Backgrounds(editor);
			Parents(editor);
			Panels(editor);
			Palettes(editor);
			ModeButtons(editor, ui);
			editor.spawnWrongMark = marks[0];
			editor.spawnPathPoint = marks[1];
			ui.spawnEffectMultiplier = marks[2];
			// A mud patch, off the first level's ways.
			GameObject mud = Build.Object("Mud", Build.Object("Terrain"), -20f, 1f, -25f);
			mud.AddComponent<MudBehave>();
			BoxCollider mudCollider = mud.AddComponent<BoxCollider>();
			mudCollider.size = new Vector3(10f, 1f, 10f);
			mudCollider.isTrigger = true;
			levelCamera.gameObject.AddComponent<HoldAndHover>();
			Build.Object("EasyTouch").AddComponent<EasyTouch>();
		}

		static void Backgrounds(LevelEditor editor)
		{
			GameObject bg = Build.Object("Background");
			editor.bg = new GameObject[] { Build.Sprite("BgDay1", bg).gameObject, Build.Sprite("BgDay2", bg).gameObject };
			editor.bgNight = new GameObject[] { Build.Sprite("BgNight1", bg).gameObject, Build.Sprite("BgNight2", bg).gameObject };
			editor.maskingBG = Build.Object("MaskingBG", bg);
			editor.maskingBG.AddComponent<MeshRenderer>();
		}

		/// <summary>Where placed objects, characters, stars and blocked-path marks go.</summary>
		static void Parents(LevelEditor editor)
		{
			editor.buildingParent = Build.Object("Buildings");
			editor.resourcesParent = Build.Object("ResourcesParent");
			editor.isometricParent = Build.Object("Isometric");
			editor.starNoticeHolder = Build.Object("Stars");
			editor.pathBlockedParent = Build.Object("PathBlocked");
		}

		/// <summary>A panel that BringIn and Dismiss move; it starts dismissed.</summary>
		static UIPanel Panel(string name, float dismissedX)
		{
			UIPanel panel = Build.Object(name).AddComponent<UIPanel>();
			panel.dismissedPosition = new Vector3(dismissedX, 0f, 0f);
			panel.transform.localPosition = panel.dismissedPosition;
			return panel;
		}

		/// <summary>The left panel (shown at x 0, away to the left) and the value panels (away to the right), with their texts.</summary>
		static void Panels(LevelEditor editor)
		{
			editor.leftPanel = Panel("LeftPanel", -300f);
			GameObject left = editor.leftPanel.gameObject;
			editor.txtLevelNow = Build.Text("TxtLevelNow", left);
			editor.txtLvlToChange = Build.Text("TxtLvlToChange", left);
			editor.blockPanel = Panel("BlockPanel", 300f);
			GameObject block = editor.blockPanel.gameObject;
			editor.txtWorkerNeeded = Build.Text("TxtWorkerNeeded", block);
			editor.txtFoodNeeded = Build.Text("TxtFoodNeeded", block);
			editor.txtWoodNeeded = Build.Text("TxtWoodNeeded", block);
			editor.txtGoldNeeded = Build.Text("TxtGoldNeeded", block);
			editor.txtStoneNeeded = Build.Text("TxtStoneNeeded", block);
			editor.txtManaNeeded = Build.Text("TxtManaNeeded", block);
			editor.txtGive = Build.Text("TxtGive", block);
			editor.txtGive2 = Build.Text("TxtGive2", block);
			editor.txtPoison = Build.Text("TxtPoison", block);
			editor.txtHidden = Build.Text("TxtHidden", block);
			editor.workerStatusPanel = Panel("WorkerStatusPanel", 300f);
			editor.txtWorkerStatus = Build.Text("TxtWorkerStatus", editor.workerStatusPanel.gameObject);
			editor.maxUpgradePanel = Panel("MaxUpgradePanel", 300f);
			editor.txtMaxUpgrade = Build.Text("TxtMaxUpgrade", editor.maxUpgradePanel.gameObject);
			editor.txtStartLevel = Build.Text("TxtStartLevel", editor.maxUpgradePanel.gameObject);
			editor.editObjectivePanel = Panel("EditObjectivePanel", 300f);
			editor.txtEditObjective = Build.Text("TxtEditObjective", editor.editObjectivePanel.gameObject);
		}

		/// <summary>
		/// The palettes: a button per prefab, by its name. A palette is shut (inactive) until its tab on the
		/// left panel opens it, and shuts again when one of its buttons is pressed, so that `click NAME`
		/// then finds the placed object of that name.
		/// </summary>
		static void Palettes(LevelEditor editor)
		{
			editor.buildingPanel = Palette("BuildingPanel", "BuildingsTab", paletteBuildings, out editor.buildingSpawn, editor);
			editor.resourcePanel = Palette("ResourcePanel", "ResourcesTab", paletteResources, out editor.resourcesSpawn, editor);
		}

		static UIPanel Palette(string name, string tabName, string[] names, out UIButton[] buttons, LevelEditor editor)
		{
			UIPanel panel = Panel(name, -600f);
			GameObject go = panel.gameObject;
			buttons = new UIButton[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				buttons[i] = Build.Control<UIButton>(names[i], go);
				buttons[i].SetInputDelegate(delegate(ref POINTER_INFO ptr) { if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) go.SetActive(false); });
			}
			go.SetActive(false);
			UIButton tab = Build.Control<UIButton>(tabName, editor.leftPanel.gameObject);
			tab.SetValueChangedDelegate(delegate(IUIObject o) { go.SetActive(true); panel.BringIn(); });
			return panel;
		}

		/// <summary>Play, pause and stop; stop leaves the try for the editor again through the Loading scene.</summary>
		static void ModeButtons(LevelEditor editor, UserInterface ui)
		{
			GameObject bar = Build.Object("ModeBar");
			editor.playMode = Build.Control<UIButton>("PlayMode", bar);
			editor.playMode.SetValueChangedDelegate(delegate(IUIObject o) { editor.PlayPressed(); });
			editor.pauseMode = Build.Control<UIButton>("PauseMode", bar);
			editor.stopMode = Build.Control<UIButton>("StopMode", bar);
			editor.stopMode.SetValueChangedDelegate(delegate(IUIObject o) { ui.FadeInBlackTexture(true, false); });
		}

		// ---- pause, its questions, the tutorial, the notice, the visual helpers ----

		static Transform pauseGame, tutoGame, notification;

		/// <summary>A popup prefab of the pool with its text and named buttons.</summary>
		static GameObject Popup(string name, string text, out UIButton[] buttons, params string[] names)
		{
			GameObject go = Build.Prefab(null, name);
			Build.Text(name + "Text", go).Text = text;
			buttons = new UIButton[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				buttons[i] = Build.Control<UIButton>(names[i], go);
			}
			return go;
		}

		static T Mesh<T>(GameObject go) where T : Component
		{
			go.AddComponent<MeshFilter>();
			if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
			return go.AddComponent<T>();
		}

		/// <summary>The pause menu, restart and map questions, the tutorial question, the notice; the helpers on the prefabs.</summary>
		static void PausePrefabs()
		{
			UIButton[] buttons;
			GameObject go = Popup("RestartGame", "Restart the level?", out buttons, "ButtonYesRestart", "ButtonNoRestart");
			RestartGame restart = go.AddComponent<RestartGame>();
			restart.yesBtn = buttons[0];
			restart.noBtn = buttons[1];
			go = Popup("ToWorldMap", "Back to the world map?", out buttons, "ButtonYesToMap", "ButtonNoToMap");
			ToWorldMap map = go.AddComponent<ToWorldMap>();
			map.yesBtn = buttons[0];
			map.noBtn = buttons[1];
			go = Popup("PauseGame", "Pause", out buttons, "ButtonResume", "ButtonRestart", "ButtonOptionsPause", "ButtonMap");
			PauseGame pause = go.AddComponent<PauseGame>();
			pause.resumeButton = buttons[0];
			pause.restartButton = buttons[1];
			pause.optionsButton = buttons[2];
			pause.mapButton = buttons[3];
			pause.spawnToRestart = restart.transform;
			pause.spawnToWorldMap = map.transform;
			pause.spawnToOptions = MenuScene.options;
			pauseGame = go.transform;
			go = Popup("TutoGame", "Show the tutorial?", out buttons, "ButtonYesTuto", "ButtonNoTuto");
			TutoGame tuto = go.AddComponent<TutoGame>();
			tuto.yesBtn = buttons[0];
			tuto.noBtn = buttons[1];
			tutoGame = go.transform;
			go = Popup("Notification", "", out buttons, "ButtonOKNotification");
			go.AddComponent<Notification>().btnOK = buttons[0];
			notification = go.transform;
			foreach (string name in new string[] { "Stone", "Wood", "Tree" })
			{
				Mesh<ParticleLayer>(Build.Prefab("Particle/Sparkle " + name, "Sparkle " + name)).gameObject.AddComponent<ParticleEmitter>();
			}
			// A building's base under everything, its build timer above, never flipped nor turned.
			foreach (string name in paletteBuildings)
			{
				GameObject building = (GameObject)Resources.Load("LevelEditor/Building/" + name);
				Mesh<BottomLayer>(Build.Object(name + "Base", building));
				GameObject timer = Build.Object(name + "Timer", building, 0f, 6f, 0f);
				Mesh<TimerLayer>(timer);
				timer.AddComponent<PreventFlipTimer>();
				timer.AddComponent<PreventTimerRotation>();
			}
			foreach (string name in new string[] { "Worker", "Wizard", "Goblin", "Witch" })
			{
				Transform character = ((GameObject)Resources.Load(name)).transform;
				character.Find("Shadow").gameObject.AddComponent<PreventShadowRotation>();
				character.Find("Sfx").gameObject.AddComponent<AnimationEffect>();
			}
			GameObject star = (GameObject)Resources.Load("UpgradeStarNotice");
			star.AddComponent<UpperLayer>();
			foreach (Transform child in star.transform) child.gameObject.AddComponent<MeshFilter>();
		}

		/// <summary>The pause button, the tutorial's popup (Next, Skip), arrow, highlight and mask, and an object for the subtitles and IUITest.</summary>
		static void PauseObjects(UserInterface ui)
		{
			ui.spawnPauseGame = pauseGame;
			ui.spawnTutoGame = tutoGame;
			ui.spawnNotification = notification;
			ui.menuPauseBtn.SetValueChangedDelegate(ui.PausePressed);
			GameObject go = Build.Object("Tutorial", ui.gameObject, 0f, 0f, -30f);
			ui.tutorialPopup = Build.Object("TutorialPopup", go);
			Build.Text("TutorialText", ui.tutorialPopup);
			Build.Control<UIButton>("ButtonNextTutorial", ui.tutorialPopup).SetValueChangedDelegate(ui.TutorialClicked);
			Build.Control<UIButton>("ButtonSkipTutorial", ui.tutorialPopup).SetValueChangedDelegate(ui.TutorialClicked);
			ui.tutorialArrow = Mesh<UpperLayer>(Build.Object("TutorialArrow", go)).gameObject;
			ui.tutorialHighlight = Mesh<EffectLayer>(Build.Object("TutorialHighlight", go)).gameObject;
			SetRenderQueue mask = Mesh<SetRenderQueue>(Build.Object("TutorialMask", go, 0f, 0f, 10f));
			mask.queue = 5000;
			mask.queues = new int[] { 5000 };
			ui.tutorialMask = mask.gameObject;
			foreach (Transform child in go.transform) child.gameObject.SetActive(false);
			GameObject helpers = Build.Object("Helpers");
			helpers.AddComponent<TextSubtitle>();
			helpers.AddComponent<IUITest>();
		}

		// ---- play: the produced item, the magnet's effect, the achievement notice, "click to start" ----

		static Transform directFood, effectMagnet, achievement;

		static void PlayPrefabs()
		{
			GameObject root = Build.Prefab(null, "SpawnFood");
			root.tag = "Spawn";
			GameObject item = Build.Object("DirectFood", root);
			item.layer = 8;
			item.AddComponent<MeshRenderer>();
			item.AddComponent<UIButton>();
			item.AddComponent<BlockBehaviour>();
			item.AddComponent<ResourceDummy>();
			Box(item, 3f);
			Clips(item, false, "SpawnItem", "SpawnItem2").wrapMode = WrapMode.Once;
			item.AddComponent<SpawnItemBehavior>();
			Part<UIButton>("DirectFoodBase", item).Hide(true);
			directFood = root.transform;
			effectMagnet = Part<PackedSprite>("EffectMagnet", Build.Prefab(null, "EffectMagnetRoot")).transform;
			UIButton[] none;
			achievement = Popup("Achievement", "", out none).transform;
		}

		static void PlayObjects(UserInterface ui)
		{
			GameObject.Find("LevelEditor").GetComponent<LevelEditor>().spawnDirectItem = new Transform[] { directFood };
			ui.spawnEffectMagnet = effectMagnet;
			ui.spawnAchievement = achievement;
			ui.clickToStart = Build.Control<UIButton>("ClickToStart", ui.gameObject);
			ui.clickToStart.Text = "Click to start";
		}
	}
}
