// Playing a level: queue and pay, workers, ways, objectives, medals, progress, achievements.
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit creates a new instance for each test and calls Dispose after it, which restores the
	/// console output and deletes the level file the test wrote.
	/// </summary>
	public class PlayTests : IDisposable
	{
		Host host;
		/// <summary>
		/// Each Open overwrites this path, so Dispose deletes only the last file written.
		/// </summary>
		string levelFile;

		public void Dispose()
		{
			EngineHost.Output = Console.Out;
			if (levelFile != null) File.Delete(levelFile);
		}

		/// <summary>A level item as the level file keeps it.</summary>
		static string Item(string part, string name, float x, float z, int workers, int food, int wood, int give, int max, int start, int objective)
		{
			// The invariant culture keeps decimal points as dots, and the doubled braces print
			// literal braces. For example, Item("Resource","Tree",10,-9,1,5,0,10,0,0,1) gives
			// {'part':'Resource','name':'Tree','x':10,'z':-9,...,'needWorker':1,'needFood':5,'needWood':0,'give':10,...,'setObjective':1},
			// and its quotes are swapped for double ones in Open.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{{'part':'{0}','name':'{1}','x':{2},'z':{3},'scaleX':1,'needWorker':{4},'needFood':{5},'needWood':{6},'give':{7},'maxUpgrade':{8},'startLevel':{9},'setObjective':{10}}}",
				part, name, x, z, workers, food, wood, give, max, start, objective);
		}

		static string Worker(float x, float z)
		{
			return Item("Worker", "Worker", x, z, 0, 0, 0, 0, 0, 0, 0);
		}

		/// <summary>Player Ann plays the level (its file written first) from the map's way in, past the objectives and the click.</summary>
		void Play(int level, int food, int wood, params string[] items)
		{
			Open(level, food, wood, items);
			// After the objectives' OK, the click at 500,300 starts the level; the last 0.1 s lets
			// the first frame run.
			Run("click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 0.1");
		}

		void Open(int level, int food, int wood, params string[] items)
		{
			// Every Open starts a new host in a fresh temporary folder and loads Ann with game
			// level 1. It sets an empty table of 45 level statuses, demo status and the level
			// number before the scene opens.
			host = new Host(Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = null;
			GameRun.LoadPlayerAnn();
			SaveStructure.gameLevel = 1;
			SaveStructure.levelStatuses = new LevelStatus[45];
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			GlobalDefines.Instance.NowLevel = level;
			levelFile = GlobalSettings.Instance.FILE_LOCATION + "Level/level" + level + ".json";
			Directory.CreateDirectory(Path.GetDirectoryName(levelFile));
			// The level file gets the items, the starting food and wood, and the timer settings:
			// 60 s, silver at 0.5, gold at 0.8. Single quotes become double so the text is valid
			// JSON.
			File.WriteAllText(levelFile, ("{'editor':[" + string.Join(",", items) + "],'resourceDefaultValue':{'food':" + food + ",'wood':" + wood
				+ "},'timeForDayAndNight':'d60','timerLeft':60,'silverTimer':0.5,'goldTimer':0.8}").Replace('\'', '"'));
			// The SettingStructure prefab is instantiated before LevelEditor opens, so the scene
			// can use it from its start.
			UnityEngine.Object.Instantiate(Resources.Load("SettingStructure"));
			Run("open LevelEditor", "wait 2");
		}

		List<string> Run(params string[] commands)
		{
			// Remembering the line count first lets Run return only the lines these commands
			// logged.
			int from = EngineHost.Lines.Count;
			foreach (string c in commands) host.Run(c);
			return EngineHost.Lines.GetRange(from, EngineHost.Lines.Count - from);
		}

		static int Counter(string name)
		{
			return UserInterface.Instance.GetResource(name);
		}

		static GameObject Find(string name)
		{
			return GameObject.Find(name);
		}

		// A new player, timed, on the shipped level 1 from the world map, past the objectives and the click.
		static List<string> Level1(params string[] more)
		{
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			// After declining the tutorial, the tree and the stone are both queued; food and the
			// queue are shown at once, and the results after 30 s.
			c.AddRange(new string[] { "click Play_Button_MainMenu", "wait 1", "click ButtonGameLevel1", "wait 3", "click DotLevel1", "wait 0.5",
				"click PlayButton", "wait 5", "show NotificationText", "click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "click ButtonNoTuto", "wait 1",
				"click Tree", "click Stone", "show FoodValue", "show Queue", "wait 30", "show WoodValue", "show StoneValue", "show Tree", "show Stone" });
			c.AddRange(more);
			return c;
		}

		[Fact]
		public void AWorkerGathersTheTreeAndStoneInTurnThenUpgradingTheHouseWinsLevel1AndTheMapShowsItsMedalAndOpensLevel2()
		{
			GameRun run = new GameRun().Play(Level1("click House", "wait 3", "show Shadow", "show HouseTimer", "wait 11", "show Dot1", "show Dot2").ToArray());
			Assert.Contains("text=\"10\"", run.Line("FoodValue:"));
			Assert.Contains("active=yes", run.Line("Queue:"));
			// The chop sound comes before the hack sound, so the single worker did the tree first
			// and the stone second.
			Assert.True(run.Lines.FindIndex(delegate(string l) { return l.StartsWith("sound: chop"); }) < run.Lines.FindIndex(delegate(string l) { return l.StartsWith("sound: hack"); }));
			Assert.Contains("text=\"10\"", run.Line("WoodValue:"));
			Assert.Contains("text=\"10\"", run.Line("StoneValue:"));
			Assert.Contains("active=no", run.Line("Tree:"));
			Assert.Contains("active=no", run.Line("Stone:"));
			Assert.Equal("NotificationText: active=yes position=(0.00, 0.00, 0.00) text=\"House", run.Line("NotificationText:"));
			// The shadow and the work's timer keep their angle; the timer is drawn over the map.
			Assert.Contains("rotation=(30.00, 45.00, 0.00)", run.Line("Shadow:"));
			// The timer keeps the shadow's rotation, and its queue value is 6300.
			Assert.Contains("rotation=(30.00, 45.00, 0.00) queue=6300", run.Line("HouseTimer:"));
			// The gold win is logged before the last world-map load, which then shows Dot1 gold
			// and Dot2 open.
			Assert.True(run.IndexOf("level 1 won: Gold") < run.Lines.LastIndexOf("level: WorldMap"));
			Assert.EndsWith("texture=level_gold", run.Line("Dot1:"));
			Assert.EndsWith("texture=level_present", run.Line("Dot2:"));
		}

		static CharacterBehavior WorkerAt(int i)
		{
			return LevelEditor.Instance.worker[i];
		}

		static int Marks()
		{
			return GameObject.FindGameObjectsWithTag("Queue").Length;
		}

		[Fact]
		public void AClickPaysAndQueuesWhatCanBePaidAndARightClickRefundsTheItemsNotStarted()
		{
			Play(4, 30, 0, Item("Resource", "Tree", 10, -9, 1, 5, 0, 10, 0, 0, 1), Item("Resource", "Stone", 24, 9, 1, 5, 0, 10, 0, 0, 0),
				Item("Resource", "Bush", 10, 9, 1, 5, 0, 10, 0, 0, 0), Item("Building", "House", 0, 15, 1, 0, 10, 0, 1, 0, 1),
				Item("Building", "Worker1", -30, 0, 1, 0, 0, 0, 1, 0, 0), Worker(-24, -3));
			// Starting from 30 food: Tree, Stone and Bush cost 5 each (30 − 15 = 15). House needs
			// 10 wood and there is none, so it is not queued, and the second Stone click does not
			// charge again. The worker takes the Tree, so two items stay queued and three queue
			// marks show.
			Run("click Tree", "click Stone", "click Bush", "click House", "click Stone");
			Assert.Equal(15, Counter("Food"));
			Assert.Equal(3, Marks());
			Assert.Equal(2, LevelEditor.Instance.queueItem.Count);
			Assert.Equal(CharStatus.Walking_To_Building, WorkerAt(0).charStatus);
			// The right click refunds Stone and Bush (15 + 10 = 25), leaves only the Tree's mark,
			// and sets the Bush button back to normal.
			Run("mouse 1 500 300", "wait 0.1");
			Assert.Equal(25, Counter("Food"));
			Assert.Empty(LevelEditor.Instance.queueItem);
			Assert.Equal(1, Marks());
			Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Find("Bush").GetComponent<UIButton>().controlState);
			// Ten seconds later the Tree gives its 10 wood and is removed, and its mark goes with
			// it.
			Run("wait 10");
			Assert.Equal(10, Counter("Wood"));
			Assert.Null(Find("Tree"));
			Assert.Equal(0, Marks());
		}

		[Fact]
		public void ATwoWorkerItemWaitsForTheSecondWorkerThenBothWorkIt()
		{
			Play(45, 30, 0, Item("Resource", "BlockBigGold", -30, -20, 2, 10, 0, 20, 0, 0, 0), Item("Building", "House", 0, 15, 1, 0, 99, 0, 1, 0, 1),
				Worker(-40, 0), Worker(-10, -40));
			// BlockBigGold needs two workers, and both are counted as waiting for it after 1.5 s.
			Run("click BlockBigGold", "wait 1.5");
			Assert.Equal(2, Find("BlockBigGold").GetComponent<BlockBehaviour>().workerWaitingCount);
			Run("wait 1");
			Assert.Equal(CharStatus.WaitingToWork, WorkerAt(0).charStatus);
			// The nearer worker arrives and waits with processBuildingSequence 50 while the other
			// is still walking.
			Assert.Equal(50, WorkerAt(0).processBuildingSequence);
			Assert.Equal(CharStatus.Walking_To_Building, WorkerAt(1).charStatus);
			Run("wait 3");
			Assert.True(Find("BlockBigGold").GetComponent<BlockBehaviour>().isProcessing);
			// Once both are there the block is processing, and exactly one of the pair is marked
			// as helping.
			Assert.True(WorkerAt(0).isHelping != WorkerAt(1).isHelping);
			Run("wait 3.5");
			Assert.Equal(20, Counter("Gold"));
			Assert.Null(Find("BlockBigGold"));
			// The block gives 20 gold and is replaced by the object named BlockBigGold3.
			Assert.NotNull(Find("BlockBigGold3"));

			// A worker waiting at another two-worker item stays there when this one's pair is complete.
			Play(45, 30, 0, Item("Resource", "Tree", 40, 30, 2, 5, 0, 10, 0, 0, 0), Item("Resource", "Stone", 0, -20, 2, 5, 0, 10, 0, 0, 0),
				Item("Building", "House", 0, 15, 1, 0, 99, 0, 1, 0, 1), Worker(35, 30), Worker(30, 25), Worker(-44, -4));
			Run("click Tree", "click Stone", "wait 12");
			Assert.True(Find("Tree").GetComponent<BlockBehaviour>().isProcessing);
			Assert.Equal(CharStatus.WaitingToWork, WorkerAt(2).charStatus);
			Assert.Same(Find("Stone").GetComponent<UIButton>(), WorkerAt(2).buttonProcessItem);
		}

		// Four houses shut in the place.
		static IEnumerable<string> Walls(float x, float z)
		{
			// Places four 99-wood houses 5 units left, right, behind and in front of (x, z),
			// closing that spot in.
			return new string[] { Item("Building", "House", x - 5, z, 1, 0, 99, 0, 1, 0, 0), Item("Building", "House", x + 5, z, 1, 0, 99, 0, 1, 0, 0),
				Item("Building", "House", x, z - 5, 1, 0, 99, 0, 1, 0, 0), Item("Building", "House", x, z + 5, 1, 0, 99, 0, 1, 0, 0) };
		}

		[Fact]
		public void TheNearestWorkerWithAWayGoesAndWithNoWayTheItemIsRefunded()
		{
			List<string> items = new List<string>(Walls(30, -9));
			// The walled worker at (30,-9) is 10 from the Tree at (20,-9) but has no way out.
			// Worker 2 at (0,20) is about 35 away and worker 1 at (-30,20) about 58, so worker 2
			// goes.
			items.AddRange(new string[] { Worker(30, -9), Worker(-30, 20), Worker(0, 20), Item("Resource", "Tree", 20, -9, 1, 5, 0, 10, 0, 0, 1) });
			Play(4, 30, 0, items.ToArray());
			Run("click Tree", "wait 0.5");
			Assert.Equal(CharStatus.Walking_To_Building, WorkerAt(2).charStatus);
			Assert.Equal(CharStatus.Idle, WorkerAt(0).charStatus);
			Assert.Equal(CharStatus.Idle, WorkerAt(1).charStatus);

			items = new List<string>(Walls(30, -9));
			items.AddRange(new string[] { Worker(30, -9), Item("Resource", "Tree", 20, -9, 1, 5, 0, 10, 0, 0, 1) });
			Play(4, 30, 0, items.ToArray());
			// With only the walled worker, the click logs "no way", refunds the 5 food and leaves
			// no mark, and the worker stays where it was placed, at height 1.
			Assert.Contains("Worker: no way to Tree", Run("click Tree", "wait 0.5"));
			Assert.Equal(30, Counter("Food"));
			Assert.Equal(0, Marks());
			Assert.Equal(CharStatus.Idle, WorkerAt(0).charStatus);
			Assert.Equal(new Vector3(30, 1, -9), WorkerAt(0).transform.position);

			// With two idle workers too, the walled tree is refunded and the next item starts.
			items = new List<string>(Walls(20, -9));
			// Now the Tree is walled in and both workers are outside. The Tree is refunded and the
			// Stone keeps its charge (30 − 10 + 5 = 25) and its one mark, and a worker walks to
			// it.
			items.AddRange(new string[] { Worker(-30, 20), Worker(0, 20), Item("Resource", "Tree", 20, -9, 1, 5, 0, 10, 0, 0, 1), Item("Resource", "Stone", 0, -20, 1, 5, 0, 10, 0, 0, 0) });
			Play(4, 30, 0, items.ToArray());
			Assert.Contains("Worker: no way to Tree", Run("click Tree", "click Stone", "wait 1"));
			Assert.Equal(25, Counter("Food"));
			Assert.Equal(1, Marks());
			Assert.Empty(LevelEditor.Instance.queueItem);
			Assert.Contains(LevelEditor.Instance.worker, delegate(CharacterBehavior w) { return w.charStatus == CharStatus.Walking_To_Building; });
		}

		[Fact]
		public void AnUpgradedFoodBuildingMakesAnItemAWorkerFetchesForNothingAndTheNextOneComes()
		{
			// A start level of 2 names the building Food2; its processBuildingSequence of 100 is
			// checked before and after the work.
			Play(4, 0, 0, Item("Building", "Food", 0, 10, 1, 0, 10, 10, 3, 2, 0), Item("Building", "House", 20, 15, 1, 0, 99, 0, 1, 0, 1), Worker(-24, -3));
			BuildingDummy food = Find("Food2").GetComponent<BuildingDummy>();
			Assert.Equal(100, food.processBuildingSequence);
			// The item the building spawns points back to it.
			Assert.Same(food, food.refSpawnObject.refBuilding);
			Run("click DirectFood", "wait 4");
			Assert.Equal(0, Counter("Food"));
			Assert.Equal(100, food.processBuildingSequence);
			Run("wait 5");
			// The fetched item adds 20 food, and a new DirectFood is already there with the
			// building back at 100.
			Assert.Equal(20, Counter("Food"));
			Assert.True(Find("DirectFood") != null && food.processBuildingSequence == 100, "the next item");
			// In magnet mode the next item is collected in 2 s with no click, bringing food to 40.
			LevelEditor.Instance.isMagnetMode = true;
			Run("wait 2");
			Assert.Equal(40, Counter("Food"));
		}

		[Fact]
		public void AWorkerBuildsTheHouseUpItsStarShowsItAtItsMaximumItTakesNoMoreClicksTheWorkerHouseAddsAWorkerAndTheLastLevelIsWon()
		{
			// A used-up gold mine (stage 0) is an objective already met.
			Play(45, 0, 30, Item("Building", "House", 0, 15, 1, 0, 10, 0, 2, 0, 1), Item("Resource", "BlockBigGold0", -30, -20, 2, 10, 0, 20, 0, 0, 1), Worker(-24, -3));
			// Each upgrade costs 10 of the 30 wood. The first makes House1 with one star shown and
			// the level not yet won; the second makes House2 at its maximum of 2 and wins.
			Run("click House", "wait 8");
			BuildingDummy house = Find("House1").GetComponent<BuildingDummy>();
			Assert.Equal(1, house.upgradedLevel);
			Assert.False(UserInterface.Instance.isWin);
			Assert.False(house.refStar.upgradedStar[0].IsHidden());
			Assert.True(house.refStar.upgradedStar[1].IsHidden());
			Assert.Equal(20, Counter("Wood"));
			Run("click House1", "wait 8");
			Assert.Equal(2, Find("House2").GetComponent<BuildingDummy>().upgradedLevel);
			Assert.Equal(10, Counter("Wood"));
			// The two upgrades add 2 to the Builder count, and the first upgrade earned Building
			// Enthusiast.
			Assert.Equal(2, SaveStructure.achievementCount["19_Builder"]);
			Assert.Equal(1, SaveStructure.achievementCount["1_Building_Enthusiast"]);
			Assert.True(UserInterface.Instance.isWin);
			Assert.Equal(45, SaveStructure.levelNow);
			// With the sequence set back to 0, a click on the maxed House2 queues nothing.
			UserInterface.Instance.sequence = 0;
			Run("click House2");
			Assert.Empty(LevelEditor.Instance.queueItem);

			// The worker house's upgrade adds a worker, whose scripts start before they run.
			Play(4, 0, 0, Item("Building", "Worker1", -30, 0, 1, 0, 0, 0, 1, 0, 0), Worker(-24, -3));
			// The upgraded worker house adds a second worker, and the 6 s log no exception.
			List<string> lines = Run("click Worker1", "wait 6");
			Assert.Equal(2, LevelEditor.Instance.worker.Count);
			Assert.DoesNotContain(lines, delegate(string l) { return l.Contains("Exception"); });
		}

		[Fact]
		public void TheLevelWaitsForOkAndAClickThenTheTimerStepsDownAndTheWinKeepsTheBetterMedalAndEndsTheDemo()
		{
			// The demo's last level, won with gold before and an objective-free stone left.
			Open(7, 30, 0, Item("Resource", "Tree", 10, -9, 1, 5, 0, 10, 0, 0, 1), Item("Resource", "Stone", 24, 9, 1, 5, 0, 10, 0, 0, 0), Worker(-24, -3));
			SaveStructure.openedLevel = 7;
			SaveStructure.levelStatuses[6] = LevelStatus.Gold;
			GlobalDefines.Instance.ShowEndOfDemo = false;
			Run("click Tree", "wait 3");
			Assert.Equal(30, Counter("Food"));
			Assert.Equal(1f, TimerBehave.Instance.timer.Value);
			Run("click ButtonOKNotification", "wait 3");
			Assert.Equal(1f, TimerBehave.Instance.timer.Value);
			Run("mouse 0 500 300", "wait 14");
			// With 60 s, gold at 0.8 and silver at 0.5, 14 s leaves about 46/60 ≈ 0.77 of the
			// timer, so the score is Silver.
			Assert.Equal("Silver", TimerBehave.Instance.score);
			Assert.Contains("level 7 won: Silver", Run("click Tree", "wait 10"));
			Assert.True(UserInterface.Instance.isWin);
			// Index 6 is level 7. The earlier Gold stays over this Silver win, level 8 is opened,
			// the demo's end is flagged and the Silver Medal count becomes 1.
			Assert.Equal(LevelStatus.Gold, SaveStructure.levelStatuses[6]);
			Assert.Equal(8, SaveStructure.openedLevel);
			Assert.True(GlobalDefines.Instance.ShowEndOfDemo);
			Assert.Equal(1, SaveStructure.achievementCount["8_Silver_Medal"]);
			Assert.Contains("level: WorldMap", Run("wait 5"));
			// The flag is cleared so it does not carry into the next scene or test.
			GlobalDefines.Instance.ShowEndOfDemo = false;

			Play(4, 30, 0, Item("Resource", "Tree", 10, -9, 1, 5, 0, 10, 0, 0, 1), Worker(-24, -3));
			// 34 s leaves about 26/60 ≈ 0.43, under silver, so Bronze; after 40 s more the timer
			// has run out with sequence 300 and no win.
			Run("wait 34");
			Assert.Equal("Bronze", TimerBehave.Instance.score);
			Run("wait 40");
			Assert.Equal(300, TimerBehave.Instance.sequence);
			Assert.False(UserInterface.Instance.isWin);
		}

		[Fact]
		public void AWinBeforeAGoblinHoldsAnythingIsUntouchableAndTheLastLevelWonInGoldIsChampionAndLegendary()
		{
			Play(4, 30, 0, Item("Resource", "Tree", 10, -9, 1, 5, 0, 10, 0, 0, 1), Worker(-24, -3), Item("Goblin", "Goblin", 40, 30, 0, 0, 0, 0, 0, 0, 0));
			// Every level but level 4 (index 3) is Gold beforehand, so a gold win on level 4
			// completes the set.
			for (int i = 0; i < 45; i++) SaveStructure.levelStatuses[i] = (i == 3) ? LevelStatus.Present : LevelStatus.Gold;
			Assert.Contains("level 4 won: Gold", Run("click Tree", "wait 8"));
			// The Goblin never held anything before the win, which earns Untouchable along with
			// the two all-gold achievements.
			Assert.Equal(1, SaveStructure.achievement["20_Untouchable"]);
			Assert.Equal(1, SaveStructure.achievement["10_The_Champion"]);
			Assert.Equal(1, SaveStructure.achievement["11_You_Are_Legendary"]);
		}

		[Fact]
		public void AnAchievementIsEarnedOnceWhenItsCountReachesTheNumberInItsText()
		{
			// Calls the component straight, without a scene. English is loaded so the info texts
			// can be read, and both tables start empty.
			TextManager.LoadLanguage("English");
			ProfileStructure.numLastId = -1;
			SaveStructure.achievement = new Dictionary<string, int>();
			SaveStructure.achievementCount = new Dictionary<string, int>();
			UserInterface ui = new GameObject("UI").AddComponent<UserInterface>();
			// The first count of Building Enthusiast earns it at once.
			ui.AddAndCheckAchievement("1_Building_Enthusiast", "TROPHY_BUILDING_ENTHUSIAST_INFO");
			Assert.Equal(1, SaveStructure.achievement["1_Building_Enthusiast"]);
			// From 98, one call brings the count to 99 and earns nothing; the next brings it to
			// 100 and earns it.
			SaveStructure.achievementCount["19_Builder"] = 98;
			ui.AddAndCheckAchievement("19_Builder", "TROPHY_BUILDER_INFO");
			Assert.False(SaveStructure.achievement.ContainsKey("19_Builder"));
			ui.AddAndCheckAchievement("19_Builder", "TROPHY_BUILDER_INFO");
			Assert.Equal(1, SaveStructure.achievement["19_Builder"]);
			SaveStructure.achievement["19_Builder"] = 2;
			// Counting goes on after earning (101), and the earned value already set to 2 is left
			// as it is.
			ui.AddAndCheckAchievement("19_Builder", "TROPHY_BUILDER_INFO");
			Assert.Equal(101, SaveStructure.achievementCount["19_Builder"]);
			Assert.Equal(2, SaveStructure.achievement["19_Builder"]);
		}
	}
}
