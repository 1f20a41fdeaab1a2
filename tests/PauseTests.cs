// Pause, restart and back to the map; the tutorial and its steps; the subtitles.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The first tests replay a new player's commands through GameRun and read its log. The rest
	/// open the level scene in-process and set the shared static state directly, which later tests
	/// in the same process see as well.
	/// </summary>
	public class PauseTests
	{
		// A new player on level 1, past the objectives and "click to start".
		static List<string> ToLevel1()
		{
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			// The mouse click at 500,300 is the click that starts the level once the objectives
			// notification is closed.
			c.AddRange(new string[] { "click Play_Button_MainMenu", "wait 1", "click ButtonGameLevel1", "wait 3", "click DotLevel1", "wait 0.5",
				"click PlayButton", "wait 5", "click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1" });
			return c;
		}

		static List<string> Levels(GameRun run)
		{
			// Returns the level-load lines in the order they were logged.
			return run.Lines.FindAll(delegate(string l) { return l.StartsWith("level:"); });
		}

		[Fact]
		public void PauseResumesRestartsOpensOptionsAndGoesBackToTheMapEachQuestionGoesBackOnNoOrEscapeAndNoLastsThroughARestart()
		{
			List<string> c = ToLevel1();
			// Escape opens the pause menu. Options from the pause menu is cancelled back to it,
			// then closed with Escape. The restart question is left with Escape, and the restart
			// is then confirmed. The map question is answered No, then Return accepts it.
			c.AddRange(new string[] { "click ButtonNoTuto", "wait 1",
				"key Escape", "wait 1", "show PauseGame", "click ButtonResume", "wait 1", "show PauseGame",
				"click MenuPause", "wait 1", "click ButtonOptionsPause", "wait 1", "show Options", "click ButtonCancelOptions", "wait 1",
				"key Escape", "wait 1", "show PauseGame",
				"key Escape", "wait 1", "click ButtonRestart", "wait 1", "key Escape", "wait 1", "show RestartGame", "show PauseGame",
				"click ButtonRestart", "wait 1", "click ButtonYesRestart", "wait 6", "show TutoGame",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1",
				"click MenuPause", "wait 1", "click ButtonMap", "wait 1", "click ButtonNoToMap", "wait 1", "show ToWorldMap", "show PauseGame",
				"click ButtonMap", "wait 1", "key Return", "wait 4" });
			GameRun run = new GameRun().Play(c.ToArray());
			List<string> shows = run.Lines.FindAll(delegate(string l) { return l.StartsWith("PauseGame:") || l.StartsWith("Options:"); });
			// In order: pause open, closed by Resume, options open, pause closed by Escape after
			// Cancel, then the pause menu again after the restart and map questions are declined.
			Assert.Equal(6, shows.Count);
			Assert.Contains("active=yes", shows[0]);
			Assert.Contains("active=no", shows[1]);
			Assert.Contains("active=yes", shows[2]);
			Assert.Contains("active=no", shows[3]);
			// Escape on the restart question and No on the map's go back to the pause menu.
			Assert.Contains("active=no", run.Line("RestartGame:"));
			Assert.Contains("active=yes", shows[4]);
			Assert.Contains("active=no", run.Line("ToWorldMap:"));
			Assert.Contains("active=yes", shows[5]);
			List<string> levels = Levels(run);
			// A restart reloads LevelEditor through Loading, and the confirmed map question loads
			// WorldMap through Loading.
			Assert.Equal(new string[] { "level: LevelEditor", "level: Loading", "level: LevelEditor", "level: Loading", "level: WorldMap" },
				levels.GetRange(levels.Count - 5, 5).ToArray());
			// No was saved: the restarted level does not ask again, nor after a restart of the program.
			Assert.True(run.Has("error: show TutoGame: no object named TutoGame"));
			Assert.DoesNotContain(run.Lines, delegate(string l) { return l.Contains("Exception"); });
			// The same save is played from a fresh start: the Play button reaches the map, the
			// level opens, and TutoGame is still never created.
			run.Play("wait 12", "click Play_Button_MainMenu", "wait 8", "click DotLevel1", "click PlayButton", "wait 6",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "show TutoGame");
			Assert.True(run.Has("level: LevelEditor") && run.Has("error: show TutoGame: no object named TutoGame"));
		}

		[Fact]
		public void ANewPlayersFirstLevelWalksTheTutorialAndASkipLastsThroughARestart()
		{
			List<string> c = ToLevel1();
			// Yes starts the tutorial. Each Next moves the text, mask, popup and highlight on to
			// the next step, and Skip hides the popup. The level is then restarted, and TutoGame
			// is looked for again.
			c.AddRange(new string[] { "show TutoGame", "click ButtonYesTuto", "wait 1", "show TutorialText", "show TutorialMask",
				"click ButtonNextTutorial", "wait 1", "show TutorialText", "show TutorialPopup", "show TutorialHighlight",
				"click ButtonNextTutorial", "wait 1", "show TutorialPopup", "click ButtonSkipTutorial", "wait 1", "show TutorialPopup",
				"key Escape", "wait 1", "click ButtonRestart", "wait 1", "click ButtonYesRestart", "wait 6",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "show TutoGame" });
			GameRun run = new GameRun().Play(c.ToArray());
			Assert.Contains("active=yes", run.Line("TutoGame:"));
			List<string> texts = run.Lines.FindAll(delegate(string l) { return l.StartsWith("TutorialText:"); });
			// texts[0] comes from the step after Yes and texts[1] from the step after the first
			// Next.
			Assert.Contains("text=\"Welcome! Your workers", texts[0]);
			Assert.Contains("text=\"Each job costs", texts[1]);
			Assert.Contains("scale=(1424.00, 768.00, 1.00)", run.Line("TutorialMask:"));
			List<string> popups = run.Lines.FindAll(delegate(string l) { return l.StartsWith("TutorialPopup:"); });
			// The popup moves between the first two steps, and after Skip it is inactive.
			Assert.Contains("active=yes position=(-245.00, -40.00", popups[0]);
			Assert.Contains("active=yes position=(188.00, -50.00", popups[1]);
			Assert.Contains("active=no", popups[2]);
			Assert.Contains("position=(0.00, -123.00", run.Line("TutorialHighlight:"));
			// The skip outlived the restart: no tutorial question was created on the restarted
			// level.
			Assert.True(run.Has("error: show TutoGame: no object named TutoGame"));
		}

		// ---- in-process: a fresh engine on the example's level scene ----

		static Example.Host Open(int level)
		{
			// GameStatus, SkipTutorial and Time.timeScale are static and survive between tests, so
			// each opening sets them back first.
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
			// GameObject.Find returns only active objects, so a pooled, deactivated menu counts as
			// absent.
			return GameObject.Find(name) != null;
		}

		[Fact]
		public void PauseStopsTheClocksAndResumeStartsThemWhereTheyWere()
		{
			Example.Host host = Open(5);
			// The option mode starts at MainMenu, so reading Game afterwards shows that the Escape
			// switched it.
			GlobalDefines.Instance.OptionMode = OptionMode.MainMenu;
			host.Run("key Escape");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(OptionMode.Game, GlobalDefines.Instance.OptionMode);
			// Both clocks are captured at the pause; with timeScale 0 they must not move over the
			// 2-second wait.
			float glass = TimeHourGlassKeeper.time, speed = TimeSpeedKeeper.time;
			host.Run("wait 2");
			Assert.Equal(glass, TimeHourGlassKeeper.time);
			Assert.Equal(speed, TimeSpeedKeeper.time);
			// The pause button does nothing while paused.
			host.Run("click MenuPause");
			// Clicking MenuPause while paused leaves checkPauseSequence at 100.
			Assert.Equal(100, UserInterface.Instance.checkPauseSequence);
			host.Run("key Escape");
			// Resume restores both Time.timeScale and EZAnimator.timeScale to 1.
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, EZAnimator.timeScale);
			Assert.False(Active("PauseGame"));
			host.Run("wait 1");
			// One second after the resume the hourglass has moved more than 0.5 past the paused
			// value, so it goes on from where it stopped.
			Assert.True(TimeHourGlassKeeper.time > glass + 0.5f);
			// The pause menu back from the pool does not take the Escape that brought it.
			host.Run("key Escape");
			host.Run("wait 0.5");
			// Half a second after the next Escape the pause menu is active and time is stopped
			// again.
			Assert.True(Active("PauseGame"));
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void OnlyLevelsOneToThreeAskAndNoKeepsTheTimerRunning()
		{
			Example.Host host = Open(4);
			// With NowLevel 4 and the sequence set back to 0, half a second brings no tutorial
			// question.
			UserInterface.Instance.sequence = 0;
			host.Run("wait 0.5");
			Assert.False(Active("TutoGame"));

			host = Open(3);
			// Level 3 asks only with a current player (names list with Ann, last id 0) and
			// skipTutorial unset in the save; while the question is up the hourglass timescale is
			// 0.
			ProfileStructure.playerName = new List<string> { "Ann" };
			ProfileStructure.numLastId = 0;
			SaveStructure.skipTutorial = false;
			UserInterface.Instance.sequence = 0;
			host.Run("wait 0.5");
			Assert.True(Active("TutoGame"));
			Assert.Equal(0f, TimeHourGlassKeeper.timescale);
			host.Run("click ButtonNoTuto");
			// No sets both the global flag and the saved one and puts the hourglass back to a
			// timescale of 1.
			Assert.True(GlobalDefines.Instance.SkipTutorial);
			Assert.True(SaveStructure.skipTutorial);
			Assert.Equal(1f, TimeHourGlassKeeper.timescale);
			// The static profile is emptied again so later tests start with no current player.
			ProfileStructure.playerName = new List<string>();
			ProfileStructure.numLastId = -1;
		}

		[Fact]
		public void SubtitlesLoadTheirKeysAndAMissingFileSaysSo()
		{
			// Reset gives a fresh engine folder, so the subtitle files are loaded from a clean
			// state.
			EngineHost.Reset(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = null;
			Assert.True(TextSubtitle.LoadSubtitle("developer"));
			Assert.Equal(3, TextSubtitle.GetCount());
			// GetText takes a key and an index into that key's entry.
			Assert.Equal("0.5", TextSubtitle.GetText("SUB_1", 1));
			Assert.Equal("Its people gather food and wood.", TextSubtitle.GetText("SUB_2", 3));
			// A key the file lacks is passed on as the list itself.
			Assert.Equal("NOPE", TextSubtitle.GetText("NOPE", 1));
			// For a missing key, index 1 returns the key and index 2 returns null.
			Assert.Null(TextSubtitle.GetText("NOPE", 2));

			// A missing file makes LoadSubtitle return false and log the not-found line.
			Assert.False(TextSubtitle.LoadSubtitle("none"));
			Assert.Contains("[TextSubtitle] Movie/none file not found.", EngineHost.Lines);
			// The table of the last good load stays.
			Assert.Equal(3, TextSubtitle.GetCount());
		}
	}
}
