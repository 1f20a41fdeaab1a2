// Playing a level with enemies: goblins and the witch, power-ups, day and night, teleports, mud, poison and
// frost, blocked paths, hover. In-process on the example's scenes and the second shipped level.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnemyTests
	{
		Example.Host host;

		static string ShippedLevel
		{
			get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Level", "level2.json")); }
		}

		/// <summary>The level scene on that level, in play (or tried from the editor), started: the objective's OK, the click.</summary>
		void Open(int level, bool play, string levelJson)
		{
			host = new Example.Host(Path.Combine(Path.GetTempPath(), "enemy-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = null;
			GlobalDefines.Instance.NowLevel = level;
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			GlobalDefines.Instance.SkipTutorial = true;
			GameRun.LoadPlayerAnn();
			TextManager.LoadLanguage("English");
			string file = GlobalSettings.Instance.FILE_LOCATION + "Level/level" + level + ".json";
			if (levelJson != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, levelJson);
			}
			host.Run("open LevelEditor");
			if (play)
			{
				UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.Instantiate(Resources.Load("SettingStructure")));
			}
			else
			{
				Run("wait 1", "click PlayMode");
			}
			Run("wait 2", "click ButtonOKNotification", "wait 0.5", "mouse 0 500 300", "wait 0.5");
			if (levelJson != null)
			{
				File.Delete(file);
			}
		}

		void Run(params string[] commands)
		{
			foreach (string c in commands) host.Run(c);
		}

		static GameObject Find(string name)
		{
			return GameObject.Find(name);
		}

		static CharacterBehavior Worker(int i)
		{
			return LevelEditor.Instance.worker[i];
		}

		static int Count(string key)
		{
			int count;
			SaveStructure.achievementCount.TryGetValue(key, out count);
			return count;
		}

		static void NoErrors()
		{
			Assert.DoesNotContain(EngineHost.Lines, delegate(string l) { return l.Contains("Exception"); });
		}

		[Fact]
		public void OnTheSecondLevelEnemiesComeTheWizardCuresAndWorkersCrossMudAndPortals()
		{
			Open(2, true, null);
			CharacterBehavior goblin = LevelEditor.Instance.goblin[0];
			Assert.False(goblin.characterSkin.enabled);
			Run("wait 17");
			// The goblin holds the pine tree: marked, and no click queues it.
			UIButton pine = Find("PineTree").GetComponent<UIButton>();
			Assert.True(goblin.characterSkin.enabled);
			Assert.True(pine.GetComponent<ResourceDummy>().enemyMarkThisTarget);
			Run("click PineTree");
			Assert.DoesNotContain(pine, LevelEditor.Instance.queueItem);
			// The witch froze the house; its way went over to the frozen one.
			GameObject frozen = Find("House1Frozen");
			Assert.Equal("Frozen", frozen.tag);
			Assert.Null(Find("House1"));
			Assert.NotNull(AIChecker.Instance.GetPath(frozen));

			// The wizard thaws the house, then cures the poisoned farm.
			Run("click House1Frozen", "click Food", "wait 16");
			Assert.Equal("Building", Find("House1").tag);
			Assert.Null(Find("House1Frozen"));
			GameObject food = Find("Food");
			Assert.Equal("Building", food.tag);
			Assert.Equal(0, food.GetComponent<BlockBehaviour>().poison);
			Assert.True(food.transform.Find("PoisonSprite").GetComponent<PackedSprite>().IsHidden());
			Assert.Equal(0, LevelEditor.Instance.wizardSequence);

			// A click sends the goblin home, where it vanishes and frees the tree.
			Run("click GoblinButton", "wait 3");
			Assert.Equal(goblin.startPosition, goblin.transform.position);
			Assert.False(goblin.characterSkin.enabled);
			Assert.False(pine.GetComponent<ResourceDummy>().enemyMarkThisTarget);
			Assert.True(pine.controlIsEnabled);
			Assert.Equal(1, Count("16_Shoo_Shoo"));
			Assert.Equal(1, Count("15_Goblins_Everywhere"));
			Assert.Equal(1, Count("18_No_Mercy"));
			Assert.Equal(2, Count("22_Good_Doer"));
			CharacterBehavior witch = LevelEditor.Instance.witch[0];
			Run("click WitchButton", "wait 8");
			Assert.Equal(witch.startPosition, witch.transform.position);
			Assert.False(witch.characterSkin.enabled);
			Assert.Equal(1, Count("17_Witch_Hunter"));

			// With the portals open, workers put on a pad go home; off it, the pads take them again: a
			// worker goes through them to the walled tree and back.
			Run("click PowerUpTeleport", "wait 0.5");
			foreach (CharacterBehavior w in LevelEditor.Instance.worker) w.transform.position = new Vector3(-15, 1, 9.75f);
			Run("wait 2");
			Assert.True(Worker(0).transform.position.x < -20 && Worker(1).transform.position.x < -20);
			Run("click Tree", "wait 3");
			Assert.Contains(LevelEditor.Instance.worker, delegate(CharacterBehavior w) { return w.transform.position.x > 35; });
			Run("wait 6");
			Assert.Null(Find("Tree"));
			Assert.True(Worker(0).transform.position.x < 0 && Worker(1).transform.position.x < 0);

			// Through the mud at half speed, then at full speed again.
			Run("click Bush");
			List<float> speeds = new List<float>();
			for (int i = 0; i < 100; i++)
			{
				Run("wait 0.1");
				foreach (CharacterBehavior w in LevelEditor.Instance.worker) speeds.Add(w.GetComponent<AIPathMod>().speed);
			}
			Assert.Contains(5f, speeds);
			Assert.Equal(10f, speeds[speeds.Count - 1]);
			Assert.Null(Find("Bush"));
			// The portals closed with their time and went back to the Item layer.
			Assert.All(GameObject.FindGameObjectsWithTag("Teleport"), delegate(GameObject pad) { Assert.Equal(LayerMask.NameToLayer("Item"), pad.layer); });
			NoErrors();
		}

		[Fact]
		public void EachPowerUpTurnsItsModeOnForItsTimeAndCountsOnce()
		{
			Open(2, true, null);
			LevelEditor editor = LevelEditor.Instance;
			string[] modes = { "SpeedUp", "BuildUp", "TimeController", "Freeze", "HourGlass", "Duplicate", "GoldFull", "Magnet", "DoubleProduction" };
			foreach (string mode in modes) Run("click PowerUp" + mode);
			Run("wait 0.5");
			Assert.Equal(1.5f, TimeSpeedKeeper.timescale);
			Assert.Equal(2f, TimeBuildKeeper.timescale);
			Assert.True(editor.isNightMode);
			Assert.Equal(0f, TimeFreezeKeeper.timescale);
			Assert.Equal(0f, TimeHourGlassKeeper.timescale);
			Assert.Equal(3, editor.worker.Count);
			Assert.NotNull(Find("BlockBigGold"));
			Assert.True(editor.isMagnetMode);
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Multiplier"));
			Assert.False(Find("PowerUpSpeedUp").GetComponent<UIButton>().controlIsEnabled);
			float timer = TimerBehave.Instance.timer.Value;
			Run("wait 5");
			// The hourglass holds the timer; frozen, the goblin does not come.
			Assert.Equal(timer, TimerBehave.Instance.timer.Value);
			Assert.False(editor.goblin[0].characterSkin.enabled);

			Run("wait 6");
			Assert.False(editor.goblin[0].characterSkin.enabled);
			Assert.Equal(1f, TimeSpeedKeeper.timescale);
			Assert.Equal(1f, TimeBuildKeeper.timescale);
			Assert.False(editor.isNightMode);
			Assert.Equal(1f, TimeFreezeKeeper.timescale);
			Assert.True(TimerBehave.Instance.timer.Value < timer);
			Assert.Equal(2, editor.worker.Count);
			Assert.False(editor.isMagnetMode || editor.isDuplicateMode || editor.isGoldFullMode);
			Assert.True(Find("PowerUpSpeedUp").GetComponent<UIButton>().controlIsEnabled);
			string[] keys = { "23_SpeedRunner", "24_Hard_Worker", "30_Its_Already_Midnight", "26_Freeze", "25_Time_Freezer", "31_The_Twins", "32_Golden_Touch", "29_Magneto", "27_OverProduction" };
			foreach (string key in keys) Assert.Equal(1, Count(key));
			// The goblin's wait ran only while it was not frozen.
			Run("wait 9");
			Assert.True(editor.goblin[0].characterSkin.enabled);
			NoErrors();
		}

		[Fact]
		public void TheTwinFinishesTheWorkItIsAtBeforeItGoes()
		{
			Open(2, true, null);
			Run("click PowerUpDuplicate", "wait 0.5");
			CharacterBehavior twin = Worker(2);
			Run("wait 1.5", "click Bush", "click Worker1", "click PineTree", "wait 9");
			// Its time is up while it works the pine tree: it goes only when the tree is done.
			Assert.DoesNotContain(twin, LevelEditor.Instance.worker);
			Assert.True(Find("PineTree").GetComponent<BlockBehaviour>().isProcessing);
			Run("wait 6");
			Assert.Null(Find("PineTree"));
			Assert.True(twin == null);
			NoErrors();
		}

		[Fact]
		public void TheFirstLevelsOfferNoPowerUpsAndAPortalNeedsAPair()
		{
			Open(1, true, null);
			Assert.True(Find("PowerUpSpeedUp").GetComponent<UIButton>().IsHidden());
			Open(2, true, ShippedLevel.Replace("\"Teleport\"", "\"Bush\""));
			Assert.False(Find("PowerUpSpeedUp").GetComponent<UIButton>().IsHidden());
			Assert.True(Find("PowerUpTeleport").GetComponent<UIButton>().IsHidden());
		}

		[Fact]
		public void TheScheduleSwitchesToNightAndBackAndTheTimeControllerWaitsForTheFade()
		{
			// The schedule runs from the third level on: the second level's layout saved as level 3.
			Open(3, true, ShippedLevel);
			LevelEditor editor = LevelEditor.Instance;
			UIButton controller = Find("PowerUpTimeController").GetComponent<UIButton>();
			Assert.False(editor.isNightMode);
			Run("wait 22.6");
			Assert.True(editor.isNightMode);
			Assert.False(controller.controlIsEnabled);
			Run("wait 1.5");
			Assert.True(controller.controlIsEnabled);
			Run("wait 22");
			Assert.False(editor.isNightMode);
			Run("wait 25");
			Assert.False(editor.isNightMode);
			NoErrors();
		}

		[Fact]
		public void ATryFromTheEditorMarksWhatNoWorkerReachesAndLaysTheWayThroughThePortals()
		{
			Open(1, false, ShippedLevel);
			LevelEditor editor = LevelEditor.Instance;
			Assert.DoesNotContain(editor.pathBlockedParent.GetComponentsInChildren<UIButton>(), delegate(UIButton b) { return b.name == "WrongMark"; });
			int points = editor.listOfPathPoint.Count;
			Assert.True(points >= 3);
			Assert.Equal("PathPoint1", editor.listOfPathPoint[0].name);
			Run("click PowerUpTeleport", "wait 0.5", "click Tree", "wait 5");
			Assert.True(editor.listOfPathPoint[0].IsHidden());
			Assert.False(editor.listOfPathPoint[points - 1].IsHidden());
			Assert.Equal(new Color(1, 0, 0, 1), editor.listOfPathPoint[points - 1].color);
			// A path point in the mud slows no one.
			editor.listOfPathPoint[points - 1].transform.position = Find("Mud").transform.position;
			Run("wait 0.1");
			NoErrors();

			// Without the portals the walled tree is out of reach.
			Open(1, false, ShippedLevel.Replace("\"Teleport\"", "\"Bush\""));
			UIButton[] marks = LevelEditor.Instance.pathBlockedParent.GetComponentsInChildren<UIButton>();
			Assert.Contains(marks, delegate(UIButton m) { return m.transform.position == Find("Tree").transform.position; });
			Assert.All(marks, delegate(UIButton m) { Assert.True(m.transform.position.x > 35, "marked outside the wall: " + m.transform.position); });
			Assert.Empty(LevelEditor.Instance.listOfPathPoint);
			NoErrors();
		}

		[Fact]
		public void ATrappedWorkerCountsAgainOnlyWhenItsWayHomeIsOpen()
		{
			Open(2, true, null);
			CharacterBehavior worker = Worker(1);
			int free = GlobalDefines.Instance.HaveWorker;
			worker.SetCharacterTrapped();
			worker.SetCharacterTrapped();
			Assert.Equal(free - 1, GlobalDefines.Instance.HaveWorker);
			Assert.Equal(1, Count("21_Oops"));
			// Walled in with the tree, it stays trapped.
			worker.transform.position = new Vector3(45, 1, 29);
			AIChecker.Instance.CheckPathAlreadyClear(worker, LevelEditor.Instance.workerHouseCheckPoint);
			Assert.Equal(CharStatus.Trapped, worker.charStatus);
			// A stone of the wall gone, the check frees it.
			foreach (GameObject stone in GameObject.FindGameObjectsWithTag("Resource"))
			{
				if (stone.name == "Stone" && stone.transform.position == new Vector3(48.75f, 1, 26.25f)) UnityEngine.Object.Destroy(stone);
			}
			Run("wait 0.1");
			LevelEditor.Instance.CheckTrappedWorker(LevelEditor.Instance.workerHouseCheckPoint);
			Run("wait 0.5");
			Assert.Equal(CharStatus.Idle, worker.charStatus);
			Assert.Equal(free, GlobalDefines.Instance.HaveWorker);
			Assert.Equal(1, Count("12_Road_Maintenance"));
			Assert.Equal(1, Count("13_No_Bumpy_Roads"));
		}

		[Fact]
		public void AFingerOverAnItemLightsItsButtonUntilItMovesOnOrTheSwipeEnds()
		{
			Open(2, true, null);
			// Switched off and on again, the hover still looks past the ground.
			HoldAndHover hover = UnityEngine.Object.FindObjectOfType<HoldAndHover>();
			hover.enabled = false;
			hover.enabled = true;
			UIButton bush = Find("Bush").GetComponent<UIButton>();
			Input.mousePosition = new Vector3(100, 100, 0);
			Input.SetKey(KeyCode.Mouse0, true);
			EngineHost.Frame();
			Vector3 p = bush.transform.position;
			for (int i = 0; i <= 5; i++)
			{
				Input.mousePosition = Vector3.Lerp(new Vector3(100, 100, 0), new Vector3(512 + 10 * p.x, 384 + 10 * p.z, 0), i / 5f);
				EngineHost.Frame();
			}
			Assert.Equal(UIButton.CONTROL_STATE.OVER, bush.controlState);
			// Straight on from the bush to a stone: the bush goes dark as the stone lights.
			UIButton stone = Array.Find(GameObject.FindGameObjectsWithTag("Resource"), delegate(GameObject g) { return g.transform.position == new Vector3(33.75f, 1, 20.25f); }).GetComponent<UIButton>();
			Input.mousePosition = new Vector3(512 + 10 * 33.75f, 384 + 10 * 20.25f, 0);
			EngineHost.Frame();
			Assert.Equal(UIButton.CONTROL_STATE.NORMAL, bush.controlState);
			Assert.Equal(UIButton.CONTROL_STATE.OVER, stone.controlState);
			Input.SetKey(KeyCode.Mouse0, false);
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.Equal(UIButton.CONTROL_STATE.NORMAL, stone.controlState);
		}
	}
}
