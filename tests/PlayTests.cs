// Playing a level: queue and pay, workers, ways, objectives, medals, progress, achievements.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayTests
	{
		static GameObject Block(string name, float x, float z, float sx, float sz, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.layer = LayerMask.NameToLayer("Block");
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, 1, z);
			go.AddComponent<BoxCollider>().size = new Vector3(sx, 10, sz);
			return go;
		}

		static void FreshEngine()
		{
			EngineHost.Reset(Path.Combine(Path.GetTempPath(), "play-tests-" + System.Guid.NewGuid().ToString("N")));
		}

		[Fact]
		public void TheWayGoesAroundBlocksEndsAtTheGoalsOwnBlockAndIsNullWhenShutIn()
		{
			FreshEngine();
			Block("Wall", 30, 10, 10, 60, null);
			Vector3 from = new Vector3(0, 1, 0), to = new Vector3(60, 1, 0);
			List<Vector3> way = AIPathMod.FindPath(from, to, null, 5);
			Assert.NotNull(way);
			Assert.True(AIPathMod.PathLength(from, way) > 70, "the way should go round the wall");
			foreach (Vector3 p in way) Assert.False(p.x > 20 && p.x < 40 && p.z > -25 && p.z < 45, "through the wall at " + p);
			Assert.Equal(to, way[way.Count - 1]);

			GameObject tree = new GameObject("Tree");
			tree.transform.position = new Vector3(-40, 1, 0);
			Block("TreeBlock", -40, 0, 10, 10, tree);
			List<Vector3> toTree = AIPathMod.FindPath(from, tree.transform.position, tree, 5);
			Assert.NotNull(toTree);
			Assert.True(toTree[toTree.Count - 1].x >= -36, "stops at the tree's edge");

			Block("N", 0, 60, 130, 10, null);
			Block("S", 0, -60, 130, 10, null);
			Block("W", -60, 0, 10, 130, null);
			Block("E", 60, 0, 10, 130, null);
			Assert.Null(AIPathMod.FindPath(from, new Vector3(100, 1, 0), null, 5));
		}

		[Fact]
		public void TheMedalIsTheTimersScoreAndTheSaveKeepsTheBetterOne()
		{
			Assert.Equal(LevelStatus.Gold, UserInterface.MedalOf("Bronze", 0));
			Assert.Equal(LevelStatus.Silver, UserInterface.MedalOf("Silver", 1));
			Assert.Equal(LevelStatus.Bronze, UserInterface.MedalOf("Bronze", 2));

			ProfileStructure.numLastId = -1;
			GlobalDefines.Instance.GameStatus = GameStatus.Demo;
			GlobalDefines.Instance.ShowEndOfDemo = false;
			SaveStructure.levelStatuses = new LevelStatus[45];
			SaveStructure.openedLevel = 9;
			UserInterface.SaveProgress(3, LevelStatus.Silver);
			UserInterface.SaveProgress(3, LevelStatus.Bronze);
			Assert.Equal(LevelStatus.Silver, SaveStructure.levelStatuses[2]);
			Assert.Equal(9, SaveStructure.openedLevel);
			Assert.Equal(4, SaveStructure.levelNow);
			UserInterface.SaveProgress(45, LevelStatus.Gold);
			Assert.Equal(45, SaveStructure.openedLevel);
			Assert.False(GlobalDefines.Instance.ShowEndOfDemo);
			UserInterface.SaveProgress(7, LevelStatus.Gold);
			Assert.True(GlobalDefines.Instance.ShowEndOfDemo);
		}
	}
}
