// Stand-in for PoolManager (PathologicalGames): the named pools, each made by a SpawnPool component.
using System.Collections.Generic;

namespace PathologicalGames
{
	public static class PoolManager
	{
		/// <summary>Every awake SpawnPool under its poolName.</summary>
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}
}
