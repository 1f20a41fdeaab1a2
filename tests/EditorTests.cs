// The level editor: the level scene opened on its own, placing, dragging, flipping and returning
// objects, the value buttons, the medal times, saving and loading a level.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test and calls Dispose after it, so every test ends
	/// with the level file removed. Open also calls Dispose, to clear what an earlier test left.
	/// </summary>
	public class EditorTests : IDisposable
	{
		// In-process the level file lies in the save folder of the process's first engine (GlobalSettings
		// keeps it): the tests here write it, and take it away after, for the shipped level.
		static string LevelFile
		{
			get { return GlobalSettings.Instance.FILE_LOCATION + "Level/level1.json"; }
		}

		public void Dispose()
		{
			if (File.Exists(LevelFile))
			{
				File.Delete(LevelFile);
			}
		}

		/// <summary>
		/// The first run edits and saves, and the second reopens the editor and reads the values
		/// back. Each right click at 900,700 closes the current edit mode before the next one, as
		/// the value test checks for the worker status.
		/// </summary>
		[Fact]
		public void EditorPlacesEditsAndSavesALevelThatTheNextRunLoads()
		{
			GameRun run = new GameRun().Play("open LevelEditor", "wait 1",
				"click BuildingsTab", "click Food", "mouse 0 623 484", "show Food", "click Food",
				"click ResourcesTab", "click PineTree", "mouse 2 400 300", "click PineTree",
				"click Food", "mouse 0 700 484", "click Food",
				"call LevelEditor EditBlock", "click Food", "call LevelEditor LeftFoodNeededClick", "call LevelEditor LeftPoisonClick", "mouse 1 900 700",
				"call LevelEditor EditObjective", "click Food", "call LevelEditor LeftEditObjectiveClick", "mouse 1 900 700",
				"call LevelEditor SetWorkerStatus", "click CharButton", "call LevelEditor LeftWorkerStatusClick", "mouse 1 900 700",
				"click TimeLimit", "type 120", "slide SilverLimit 0.25", "slide GoldLimit 0.5", "show SilverText", "show GoldText",
				"call LevelEditor SaveEditor");
			Assert.Contains("position=(11.25, 2.00, 9.75)", run.Line("Food:"));
			// The medal texts are the slider fractions of the typed limit: 0.25 and 0.5 of 120
			// give 30 and 60.
			Assert.Contains("text=\"30\"", run.Line("SilverText:"));
			Assert.Contains("text=\"60\"", run.Line("GoldText:"));
			Assert.DoesNotContain(run.Lines, delegate(string l) { return l.Contains("Exception"); });

			run.Play("open LevelEditor", "wait 1", "show Food", "show PineTree", "show Tree", "show TimeLimit", "show SilverText", "show GoldText",
				"call LevelEditor EditBlock", "click Food", "show TxtFoodNeeded", "show TxtPoison", "mouse 1 900 700",
				"call LevelEditor EditObjective", "click Food", "show TxtEditObjective", "mouse 1 900 700",
				"call LevelEditor SetWorkerStatus", "click CharButton", "show TxtWorkerStatus");
			Assert.Contains("position=(18.75, 2.00, 9.75)", run.Line("Food:"));
			Assert.Contains("position=(-11.25, 1.00, -8.25)", run.Line("PineTree:"));
			Assert.Contains("scale=(-1.00, 1.00, 1.00)", run.Line("PineTree:"));
			Assert.Contains("position=(21.00, 1.00, -9.00)", run.Line("Tree:"));
			Assert.Contains("text=\"120\"", run.Line("TimeLimit:"));
			Assert.Contains("text=\"30\"", run.Line("SilverText:"));
			Assert.Contains("text=\"60\"", run.Line("GoldText:"));
			// In the value test, one left click turns a 0 into 99 for a need, and a 0 into 1 for
			// poison and for the worker status. These saved values match that.
			Assert.Contains("text=\"99\"", run.Line("TxtFoodNeeded:"));
			Assert.Contains("text=\"1\"", run.Line("TxtPoison:"));
			Assert.Contains("text=\"4\"", run.Line("TxtEditObjective:"));
			Assert.Contains("text=\"1\"", run.Line("TxtWorkerStatus:"));
		}

		/// <summary>
		/// The commands Saves.Create builds are played first. The tree's start level is then set
		/// with one left click. Three clicks on the tree, 15 seconds apart, must add up to 30 wood
		/// without any exception.
		/// </summary>
		[Fact]
		public void ATreeGivenAStartLevelInTheEditorIsGatheredOnceForEachStageInTheTry()
		{
			GameRun run = new GameRun().Play(Saves.Create(Saves.Boot(), "Ann", false).ToArray());
			run.Play("open LevelEditor", "wait 1", "call LevelEditor SetMaxUpgrade", "click Tree", "call LevelEditor LeftStartLevelClick", "mouse 1 900 700",
				"click PlayMode", "wait 2", "click ButtonOKNotification", "wait 0.5", "mouse 0 500 300", "wait 0.5",
				"click Tree", "wait 15", "click Tree", "wait 15", "click Tree", "wait 15", "show WoodValue");
			Assert.Contains("text=\"30\"", run.Line("WoodValue:"));
			Assert.DoesNotContain(run.Lines, delegate(string l) { return l.Contains("Exception"); });
		}

		// ---- in-process: a fresh engine on the example's scenes ----

		Example.Host Open(string levelJson, int multiplier)
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Example.Host host = new Example.Host(folder);
			EngineHost.Output = null;
			// The editor mode is reset before the scene opens, so that each test starts with no
			// edit mode.
			GlobalDefines.Instance.EditorMode = EditorMode.None;
			Dispose();
			if (levelJson != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(LevelFile));
				// Item writes single quotes so that it can be built as a plain C# string; here
				// they become the double quotes JSON needs.
				File.WriteAllText(LevelFile, levelJson.Replace('\'', '"'));
			}
			host.Run("open LevelEditor");
			// The private multiplier is set between opening the scene and the wait that follows.
			// The load test relies on this: at a multiplier of 2 it expects x 3, z 5 to land at 6
			// and 10.
			typeof(LevelEditor).GetField("multiplier", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("LevelEditor").GetComponent<LevelEditor>(), multiplier);
			host.Run("wait 1");
			return host;
		}

		/// <summary>
		/// For example, Item("Building", "House", 3, 5, -2, 3) gives
		/// {'part':'Building','name':'House','x':3,'z':5,'scaleX':-2,'setObjective':3}.
		/// </summary>
		static string Item(string part, string name, int x, int z, int scaleX, int objective)
		{
			return "{'part':'" + part + "','name':'" + name + "','x':" + x + ",'z':" + z + ",'scaleX':" + scaleX + ",'setObjective':" + objective + "}";
		}

		/// <summary>
		/// Runs the same editor method as many separate commands, one click each.
		/// </summary>
		static void Call(Example.Host host, string method, int times)
		{
			for (int i = 0; i < times; i++)
			{
				host.Run("call LevelEditor " + method);
			}
		}

		/// <summary>
		/// Positions come back as Vector3's two-decimal text, such as "(6.00, 4.00, 10.00)". A name
		/// with no active object makes Find return null, and this line then throws.
		/// </summary>
		static string At(string name)
		{
			return GameObject.Find(name).transform.position.ToString();
		}

		/// <summary>
		/// Any logged line that mentions an exception fails the test, even if it was only logged
		/// and not thrown.
		/// </summary>
		static void NoErrors()
		{
			Assert.DoesNotContain(EngineHost.Lines, delegate(string l) { return l.Contains("Exception"); });
		}

		/// <summary>
		/// Reads the label a value button writes to; SetText below plants a value, or a non-number,
		/// for the next click to step from.
		/// </summary>
		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<SpriteText>().Text;
		}

		static void SetText(string name, string text)
		{
			GameObject.Find(name).GetComponent<SpriteText>().Text = text;
		}

		[Fact]
		public void ValueButtonsKeepTheirRangesAndWrapAround()
		{
			Example.Host host = Open(null, 1);
			host.Run("call LevelEditor EditBlock");
			host.Run("click House");
			BlockBehaviour house = GameObject.Find("House").GetComponent<BlockBehaviour>();
			// Every need and gift: 0 wraps to 99, a label that is no number counts as 99.
			foreach (string value in new string[] { "WorkerNeeded", "FoodNeeded", "WoodNeeded", "GoldNeeded", "StoneNeeded", "ManaNeeded", "Give", "Give2" })
			{
				SetText("Txt" + value, "0");
				Call(host, "Left" + value + "Click", 1);
				Assert.Equal("99", Text("Txt" + value));
				SetText("Txt" + value, "x");
				Call(host, "Left" + value + "Click", 1);
				Assert.Equal("98", Text("Txt" + value));
			}
			// Every value in the loop ended on "x" stepped left, so the block fields also hold 98.
			// This shows that the labels feed the block.
			Assert.Equal(98, house.workerNeeded);
			Assert.Equal(98, house.woodNeeded);
			Assert.Equal(98, house.gives2);
			// Poison toggles between 0 and 1 on the left button, and hidden flips on either
			// button.
			Call(host, "LeftPoisonClick", 1);
			Assert.Equal(1, house.poison);
			Call(host, "LeftPoisonClick", 1);
			Assert.Equal(0, house.poison);
			Call(host, "RightHiddenClick", 1);
			Assert.True(house.hidden);
			Call(host, "RightHiddenClick", 1);
			Assert.False(house.hidden);
			Call(host, "LeftHiddenClick", 1);
			Assert.True(house.hidden);

			// The maximum upgrade runs 1..3, the start level 0..3; a bad label steps from 1 (right) or 3 (left).
			host.Run("mouse 1 900 700");
			host.Run("call LevelEditor SetMaxUpgrade");
			host.Run("click House");
			Assert.Equal("1", Text("TxtMaxUpgrade"));
			// Three right clicks from 1 go to 2, then 3, then back to 1. One left click from 1
			// wraps to 3, and "x" stepped left gives 2.
			Call(host, "RightMaxUpgradeClick", 3);
			Assert.Equal(1, house.maxUpgrade);
			Call(host, "LeftMaxUpgradeClick", 1);
			Assert.Equal(3, house.maxUpgrade);
			SetText("TxtMaxUpgrade", "x");
			Call(host, "LeftMaxUpgradeClick", 1);
			Assert.Equal(2, house.maxUpgrade);
			// A left click here gives 3, and a right click from 3 wraps to 0. Then "x" stepped
			// right gives 2.
			Call(host, "LeftStartLevelClick", 1);
			Assert.Equal(3, house.startLevel);
			Call(host, "RightStartLevelClick", 1);
			Assert.Equal(0, house.startLevel);
			SetText("TxtStartLevel", "x");
			Call(host, "RightStartLevelClick", 1);
			Assert.Equal(2, house.startLevel);

			// The objective runs 0..4 and retags the "Objective" child.
			host.Run("mouse 1 900 700");
			host.Run("call LevelEditor EditObjective");
			host.Run("click House");
			Assert.Equal("1", Text("TxtEditObjective"));
			// Two left clicks from 1 give 0 and then wrap to 4, which tags the child Objective4. A
			// right click from 4 wraps to 0, which tags it NotObjective.
			Call(host, "LeftEditObjectiveClick", 2);
			Assert.Equal(4, house.setObjective);
			Assert.Equal("Objective4", house.transform.Find("Objective").tag);
			Call(host, "RightEditObjectiveClick", 1);
			Assert.Equal(0, house.setObjective);
			Assert.Equal("NotObjective", house.transform.Find("Objective").tag);

			// A worker is free (0) or trapped (1).
			host.Run("mouse 1 900 700");
			host.Run("call LevelEditor SetWorkerStatus");
			host.Run("click CharButton");
			// The status buttons flip the first worker in the editor's list. The editor stays in
			// Worker mode until the right click at 900,700 ends it.
			CharacterBehavior worker = LevelEditor.Instance.worker[0];
			Call(host, "RightWorkerStatusClick", 1);
			Assert.Equal(CharStatus.Trapped, worker.charStatus);
			Call(host, "RightWorkerStatusClick", 1);
			Assert.Equal(CharStatus.Idle, worker.charStatus);
			Call(host, "LeftWorkerStatusClick", 1);
			Assert.Equal(CharStatus.Trapped, worker.charStatus);
			Assert.Equal(EditorMode.Worker, GlobalDefines.Instance.EditorMode);
			host.Run("mouse 1 900 700");
			Assert.Equal(EditorMode.None, GlobalDefines.Instance.EditorMode);

			// The level to change to wraps from 1 to the last stage.
			Call(host, "LeftClickLvl", 1);
			// The test takes the last stage to be 45.
			Assert.Equal("45", Text("TxtLvlToChange"));
		}

		[Fact]
		public void LoadDataScalesPlacesMirrorsAndTagsTheSavedItems()
		{
			// The multiplier of 2 doubles the house's position and scale: x 3, z 5 gives 6 and 10,
			// and scaleX -2 gives a local x scale of -4.
			string json = "{'editor':[" + Item("Building", "House", 3, 5, -2, 3) + "," + Item("Resource", "BlockBigGold", 1, 1, 1, 0) + ","
				+ Item("Resource", "Tree", 2, 2, -2, 0) + "," + Item("Resource", "Stone", 4, 4, 0, 0) + "," + Item("Resource", "Fairy", 1, 1, 1, 0) + ","
				+ Item("Worker", "Worker", 1, 1, 0, 0) + "],'timeForDayAndNight':'d60'}";
			Example.Host host = Open(json, 2);
			Transform house = GameObject.Find("House").transform;
			Assert.Equal("(6.00, 4.00, 10.00)", At("House"));
			Assert.Equal(-4f, house.localScale.x);
			Assert.Equal("Objective3", house.Find("Objective").tag);
			Assert.Equal("(2.00, 30.00, 2.00)", At("BlockBigGold"));
			// Resources keep only the sign of the saved scale.
			Assert.Equal("(-1.00, 1.00, 1.00)", GameObject.Find("Tree").transform.localScale.ToString());
			Assert.Equal("(1.00, 1.00, 1.00)", GameObject.Find("Stone").transform.localScale.ToString());
			Assert.Equal("NotObjective", GameObject.Find("Stone").transform.Find("Objective").tag);
			// Fairies are not scaled by the multiplier; workers are.
			Assert.Equal("(1.00, 1.00, 1.00)", At("Fairy"));
			Assert.Equal("(2.00, 2.00, 2.00)", At("Worker"));
			// No worker house: the level cannot be tried.
			Assert.False(LevelEditor.Instance.playMode.controlIsEnabled);
			NoErrors();
		}

		[Fact]
		public void DraggedObjectsSnapToTheGridAtTheirHeightFlipAndGoBack()
		{
			// A drop with button 0 at 500,378 puts the gold block on the grid at its own height of
			// 15. Button 2 at the same point flips its x scale to -1. Picking it up again and
			// letting go at 300,300 must leave it where it stood.
			Example.Host host = Open(null, 1);
			host.Run("click ResourcesTab");
			host.Run("click BlockBigGold");
			host.Run("mouse 0 500 378");
			GameObject gold = GameObject.Find("BlockBigGold");
			Assert.Equal("(-1.50, 15.00, -0.75)", At("BlockBigGold"));
			host.Run("mouse 2 500 378");
			Assert.Equal(-1f, gold.transform.localScale.x);
			host.Run("click BlockBigGold");
			host.Run("mouse 0 300 300");
			Assert.Equal("(-1.50, 15.00, -0.75)", At("BlockBigGold"));

			// A character's button drags the character, on the ground.
			host.Run("call LevelEditor SpawnWorker");
			host.Run("mouse 0 530 400");
			Assert.Equal(2, LevelEditor.Instance.worker.Count);
			Assert.Equal("(1.50, 0.00, 1.50)", LevelEditor.Instance.worker[1].transform.position.ToString());
			// A right click sends it back: gone, and out of the list that is saved.
			host.Run("mouse 1 530 400");
			// The wait lets a frame end, because the stub's Destroy only takes objects away at the
			// end of a frame.
			host.Run("wait 0.1");
			Assert.Single(LevelEditor.Instance.worker);
			Assert.Equal(Vector3.zero, GameObject.Find("LeftPanel").transform.localPosition);

			// Sending back the worker house means the level can no longer be tried.
			Assert.True(LevelEditor.Instance.playMode.controlIsEnabled);
			// The worker house is sent back the same way. Once it is gone, the try control turns
			// off and Find no longer sees it.
			host.Run("click Worker1");
			host.Run("mouse 1 530 400");
			host.Run("wait 0.1");
			Assert.False(LevelEditor.Instance.playMode.controlIsEnabled);
			Assert.Null(GameObject.Find("Worker1"));
			NoErrors();
		}
	}
}
