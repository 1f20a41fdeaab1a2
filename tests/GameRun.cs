// Runs the example program as a person would: a fresh process with its own save folder, the
// commands on standard input, and what it prints read back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class GameRun
	{
		public readonly string SaveFolder;
		public List<string> Lines = new List<string>();

		public GameRun()
		{
			SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveFolder);
		}

		/// <summary>Starts the program, plays the commands (one a line) and keeps what it printed.</summary>
		public GameRun Play(params string[] commands)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"");
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.UseShellExecute = false;
			start.WorkingDirectory = SaveFolder;
			start.Environment["GAME_SAVE_DIR"] = SaveFolder;
			using (Process p = Process.Start(start))
			{
				p.StandardInput.Write(string.Join("\n", commands) + "\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				Lines = new List<string>(output.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			}
			return this;
		}

		public int IndexOf(string line)
		{
			return Lines.FindIndex(delegate(string l) { return l.Trim() == line; });
		}

		/// <summary>The line that begins so, for `show` and the event lines.</summary>
		public string Line(string start)
		{
			string found = Lines.Find(delegate(string l) { return l.StartsWith(start); });
			Assert.True(found != null, "no line starting with '" + start + "' in:\n" + string.Join("\n", Lines));
			return found;
		}

		public bool Has(string line)
		{
			return IndexOf(line) >= 0;
		}

		static string annFolder;

		/// <summary>For the tests run in this process: player Ann, made through the menu by the program,
		/// loaded as a level scene opened on its own loads the saved profile.</summary>
		public static void LoadPlayerAnn()
		{
			if (annFolder == null)
			{
				annFolder = new GameRun().Play(Saves.Create(Saves.Boot(), "Ann", false).ToArray()).SaveFolder;
			}
			foreach (string file in Directory.GetFiles(annFolder, "*.dat"))
			{
				File.Copy(file, Path.Combine(GlobalSettings.Instance.FILE_LOCATION, Path.GetFileName(file)), true);
			}
			ProfileStructure.Load();
			SaveStructure.Load();
		}
	}
}
