// The "WorldMap" scene.
using UnityEngine;

namespace Example
{
	public static class WorldMapScene
	{
		public static void Register()
		{
			EngineHost.RegisterScene("WorldMap", Make);
		}

		static void Make()
		{
		}
	}
}
