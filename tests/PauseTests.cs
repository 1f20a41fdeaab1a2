// Pause, restart and back to the map; the tutorial and its steps; the subtitles.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PauseTests
	{
		// A new player on level 1, past the objectives and "click to start".
		static List<string> ToLevel1()
		{
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			c.AddRange(new string[] { "click Play_Button_MainMenu", "wait 1", "click ButtonGameLevel1", "wait 3", "click DotLevel1", "wait 0.5",
				"click PlayButton", "wait 5", "click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1" });
			return c;
		}

		static List<string> Levels(GameRun run)
		{
			return run.Lines.FindAll(delegate(string l) { return l.StartsWith("level:"); });
		}

		[Fact]
		public void PauseResumesRestartsOpensOptionsAndGoesBackToTheMapAndNoLastsThroughAProgramRestart()
		{
			List<string> c = ToLevel1();
			c.AddRange(new string[] { "click ButtonNoTuto", "wait 1",
				"key Escape", "wait 1", "show PauseGame", "click ButtonResume", "wait 1", "show PauseGame",
				"click MenuPause", "wait 1", "click ButtonOptionsPause", "wait 1", "show Options", "click ButtonCancelOptions", "wait 1",
				"key Escape", "wait 1", "show PauseGame",
				"key Escape", "wait 1", "click ButtonRestart", "wait 1", "click ButtonYesRestart", "wait 6", "show TutoGame",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1",
				"click MenuPause", "wait 1", "click ButtonMap", "wait 1", "click ButtonYesToMap", "wait 4" });
			GameRun run = new GameRun().Play(c.ToArray());
			List<string> shows = run.Lines.FindAll(delegate(string l) { return l.StartsWith("PauseGame:") || l.StartsWith("Options:"); });
			Assert.Equal(4, shows.Count);
			Assert.Contains("active=yes", shows[0]);
			Assert.Contains("active=no", shows[1]);
			Assert.Contains("active=yes", shows[2]);
			Assert.Contains("active=no", shows[3]);
			List<string> levels = Levels(run);
			Assert.Equal(new string[] { "level: LevelEditor", "level: Loading", "level: LevelEditor", "level: Loading", "level: WorldMap" },
				levels.GetRange(levels.Count - 5, 5).ToArray());
			// No was saved: the restarted level does not ask again, nor after a restart of the program.
			Assert.True(run.Has("error: show TutoGame: no object named TutoGame"));
			Assert.DoesNotContain(run.Lines, delegate(string l) { return l.Contains("Exception"); });
			run.Play("wait 12", "click Play_Button_MainMenu", "wait 8", "click DotLevel1", "click PlayButton", "wait 6",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "show TutoGame");
			Assert.True(run.Has("level: LevelEditor") && run.Has("error: show TutoGame: no object named TutoGame"));
		}

		[Fact]
		public void ANewPlayersFirstLevelWalksTheTutorialAndASkipLastsThroughARestart()
		{
			List<string> c = ToLevel1();
			c.AddRange(new string[] { "show TutoGame", "click ButtonYesTuto", "wait 1", "show TutorialText", "show TutorialMask",
				"click ButtonNextTutorial", "wait 1", "show TutorialText", "show TutorialPopup", "show TutorialHighlight",
				"click ButtonNextTutorial", "wait 1", "show TutorialPopup", "click ButtonSkipTutorial", "wait 1", "show TutorialPopup",
				"key Escape", "wait 1", "click ButtonRestart", "wait 1", "click ButtonYesRestart", "wait 6",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "show TutoGame" });
			GameRun run = new GameRun().Play(c.ToArray());
			Assert.Contains("active=yes", run.Line("TutoGame:"));
			List<string> texts = run.Lines.FindAll(delegate(string l) { return l.StartsWith("TutorialText:"); });
			Assert.Contains("text=\"TUTORIAL_1_1\"", texts[0]);
			Assert.Contains("text=\"TUTORIAL_1_2\"", texts[1]);
			Assert.Contains("scale=(1424.00, 768.00, 1.00)", run.Line("TutorialMask:"));
			List<string> popups = run.Lines.FindAll(delegate(string l) { return l.StartsWith("TutorialPopup:"); });
			Assert.Contains("active=yes position=(-245.00, -40.00", popups[0]);
			Assert.Contains("active=yes position=(188.00, -50.00", popups[1]);
			Assert.Contains("active=no", popups[2]);
			Assert.Contains("position=(0.00, -123.00", run.Line("TutorialHighlight:"));
			Assert.True(run.Has("error: show TutoGame: no object named TutoGame"));
		}

		// ---- in-process: a fresh engine on the example's level scene ----

		static Example.Host Open(int level)
		{
			Example.Host host = new Example.Host(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = null;
			GlobalDefines.Instance.GameStatus = GameStatus.Editor;
			GlobalDefines.Instance.SkipTutorial = false;
			Time.timeScale = 1f;
			host.Run("open LevelEditor");
			host.Run("wait 1");
			// The editor opens its first level; the level under test is set after.
			GlobalDefines.Instance.NowLevel = level;
			return host;
		}

		static bool Active(string name)
		{
			return GameObject.Find(name) != null;
		}

		[Fact]
		public void PauseStopsTheClocksAndResumeStartsThemWhereTheyWere()
		{
			Example.Host host = Open(5);
			GlobalDefines.Instance.OptionMode = OptionMode.MainMenu;
			host.Run("key Escape");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(OptionMode.Game, GlobalDefines.Instance.OptionMode);
			float glass = TimeHourGlassKeeper.time, speed = TimeSpeedKeeper.time;
			host.Run("wait 2");
			Assert.Equal(glass, TimeHourGlassKeeper.time);
			Assert.Equal(speed, TimeSpeedKeeper.time);
			// The pause button does nothing while paused.
			host.Run("click MenuPause");
			Assert.Equal(100, UserInterface.Instance.checkPauseSequence);
			host.Run("key Escape");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, EZAnimator.timeScale);
			Assert.False(Active("PauseGame"));
			host.Run("wait 1");
			Assert.True(TimeHourGlassKeeper.time > glass + 0.5f);
			// The pause menu back from the pool does not take the Escape that brought it.
			host.Run("key Escape");
			host.Run("wait 0.5");
			Assert.True(Active("PauseGame"));
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void EachQuestionGoesBackToThePauseMenuOnNoOrEscapeAndLeavesOnYes()
		{
			Example.Host host = Open(5);
			host.Run("key Escape");
			host.Run("wait 0.2");
			host.Run("click ButtonRestart");
			host.Run("wait 1");
			host.Run("key Escape");
			host.Run("wait 1");
			Assert.False(Active("RestartGame"));
			Assert.True(Active("PauseGame"));
			host.Run("click ButtonMap");
			host.Run("wait 1");
			host.Run("click ButtonNoToMap");
			host.Run("wait 1");
			Assert.False(Active("ToWorldMap"));
			Assert.Equal(0f, Time.timeScale);
			// Back in the pause menu, Escape resumes.
			host.Run("key Escape");
			Assert.False(Active("PauseGame"));
			Assert.Equal(1f, Time.timeScale);

			host.Run("key Escape");
			host.Run("wait 0.2");
			host.Run("click ButtonRestart");
			host.Run("wait 1");
			host.Run("click ButtonYesRestart");
			Assert.Equal("LevelEditor", GlobalDefines.Instance.LevelToLoad);
			Assert.Equal(1f, Time.timeScale);
			host.Run("wait 5");
			Assert.Equal(2, EngineHost.Lines.FindAll(delegate(string l) { return l == "level: LevelEditor"; }).Count);

			host.Run("key Escape");
			host.Run("wait 0.2");
			host.Run("click ButtonMap");
			host.Run("wait 1");
			host.Run("key Return");
			Assert.Equal("WorldMap", GlobalDefines.Instance.LevelToLoad);
		}

		[Fact]
		public void TutorialStepsFollowTheLevelAndSkipStopsThem()
		{
			Example.Host host = Open(2);
			UserInterface ui = UserInterface.Instance;
			ui.ShowTutorial(1, Vector3.zero, Vector3.zero, Vector3.zero, new Vector3(1424, 768, 0));
			Assert.Equal(0f, TimeHourGlassKeeper.timescale);
			int[] steps = new int[3];
			for (int i = 0; i < 3; i++)
			{
				host.Run("click ButtonNextTutorial");
				host.Run("wait 0.5");
				steps[i] = ui.idxTuto;
			}
			Assert.Equal(new int[] { 2, 3, 4 }, steps);
			Assert.Equal(new Vector3(54, 76, 0), ui.tutorialPopup.transform.localPosition);
			Assert.False(ui.tutorialHighlight.activeSelf);
			// The last step's Next closes it; the timer runs again.
			host.Run("click ButtonNextTutorial");
			host.Run("wait 0.5");
			Assert.Equal(4, ui.idxTuto);
			Assert.False(ui.tutorialPopup.activeSelf);
			Assert.Equal(1f, TimeHourGlassKeeper.timescale);

			// Level 3's first step waits for the night.
			GlobalDefines.Instance.NowLevel = 3;
			ui.ShowTutorial(1, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.one);
			host.Run("click ButtonNextTutorial");
			host.Run("wait 0.5");
			Assert.Equal(1, ui.idxTuto);

			GlobalDefines.Instance.NowLevel = 1;
			ui.ShowTutorial(1, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.one);
			host.Run("click ButtonSkipTutorial");
			host.Run("wait 0.5");
			Assert.True(GlobalDefines.Instance.SkipTutorial);
			Assert.Equal(1, ui.idxTuto);
			Assert.False(ui.tutorialPopup.activeSelf);
		}

		[Fact]
		public void OnlyLevelsOneToThreeAskAndNoKeepsTheTimerRunning()
		{
			Example.Host host = Open(4);
			UserInterface.Instance.sequence = 0;
			host.Run("wait 0.5");
			Assert.False(Active("TutoGame"));

			host = Open(3);
			ProfileStructure.playerName = new List<string> { "Ann" };
			ProfileStructure.numLastId = 0;
			SaveStructure.skipTutorial = false;
			UserInterface.Instance.sequence = 0;
			host.Run("wait 0.5");
			Assert.True(Active("TutoGame"));
			Assert.Equal(0f, TimeHourGlassKeeper.timescale);
			host.Run("click ButtonNoTuto");
			Assert.True(GlobalDefines.Instance.SkipTutorial);
			Assert.True(SaveStructure.skipTutorial);
			Assert.Equal(1f, TimeHourGlassKeeper.timescale);
			ProfileStructure.playerName = new List<string>();
			ProfileStructure.numLastId = -1;
		}

		[Fact]
		public void SubtitlesLoadTheirKeysAndAMissingFileSaysSo()
		{
			EngineHost.Reset(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = null;
			Assert.True(TextSubtitle.LoadSubtitle("developer"));
			Assert.Equal(3, TextSubtitle.GetCount());
			Assert.Equal("0.5", TextSubtitle.GetText("SUB_1", 1));
			Assert.Equal("Its people gather food and wood.", TextSubtitle.GetText("SUB_2", 3));
			// A key the file lacks is passed on as the list itself.
			Assert.Equal("NOPE", TextSubtitle.GetText("NOPE", 1));
			Assert.Null(TextSubtitle.GetText("NOPE", 2));

			Assert.False(TextSubtitle.LoadSubtitle("none"));
			Assert.Contains("[TextSubtitle] Movie/none file not found.", EngineHost.Lines);
			// The table of the last good load stays.
			Assert.Equal(3, TextSubtitle.GetCount());
		}
	}
}
