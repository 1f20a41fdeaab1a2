// The console program that plays the engine's part: it builds the scenes, then plays the commands
// of the file named on the command line (or of standard input), one a line.
using System;
using System.IO;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			Host host = new Host(string.IsNullOrEmpty(save) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : save);
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null && !UnityEngine.EngineHost.QuitRequested)
			{
				try
				{
					host.Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + line + ": " + e.Message);
				}
			}
			return 0;
		}
	}
}
