// Profiles: create, switch and delete players, each with a progress file of their own.
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>The saved files, read and written as the game keeps them, and menu commands.</summary>
	public static class Saves
	{
		/// <summary>
		/// The setting is appended straight onto every tag name. Read and Write must both add it,
		/// or one would look under a tag the other never wrote.
		/// </summary>
		static string Key { get { return GlobalSettings.Instance.TAG_TO_ENCRYPT; } }

		public static T Read<T>(GameRun run, string file, string tag)
		{
			// The ES2 path is the run's save folder plus the file name, followed by a "?tag="
			// query naming one value inside that file. For example, Read<int>(run, "u_Bob.dat",
			// "openedLevel") loads Bob's openedLevel.
			return ES2.Load<T>(Path.Combine(run.SaveFolder, file) + "?tag=" + tag + Key);
		}

		public static void Write<T>(GameRun run, string file, string tag, T value)
		{
			// Uses the same path and tag form as Read, so a value written here is found by Read.
			ES2.Save(value, Path.Combine(run.SaveFolder, file) + "?tag=" + tag + Key);
		}

		/// <summary>Opens the profile menu (unless it opened itself), clears the suggested name,
		/// types the name and keys Return.</summary>
		public static List<string> Create(List<string> commands, string name, bool open)
		{
			if (open)
			{
				commands.AddRange(new string[] { "click ChangePlayer_Button", "wait 1" });
			}
			commands.AddRange(new string[] { "click ButtonNewPlayer", "wait 1" });
			// The eight Backspaces run only when a name is given. With a null name the suggested
			// name is kept, which is how the tests below end up with players Giselle0, Giselle1
			// and so on.
			for (int i = 0; i < 8 && name != null; i++)
			{
				commands.Add("key Backspace");
			}
			if (name != null)
			{
				commands.Add("type " + name);
			}
			commands.AddRange(new string[] { "key Return", "wait 1" });
			// The list passed in is changed in place and then returned, so a call can start from
			// Boot() and later calls can append to the same list even when the return value is
			// ignored.
			return commands;
		}

		public static List<string> Boot()
		{
			// Every command list starts with this 12-second wait; later Play calls on the same run
			// begin with the same wait before they act.
			return new List<string>(new string[] { "wait 12" });
		}

		public static string Last(GameRun run, string start)
		{
			// FindLast returns the latest matching line, so when an object is shown twice this
			// gives its later state.
			string found = run.Lines.FindLast(delegate(string l) { return l.StartsWith(start); });
			// When nothing matches, the failure message dumps every printed line to help locate
			// the problem.
			Assert.True(found != null, "no line starting with '" + start + "' in:\n" + string.Join("\n", run.Lines));
			return found;
		}
	}

	public class ProfileTests
	{
		[Fact]
		public void PlayersAreCreatedSwitchedDeletedAndKeptEachWithTheirOwnProgress()
		{
			// Ann is created with open false, Bob with open true, so both ways into the new-player
			// dialog get exercised.
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			c.Add("show UserName");
			Saves.Create(c, "Bob", true).Add("show UserName");
			// Bob is chosen by clicking his entry and pressing Return, while Ann is chosen with
			// ButtonSelectPlayer, so both ways of selecting get checked.
			c.AddRange(new string[] { "click ChangePlayer_Button", "wait 1", "click Ann", "click ButtonSelectPlayer", "wait 1", "show UserName",
				"click ChangePlayer_Button", "wait 1", "click Bob", "key Return", "wait 1", "show UserName",
				"click Play_Button_MainMenu", "wait 1", "click ButtonGameLevel1", "wait 3" });
			GameRun run = new GameRun().Play(c.ToArray());
			// Each name is taken from between the first pair of double quotes. For example, a line
			// containing text="Ann" splits on '"' with "Ann" at index 1.
			Assert.Equal(new string[] { "Ann", "Bob", "Ann", "Bob" }, run.Lines.FindAll(delegate(string l) { return l.StartsWith("UserName:"); })
				.ConvertAll(delegate(string l) { return l.Split('"')[1]; }).ToArray());
			Assert.True(run.Has("level: WorldMap"));
			// Only Bob entered level 1, so only his file records it; Ann's file stays at 0. This
			// shows progress is kept per player file.
			Assert.Equal(1, Saves.Read<int>(run, "u_Bob.dat", "openedLevel"));
			Assert.Equal(0, Saves.Read<int>(run, "u_Ann.dat", "openedLevel"));

			// A further Play on the same run, again after the 12-second wait, works on the files
			// the first Play left behind.
			run.Play("wait 12", "show UserName", "click ChangePlayer_Button", "wait 1", "click Ann", "click ButtonDeletePlayer", "wait 1",
				"click ButtonYesDelete", "wait 1", "show UserName", "key Escape", "wait 1");
			// UserName is shown twice in this Play, so Last picks the line from after the delete.
			Assert.Contains("text=\"Bob\"", Saves.Last(run, "UserName:"));
			Assert.False(File.Exists(Path.Combine(run.SaveFolder, "u_Ann.dat")));
			run.Play("wait 12", "show UserName");
			Assert.Contains("text=\"Bob\"", run.Line("UserName:"));
			Assert.Equal(new List<string> { "Bob" }, Saves.Read<List<string>>(run, "profile_list.dat", "playerName"));
		}

		[Fact]
		public void BlankOrTakenNamesOrCancelMakeNoPlayerAndCancelGivesTheMenuItsKeysBack()
		{
			List<string> c = Saves.Create(Saves.Boot(), "Ann", false);
			c.AddRange(new string[] { "click ChangePlayer_Button", "wait 1", "click ButtonNewPlayer", "wait 1" });
			for (int i = 0; i < 8; i++)
			{
				c.Add("key Backspace");
			}
			// The blank name is checked first, then the taken name "Ann", then Cancel, and finally
			// Escape to see that the menu closes again.
			c.AddRange(new string[] { "show ButtonCreateUser", "key Return", "wait 1", "show CreateNewUser(Clone)", "type Ann", "key Return", "wait 1",
				"show NameExisted(Clone)", "click ButtonOKNameExisted", "wait 1", "show NameExisted(Clone)", "show UserName",
				"click ButtonCancelUser", "wait 1", "key Escape", "wait 1", "show ChangePlayer(Clone)" });
			GameRun run = new GameRun().Play(c.ToArray());
			// With every character erased, the create button is disabled, and the dialog is still
			// active after Return.
			Assert.Contains("enabled=no", run.Line("ButtonCreateUser:"));
			Assert.Contains("active=yes", run.Line("CreateNewUser(Clone):"));
			Assert.Contains("active=yes", run.Line("NameExisted(Clone):"));
			Assert.Contains("active=no", Saves.Last(run, "NameExisted(Clone):"));
			Assert.Contains("text=\"Ann\"", run.Line("UserName:"));
			Assert.Contains("active=no", Saves.Last(run, "ChangePlayer(Clone):"));
			Assert.Equal(new List<string> { "Ann" }, Saves.Read<List<string>>(run, "profile_list.dat", "playerName"));
		}

		[Fact]
		public void NewIsOffOnceMaxPlayerProfilesExist()
		{
			List<string> c = Saves.Boot();
			for (int i = 0; i < 5; i++)
			{
				// Five players with suggested names; only the first skips opening the menu.
				Saves.Create(c, null, i > 0);
			}
			c.AddRange(new string[] { "show UserName", "click ChangePlayer_Button", "wait 1", "show ButtonNewPlayer" });
			GameRun run = new GameRun().Play(c.ToArray());
			// The fifth player created, Giselle4, is current, and with five profiles the New
			// button is disabled.
			Assert.Contains("text=\"Giselle4\"", run.Line("UserName:"));
			Assert.Contains("enabled=no", run.Line("ButtonNewPlayer:"));
		}

		[Fact]
		public void DeletingKeepsTheCurrentPlayerOnOneThatExists()
		{
			List<string> c = Saves.Boot();
			for (int i = 0; i < 3; i++)
			{
				Saves.Create(c, null, i > 0);
			}
			// Giselle2, the last one created, is current. Giselle0's delete is refused once with
			// No before it is confirmed. The Escape in the middle closes the third delete prompt
			// without deleting.
			c.AddRange(new string[] { "click ChangePlayer_Button", "wait 1", "click Giselle0", "click ButtonDeletePlayer", "wait 1", "click ButtonNoDelete", "wait 1",
				"click ButtonDeletePlayer", "wait 1", "click ButtonYesDelete", "wait 1", "show UserName", "show Giselle2",
				"click ButtonDeletePlayer", "wait 1", "click ButtonYesDelete", "wait 1", "show UserName",
				"click ButtonDeletePlayer", "wait 1", "key Escape", "wait 1", "click ButtonDeletePlayer", "wait 1", "click ButtonYesDelete", "wait 1",
				"show ButtonCancelPlayer", "show ButtonSelectPlayer", "key Escape", "click BlendChangePlayer", "wait 1", "show ChangePlayer(Clone)" });
			GameRun run = new GameRun().Play(c.ToArray());
			// Another player deleted: Giselle2 stays current (now at 1); the current one deleted: the
			// next one left takes over; the last one deleted: none is current, and the menu stays.
			Assert.Contains("text=\"Giselle2\"", run.Line("UserName:"));
			// The current player's own entry in the list is shown disabled.
			Assert.Contains("enabled=no", run.Line("Giselle2:"));
			Assert.Contains("text=\"Giselle1\"", Saves.Last(run, "UserName:"));
			Assert.Contains("enabled=no", run.Line("ButtonCancelPlayer:"));
			Assert.Contains("enabled=no", run.Line("ButtonSelectPlayer:"));
			Assert.Contains("active=yes", run.Line("ChangePlayer(Clone):"));
			// With no players left, numLastId is -1, the name list is empty and no u_ files
			// remain.
			Assert.Equal(-1, Saves.Read<int>(run, "profile_list.dat", "numLastId"));
			Assert.Empty(Saves.Read<List<string>>(run, "profile_list.dat", "playerName"));
			Assert.Empty(Directory.GetFiles(run.SaveFolder, "u_*"));
		}

		[Fact]
		public void DamagedFilesAreDroppedAndWrittenAgainFromMemory()
		{
			GameRun run = new GameRun().Play(Saves.Create(Saves.Boot(), "Ann", false).ToArray());
			// Overwrites Ann's progress file with text that is not valid save data.
			File.WriteAllText(Path.Combine(run.SaveFolder, "u_Ann.dat"), "damaged");
			run.Play("wait 12", "show UserName");
			Assert.Contains("text=\"Ann\"", run.Line("UserName:"));
			// After the restart Ann is still current, and her file reads cleanly again with
			// levelNow 0.
			Assert.Equal(0, Saves.Read<int>(run, "u_Ann.dat", "levelNow"));

			File.WriteAllText(Path.Combine(run.SaveFolder, "profile_list.dat"), "damaged");
			run.Play("wait 12", "show ButtonNewPlayer");
			// With the profile list damaged, the New button is active, and numLastId reads -1 just
			// as it does when no players exist.
			Assert.Contains("active=yes", run.Line("ButtonNewPlayer:"));
			Assert.Equal(-1, Saves.Read<int>(run, "profile_list.dat", "numLastId"));
		}
	}
}
