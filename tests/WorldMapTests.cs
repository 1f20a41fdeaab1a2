// The world map: medals, open levels, the click and double tap into a level, the demo's cap, the
// camera's clamps. The map runs in-process on the example's scenes, for a player saved as the game does.
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WorldMapTests : IDisposable
	{
		/// <summary>
		/// NewHost replaces this host, so each Open works in a new temporary folder.
		/// </summary>
		Host host;

		/// <summary>
		/// Undoes the static state that Open changes, putting back Console.Out and the Demo status,
		/// so the next test starts from the same settings.
		/// </summary>
		public void Dispose()
		{
			EngineHost.Output = Console.Out;
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
		}

		/// <summary>Saves player "Ann", made through the menu, with gold, silver, bronze on levels 1-3,
		/// the statuses given after, openedLevel and levelNow.</summary>
		static void SavePlayer(int opened, int now, params LevelStatus[] more)
		{
			GameRun.LoadPlayerAnn();
			LevelStatus[] medals = { LevelStatus.Gold, LevelStatus.Silver, LevelStatus.Bronze };
			// Statuses are indexed from 0. Levels 1 to 3 get gold, silver and bronze, and all
			// other levels get Present.
			for (int i = 0; i < 45; i++)
			{
				SaveStructure.levelStatuses[i] = i < 3 ? medals[i] : LevelStatus.Present;
			}
			// Extra statuses are filled from the last level backward. more[0] goes to index 44
			// (level 45) and more[1] to index 43 (level 44).
			for (int i = 0; i < more.Length; i++)
			{
				SaveStructure.levelStatuses[44 - i] = more[i];
			}
			SaveStructure.openedLevel = opened;
			SaveStructure.levelNow = now;
			// Writes the player's files into GlobalSettings.Instance.FILE_LOCATION; SavedRun
			// copies them from there.
			SaveStructure.Save();
		}

		/// <summary>The map opened for that player at level now (as the menu leaves it), in the Demo.</summary>
		void Open(int opened, int now, params LevelStatus[] more)
		{
			EngineHost.Output = null;
			NewHost();
			// The pointer and drag positions in the camera test are pixels on a screen of this
			// width.
			Screen.width = 1024;
			SavePlayer(opened, now, more);
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			// Open sets NowLevel to the current level, the value the menu leaves when it opens the
			// map.
			GlobalDefines.Instance.NowLevel = now;
			GlobalDefines.Instance.ShowEndOfDemo = false;
			Play("open WorldMap", "wait 0.2");
		}

		/// <summary>The example's scenes, but the map's way out only reaches empty scenes.</summary>
		void NewHost()
		{
			// Each host gets its own folder. A Guid in "N" format is 32 hex digits without dashes.
			host = new Host(Path.Combine(Path.GetTempPath(), "worldmap-" + Guid.NewGuid().ToString("N")));
			// Both scenes are registered with empty delegates, so leaving the map records the
			// level change but loads nothing.
			EngineHost.RegisterScene("LevelEditor", delegate { });
			EngineHost.RegisterScene("MainMenu", delegate { });
		}

		/// <summary>Plays the commands; the lines they printed, none of them a script's exception.</summary>
		List<string> Play(params string[] commands)
		{
			// Only the lines printed by this call are returned, starting from the count recorded
			// before the first command.
			int from = EngineHost.Lines.Count;
			foreach (string c in commands)
			{
				host.Run(c);
			}
			List<string> lines = EngineHost.Lines.GetRange(from, EngineHost.Lines.Count - from);
			Assert.DoesNotContain(lines, delegate(string l) { return l.Contains("Exception"); });
			return lines;
		}

		static string Texture(int level)
		{
			// Gives the name of the dot's main texture, for example "level_gold".
			return GameObject.Find("Dot" + level).renderer.sharedMaterial.mainTexture.name;
		}

		static float Z(string name)
		{
			return GameObject.Find(name).transform.position.z;
		}

		static float X(string name)
		{
			return GameObject.Find(name).transform.position.x;
		}

		static Transform Label(int level)
		{
			// Labels are children of LevelWhenOverHolder in level order, so level 2 is child index
			// 1.
			return GameObject.Find("LevelWhenOverHolder").transform.GetChild(level - 1);
		}

		/// <summary>A run of the program for player Ann saved with that level open.</summary>
		GameRun SavedRun(int opened)
		{
			GameRun run = new GameRun();
			NewHost();
			SavePlayer(opened, opened);
			foreach (string file in new string[] { "profile_list.dat", "u_Ann.dat" })
			{
				// The copy overwrites any existing file, so the separate program run starts with
				// Ann already saved.
				File.Copy(Path.Combine(GlobalSettings.Instance.FILE_LOCATION, file), Path.Combine(run.SaveFolder, file), true);
			}
			return run;
		}

		[Fact]
		public void APlayerFromTheMenuSeesMedalsAndPlaysTheChosenLevel()
		{
			GameRun run = SavedRun(4);
			run.Play("wait 12", "click Play_Button_MainMenu", "wait 3", "show Dot1", "show Dot2", "show Dot3", "show Dot4", "show DotLevel4", "show DotLevel5",
				"click DotLevel5", "wait 0.5", "click DotLevel2", "wait 0.3", "click PlayButton", "wait 2");
			string[] medals = { "gold", "silver", "bronze", "present" };
			for (int i = 0; i < 4; i++)
			{
				Assert.EndsWith("texture=level_" + medals[i], run.Line("Dot" + (i + 1) + ":"));
			}
			// Open dot 4 sits at z -400, while closed dot 5 stays at z 0.
			Assert.Contains(", -400.00)", run.Line("DotLevel4:"));
			Assert.Contains(", 0.00)", run.Line("DotLevel5:"));
			// Clicking the closed dot 5 makes no sound, so the click on dot 2 is the only
			// chooseLevel.
			Assert.Single(run.Lines.FindAll(delegate(string l) { return l == "sound: chooseLevel"; }));
			Assert.True(run.IndexOf("level: LevelEditor") > run.IndexOf("level: WorldMap"), string.Join("\n", run.Lines));
		}

		[Fact]
		public void AClickSelectsTheLevelAndShowsItsLabelAndPlayOrMenuLeave()
		{
			Open(4, 4);
			// A click on a closed level plays no sound and leaves NowLevel unchanged.
			Assert.DoesNotContain("sound: chooseLevel", Play("click DotLevel5", "wait 0.5"));
			Assert.Equal(4, GlobalDefines.Instance.NowLevel);

			Assert.Contains("sound: chooseLevel", Play("click DotLevel2"));
			Assert.Equal(2, GlobalDefines.Instance.NowLevel);
			Assert.Equal(2, SaveStructure.levelNow);
			Assert.Equal("Level 2", Label(2).GetComponent<UIButton>().Text);
			// The label is shown at z 200, is still there after 0.6 seconds, and is moved to y
			// -1000 by 0.8 seconds.
			Assert.Equal(200f, Label(2).position.z);
			Play("wait 0.6");
			Assert.Equal(200f, Label(2).position.z);
			Play("wait 0.2");
			Assert.Equal(-1000f, Label(2).position.y);

			// A pointer over an open dot shows its label until it moves off.
			Play("hover DotLevel3");
			Assert.Equal(200f, Label(3).position.z);
			Play("hover MenuButton");
			Assert.Equal(-1000f, Label(3).position.y);

			Play("click PlayButton");
			Assert.Equal(100, UserInterface.Instance.checkPauseSequence);
			Assert.Equal("LevelEditor", GlobalDefines.Instance.LevelToLoad);
			List<string> lines = Play("wait 2");
			// PlayButton goes through Loading before LevelEditor, keeping the level chosen by the
			// click.
			Assert.Equal(new string[] { "level: Loading", "level: LevelEditor" }, lines.FindAll(delegate(string l) { return l.StartsWith("level: "); }).ToArray());
			Assert.Equal(2, GlobalDefines.Instance.NowLevel);

			// A fresh map is opened so that MenuButton is tried without the earlier scene change.
			Open(4, 4);
			Play("click MenuButton", "wait 2");
			Assert.Equal("MainMenu", GlobalDefines.Instance.LevelToLoad);
			Assert.Contains("level: MainMenu", EngineHost.Lines);
		}

		[Fact]
		public void NewestOpenLevelShowsPresentOverItsMedalUnlessAllAreOpen()
		{
			Open(3, 3);
			// Level 3 holds bronze but is the newest open level, so it shows present instead.
			Assert.Equal("level_present", Texture(3));

			Open(12, 3);
			Assert.Equal(-400f, Z("DotLevel12"));
			Assert.Equal(0f, Z("DotLevel13"));
			// Opening level 12 shows Stage2, while Stage3 is moved to y -1000, the same place
			// hidden labels go.
			Assert.Equal(-190f, GameObject.Find("Stage1").transform.position.y);
			Assert.Equal(195f, GameObject.Find("Stage2").transform.position.y);
			Assert.Equal(-1000f, GameObject.Find("Stage3").transform.position.y);

			Open(45, 3, LevelStatus.Gold, LevelStatus.Silver);
			// With all 45 levels open, the last level shows its own gold medal.
			Assert.Equal("level_gold", Texture(45));
			Assert.Equal("level_silver", Texture(44));
			Assert.Equal(287f, GameObject.Find("Stage5").transform.position.y);

			Open(45, 3);
			Assert.Equal("level_present", Texture(45));
		}

		[Fact]
		public void TwoClicksWithinTheWindowGoIntoTheLevel()
		{
			Open(4, 4);
			// Clicks 0.3 seconds apart fall outside the window; the next pair, with no wait
			// between them, enters level 3.
			Assert.DoesNotContain("level: Loading", Play("click DotLevel3", "wait 0.3", "click DotLevel3", "wait 1"));

			List<string> lines = Play("click DotLevel3", "click DotLevel3", "wait 2");
			Assert.Contains("level: LevelEditor", lines);
			Assert.Equal(3, GlobalDefines.Instance.NowLevel);
		}

		[Fact]
		public void TheDemoCapsTheLevelAtSevenAndOpensThePromoOnce()
		{
			Open(10, 9);
			// Opening on level 9 in the Demo puts NowLevel at 7, and the marker particle moves to
			// dot 7.
			Assert.Equal(7, GlobalDefines.Instance.NowLevel);
			Assert.Equal(X("DotLevel7"), X("ClickParticle1"));


			// Open's steps are repeated by hand so that ShowEndOfDemo can be true. The promo loads
			// and the flag is cleared, so it opens only once.
			NewHost();
			SavePlayer(4, 4);
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			GlobalDefines.Instance.NowLevel = 4;
			GlobalDefines.Instance.ShowEndOfDemo = true;
			List<string> lines = Play("open WorldMap", "wait 0.5");
			Assert.Contains("level: InAppPromo", lines);
			Assert.False(GlobalDefines.Instance.ShowEndOfDemo);
		}

		[Fact]
		public void TheMapOpenedOnItsOwnMarksItsFirstLevel()
		{
			GameRun run = new GameRun().Play("open WorldMap", "wait 1", "show ClickParticle1");
			// A map opened with no player saved marks the first dot's position.
			Assert.Contains("position=(-600.00, 18.00, -401.00)", run.Line("ClickParticle1:"));
		}

		[Fact]
		public void TheShippedSeventhLevelIsWonFromTheMapAndThenThePromoOpens()
		{
			GameRun run = SavedRun(7).Play("wait 12", "click Play_Button_MainMenu", "wait 3", "click DotLevel7", "click PlayButton", "wait 6",
				"click ButtonOKNotification", "wait 1", "mouse 0 500 300", "wait 1", "click Tree", "click PineTree", "click Stone", "wait 25",
				"click House", "wait 10", "click House1", "wait 16");
			// The win line must come before the promo scene loads.
			int won = run.IndexOf("level 7 won: Gold");
			Assert.True(won >= 0 && won < run.IndexOf("level: InAppPromo"), string.Join("\n", run.Lines));
		}

		[Fact]
		public void TheCameraScrollsAtTheEdgesAndSwipesWithinItsClamps()
		{
			Open(4, 4);
			// The camera starts at its left clamp of -140. The pointer at x 1000, near the right
			// edge, scrolls it to 140.
			Assert.Equal(-140f, X("WorldMapCamera"));
			Play("mouse 0 1000 300", "wait 3");
			Assert.Equal(140f, X("WorldMapCamera"));
			// ParticleCamera follows at one twelfth of the camera: 140 / 12 ≈ 11.667, compared to
			// three decimals.
			Assert.Equal(140f / 12f, X("ParticleCamera"), 3);
			Play("mouse 0 500 300", "drag 300 300 900 300 0.2", "wait 1");
			Assert.Equal(-140f, X("WorldMapCamera"));

			// A quick 100-pixel drag to the left moves the camera to somewhere between -100 and
			// -60.
			Play("drag 600 300 500 300 0.2", "wait 2");
			float x = X("WorldMapCamera");
			Assert.InRange(x, -100f, -60f);
			// A 300-pixel drag over a full second leaves the camera exactly where it was.
			Play("drag 600 300 300 300 1", "wait 2");
			Assert.Equal(x, X("WorldMapCamera"));
		}
	}
}
