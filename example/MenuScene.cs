// The "MainMenu" scene.
using UnityEngine;

namespace Example
{
	public static class MenuScene
	{
		public static void Register()
		{
			EngineHost.RegisterScene("MainMenu", Make);
		}

		static void Make()
		{
		}
	}
}
