// The main-menu screens: Play with the game-level chooser, options, achievements, exit, labels,
// ads and the display-mode confirmation.
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test either replays text commands through a GameRun and checks the lines it logged and
	/// the values in its save files, or drives an in-process Example.Host and inspects live
	/// GameObjects.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Builds a run with the saved player Ann; the "platform" command is put before the
		/// commands from Saves.Create so that it is in force for the whole creation run.
		/// </summary>
		static GameRun WithPlayer(string platform)
		{
			GameRun run = new GameRun();
			// The empty obb file is written into the save folder before the first command is
			// played.
			Directory.CreateDirectory(Path.Combine(run.SaveFolder, "obb"));
			File.WriteAllText(Path.Combine(run.SaveFolder, "obb", "main.1.com.game.obb"), "");
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			c.Insert(0, "platform " + platform);
			return run.Play(c.ToArray());
		}

		[Fact]
		public void PlayAsksANewPlayerTheGameLevelAndResumesASavedLevel()
		{
			// A new player: pressing Play opens the game-level chooser, and choosing level 1 loads
			// the world map through the Loading scene.
			GameRun run = WithPlayer("desktop").Play("wait 12", "click Play_Button_MainMenu", "wait 1", "show ChooseGameLevel(Clone)", "click ButtonGameLevel1", "wait 3");
			Assert.Contains("active=yes", run.Line("ChooseGameLevel(Clone):"));
			List<string> levels = run.Lines.FindAll(delegate(string l) { return l.StartsWith("level:"); });
			// GetRange on the last three entries needs at least three level lines, so the
			// world-map load must be the last one logged.
			Assert.Equal(new string[] { "level: MainMenu", "level: Loading", "level: WorldMap" }, levels.GetRange(levels.Count - 3, 3).ToArray());
			Assert.Equal(1, Saves.Read<int>(run, "u_Ann.dat", "gameLevel"));
			Assert.Equal(1, Saves.Read<int>(run, "u_Ann.dat", "openedLevel"));

			// The same run is played again; with levelNow set to 4 the Play button skips the
			// chooser, so showing it logs a "no object named" error and the world map still loads.
			Saves.Write(run, "u_Ann.dat", "levelNow", 4);
			run.Play("wait 12", "click Play_Button_MainMenu", "wait 1", "show ChooseGameLevel(Clone)", "wait 2");
			Assert.True(run.Has("error: show ChooseGameLevel(Clone): no object named ChooseGameLevel(Clone)"));
			Assert.True(run.Has("level: WorldMap"));
		}

		[Fact]
		public void OptionsKeepVolumesOnOkAndPutThemBackOnCancel()
		{
			GameRun run = new GameRun().Play("wait 12", "click Options_Button_MainMenu", "wait 1", "slide Slider_Music_Volume 0.5",
				"slide Slider_Ambience_Volume 0.25", "slide Slider_Sound_Volume 0.75", "click ButtonOKOptions", "wait 1", "show Cursor",
				"click Options_Button_MainMenu", "wait 1", "slide Slider_Music_Volume 0.1", "key Escape", "wait 1", "show Options(Clone)",
				"click Options_Button_MainMenu", "wait 1", "slide Slider_Ambience_Volume 0.6", "key Return", "wait 1",
				"click Options_Button_MainMenu", "wait 1", "click ButtonCreditOptions", "wait 1", "key Escape", "wait 1", "show Credit", "show Options(Clone)",
				"click ButtonCreditOptions", "wait 1", "click Credit", "wait 1", "show Credit", "key Escape", "wait 1", "show Options(Clone)");
			// OK keeps music at 0.5, and the ambience track and the button sound are logged after
			// it, so all three follow the OK.
			int ok = run.IndexOf("music: BGM1 (volume 0.50)");
			Assert.True(ok > 0 && run.IndexOf("music: ambience_desert (volume 0.25)") > ok && run.IndexOf("sound: button_2") > ok);
			Assert.Contains("active=yes", run.Line("Cursor:"));
			int undo = run.IndexOf("music: BGM1 (volume 0.10)");
			// Escape after moving music to 0.10 logs the restored 0.50 on the very next line.
			Assert.True(undo > ok && run.Lines[undo + 1] == "music: BGM1 (volume 0.50)");
			Assert.Contains("active=no", run.Line("Options(Clone):"));
			// setting.dat holds the values confirmed with OK (music 0.5, sound 0.75) and the
			// ambience 0.6 confirmed later with Return, but not the music 0.1 that Escape dropped.
			Assert.Equal(0.5f, Saves.Read<float>(run, "setting.dat", "musicVolume"));
			Assert.Equal(0.75f, Saves.Read<float>(run, "setting.dat", "sfxVolume"));
			Assert.Equal(0.6f, Saves.Read<float>(run, "setting.dat", "environmentVolume"));
			Assert.True(Saves.Read<bool>(run, "setting.dat", "customCursor"));
			// Escape or a click closes the credits and gives the keys back to the options.
			List<string> shown = run.Lines.FindAll(delegate(string l) { return l.StartsWith("Credit:") || l.StartsWith("Options(Clone):"); });
			// Substring cuts each line at " position", so only the name and active state are
			// compared; every matched line must contain " position", or Substring throws. In
			// order: Escape closes the options; Escape closes the credits and the options stay
			// open; a click closes the credits; the next Escape closes the options.
			Assert.Equal(new string[] { "Options(Clone): active=no", "Credit: active=no", "Options(Clone): active=yes", "Credit: active=no", "Options(Clone): active=no" },
				shown.ConvertAll(delegate(string l) { return l.Substring(0, l.IndexOf(" position")); }).ToArray());
		}

		[Fact]
		public void AchievementsShowWhatIsEarnedAndTheCountsOfTheRest()
		{
			GameRun run = WithPlayer("desktop");
			// Both tables are read from Ann's new save before any change, so the 33 entries are
			// those of a fresh player.
			Dictionary<string, int> earned = Saves.Read<Dictionary<string, int>>(run, "u_Ann.dat", "achievement");
			Dictionary<string, int> counts = Saves.Read<Dictionary<string, int>>(run, "u_Ann.dat", "achievementCount");
			Assert.Equal(33, earned.Count);
			// One achievement is earned and the Food Store count is set to 3; both are written
			// back before the menu reads them.
			earned["1_Building_Enthusiast"] = 1;
			counts["2_Food_Store"] = 3;
			Saves.Write(run, "u_Ann.dat", "achievement", earned);
			Saves.Write(run, "u_Ann.dat", "achievementCount", counts);
			run.Play("wait 12", "click Achievement_Button_MainMenu", "wait 1", "show TotalAchievement", "show Active", "show Locked",
				"show 1_Building_Enthusiast_Name1", "show 1_Building_Enthusiast_Info4", "show 2_Food_Store_Info4", "key Escape", "wait 1", "show Achievement(Clone)");
			// With one of the 33 entries earned, the total reads 1/33.
			Assert.Contains("text=\"1/33\"", run.Line("TotalAchievement:"));
			Assert.Contains("colour=RGBA(1.00, 1.00, 1.00, 1.00)", run.Line("Active:"));
			Assert.Contains("colour=RGBA(1.00, 1.00, 1.00, 0.00)", run.Line("Locked:"));
			Assert.Contains("text=\"Building Enthusiast\"", run.Line("1_Building_Enthusiast_Name1:"));
			Assert.Contains("text=\"Upgrade a building for the first time.\"", run.Line("1_Building_Enthusiast_Info4:"));
			// The Info4 text runs over two logged lines; the line after the first holds its end,
			// "(3/50)", with the stored count of 3 written in.
			Assert.Equal("(3/50)\"", run.Lines[run.IndexOf(run.Line("2_Food_Store_Info4:")) + 1]);
			Assert.Contains("active=no", run.Line("Achievement(Clone):"));
		}

		[Fact]
		public void ExitQuitsOfflineOrOnTheDesktopAndAfterTheAdOnlineOnAPhone()
		{
			// No closes the exit question and Yes quits; the wait of 5 leaves time for the ad
			// steps on the online phone run.
			string[] exit = { "wait 12", "click Exit_Button_MainMenu", "wait 1", "click ButtonNoExit", "wait 1", "show ExitGame(Clone)",
				"click Exit_Button_MainMenu", "wait 1", "click ButtonYesExit", "wait 5" };
			List<string> cmds = new List<string>(exit);
			// cmds starts with "platform android"; WithPlayer also sets the platform for its own
			// creation run.
			cmds.Insert(0, "platform android");
			GameRun offline = WithPlayer("android").Play(cmds.ToArray());
			Assert.Contains("active=no", offline.Line("ExitGame(Clone):"));
			Assert.True(offline.Has("quit") && !offline.Has("ad: interstitial loaded"));

			// "online yes" goes right after the platform command, so the phone is online before
			// the menu opens.
			cmds.Insert(1, "online yes");
			GameRun phone = WithPlayer("android").Play(cmds.ToArray());
			int loaded = phone.IndexOf("ad: interstitial loaded"), shown = phone.IndexOf("ad: interstitial shown");
			// The ad is loaded only after the ACheckingSystem level, then shown and closed, and
			// the quit comes last.
			Assert.True(loaded > phone.IndexOf("level: ACheckingSystem") && shown > loaded);
			Assert.True(phone.IndexOf("ad: interstitial closed") > shown && phone.IndexOf("quit") > phone.IndexOf("ad: interstitial closed"));

			// Removing index 0 drops only the platform line and keeps "online yes", so the desktop
			// run is online and still logs no ad lines.
			cmds.RemoveAt(0);
			GameRun desktop = WithPlayer("desktop").Play(cmds.ToArray());
			Assert.True(desktop.Has("quit"));
			Assert.DoesNotContain(desktop.Lines, delegate(string l) { return l.StartsWith("ad:"); });
		}

		[Fact]
		public void LabelsDisplayModeConfirmationAndBuyFullVersion()
		{
			// The first confirmation is answered with OK after 3.1 s. The second is left for 11 s,
			// which brings up BgReturn, and is then closed with ButtonOKReturn. BuyFullVersion is
			// called last.
			GameRun run = new GameRun().Play("wait 12", "show Play_Button_MainMenu", "show ChangePlayer_Button", "show Welcome", "show NoWindowMode",
				"call ConfirmAspectRatio ShowConfirm", "wait 3.1", "show CountDown", "click ButtonOKConfirm", "show ButtonOKConfirm",
				"call ConfirmAspectRatio ShowConfirm", "wait 11", "show BgReturn", "show ButtonOKConfirm", "click ButtonOKReturn", "show BgReturn",
				"call MainMenu BuyFullVersion");
			Assert.Contains("text=\"Play\"", run.Line("Play_Button_MainMenu:"));
			Assert.Contains("text=\"< Change player >\"", run.Line("ChangePlayer_Button:"));
			Assert.Contains("text=\"Welcome,\"", run.Line("Welcome:"));
			// After 3.1 s the countdown reads 7.
			Assert.Contains("text=\"7\"", run.Line("CountDown:"));
			// run.Line takes the first show of each object, and Saves.Last the final one: OK hides
			// its button, and ButtonOKReturn hides the BgReturn that the unanswered wait showed.
			Assert.Contains("hidden=yes", run.Line("ButtonOKConfirm:"));
			Assert.Contains("hidden=no", run.Line("BgReturn:"));
			Assert.Contains("hidden=yes", Saves.Last(run, "ButtonOKConfirm:"));
			Assert.Contains("hidden=yes", Saves.Last(run, "BgReturn:"));
			Assert.True(run.Has("error: show NoWindowMode: no object named NoWindowMode"));
			// BuyFullVersion loads InAppPromo, and that load is the last logged line.
			Assert.Equal("level: InAppPromo", run.Lines[run.Lines.Count - 1]);
		}

		[Fact]
		public void TheConfirmedDisplayModeLeavesNoCoverOverTheMenu()
		{
			// The host runs in a fresh temporary folder, so the test can read the live BgConfirm
			// object after the commands.
			Example.Host host = new Example.Host(Path.Combine(Path.GetTempPath(), "menu-" + System.Guid.NewGuid().ToString("N")));
			foreach (string c in new string[] { "open MainMenu", "wait 1", "call ConfirmAspectRatio ShowConfirm", "click ButtonOKConfirm" }) host.Run(c);
			// After OK the BgConfirm collider is disabled, so the background stops catching clicks
			// meant for the menu.
			Assert.False(UnityEngine.GameObject.Find("BgConfirm").GetComponent<UnityEngine.BoxCollider>().enabled);
		}
	}
}
