// The "LevelEditor" scene.
using UnityEngine;

namespace Example
{
	public static class LevelScene
	{
		public static void Register()
		{
			EngineHost.RegisterScene("LevelEditor", Make);
		}

		static void Make()
		{
		}
	}
}
