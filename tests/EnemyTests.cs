// Playing a level (3): goblins and the witch, power-ups, day and night, teleports, mud, poison and
// frost, blocked paths, hover.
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
		int from;

		/// <summary>The level scene in play (or in the editor) on that level, from the level file given.</summary>
		void Open(int level, bool play, string levelFile)
		{
			host = new Example.Host(Path.Combine(Path.GetTempPath(), "enemy-" + Guid.NewGuid().ToString("N")));
			EngineHost.Output = Environment.GetEnvironmentVariable("ENEMY_DEBUG") != null ? Console.Out : null;
			GlobalDefines.Instance.NowLevel = level;
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			GlobalDefines.Instance.SkipTutorial = false;
			ProfileStructure.playerName = new List<string> { "Ann" };
			ProfileStructure.numLastId = 0;
			SaveStructure.achievementCount.Clear();
			SaveStructure.achievement.Clear();
			TextManager.LoadLanguage("English");
			string file = GlobalSettings.Instance.FILE_LOCATION + "Level/level" + level + ".json";
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.Copy(levelFile, file, true);
			host.Run("open LevelEditor");
			if (play)
			{
				UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.Instantiate(Resources.Load("SettingStructure")));
			}
			Run("wait 2", "click ButtonOKNotification", "wait 0.5", "mouse 0 500 300", "wait 0.5");
			if (GameObject.Find("ButtonNoTuto") != null) Run("click ButtonNoTuto", "wait 0.5");
			File.Delete(file);
		}

		List<string> Run(params string[] commands)
		{
			from = EngineHost.Lines.Count;
			foreach (string c in commands) host.Run(c);
			return EngineHost.Lines.GetRange(from, EngineHost.Lines.Count - from);
		}

		static Vector3 At(string name)
		{
			return GameObject.Find(name).transform.position;
		}

		static void Show(string name)
		{
			GameObject go = GameObject.Find(name);
			Console.WriteLine(go == null ? name + " none" : name + " " + go.transform.position + " " + go.tag + (go.GetComponent<CharacterBehavior>() != null ? " " + go.GetComponent<CharacterBehavior>().charStatus : "") + (go.GetComponent<UIButton>() != null ? " on=" + go.GetComponent<UIButton>().controlIsEnabled + " " + go.GetComponent<UIButton>().controlState : ""));
		}

		[Fact]
		public void Debug()
		{
			Open(2, true, "/tmp/enemywork/level.json");
			var sw = System.Diagnostics.Stopwatch.StartNew();
			foreach (string step in File.ReadAllLines("/tmp/enemywork/steps.txt"))
			{
				if (step.StartsWith("?")) Show(step.Substring(1));
				else if (step == "!") Console.WriteLine("speed " + TimeSpeedKeeper.timescale + " build " + TimeBuildKeeper.timescale + " freeze " + TimeFreezeKeeper.timescale + " glass " + TimeHourGlassKeeper.timescale + " night " + LevelEditor.Instance.isNightMode + " workers " + LevelEditor.Instance.worker.Count + " timer " + TimerBehave.Instance.timer.Value + " modes " + LevelEditor.Instance.isBuildUpMode + LevelEditor.Instance.isFreezeMode + LevelEditor.Instance.isDuplicateMode + " ach " + string.Join(",", SaveStructure.achievementCount));
				else if (step.StartsWith("trace")) { for (int i = 0; i < int.Parse(step.Substring(6)); i++) { Run("wait 0.1"); foreach (CharacterBehavior w in LevelEditor.Instance.worker) Console.Write(w.transform.position + " " + w.charStatus + " " + w.isStillTeleporting + w.isTeleporting + w.GetComponent<TeleportBehave>().countTeleport + w.GetComponent<TeleportBehave>().isTriggerTeleport + " tm " + LevelEditor.Instance.isTeleportMode + " sp " + w.GetComponent<AIPathMod>().speed + " | "); Console.WriteLine(); } }
				else Run(step);
			}
			Console.WriteLine(string.Join("\n", EngineHost.Lines.FindAll(delegate(string l) { return !l.StartsWith("   at") && !l.Contains("BuildingDummy"); })));
			Console.WriteLine("ms " + sw.ElapsedMilliseconds);
		}
	}
}
