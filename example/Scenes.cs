// The scenes the scripts load, each with only the objects, names, tags and components that the
// scripts look up. The build order is that of the game: Streaming first, then the boot check.
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		public static void Register()
		{
			EngineHost.BuildOrder.Add("Streaming");
			EngineHost.BuildOrder.Add("ACheckingSystem");
			EngineHost.RegisterScene("Streaming", delegate { Build.Object("Streaming").AddComponent<Streaming>(); });
			EngineHost.RegisterScene("ACheckingSystem", Boot);
			EngineHost.RegisterScene("ASplashScreen", Splash);
			EngineHost.RegisterScene("Movie", Movie);
			EngineHost.RegisterScene("Loading", Loading);
			EngineHost.RegisterScene("InAppPromo", delegate { });
			MenuScene.Register();
			WorldMapScene.Register();
			LevelScene.Register();
		}

		static void Boot()
		{
			GameObject go = Build.Object("ACheckingSystem");
			go.AddComponent<ACheckingSystem>();
			go.AddComponent<AddCS>();
		}

		static void Splash()
		{
			Build.Sprite("PublisherLogo", null).gameObject.AddComponent<SplashScreen>();
		}

		static void Movie()
		{
			GameObject go = Build.Object("Movie");
			Movie movie = go.AddComponent<Movie>();
			movie.movieVolume = Build.Audio(go);
			GameObject player = Build.Object("PlayMovie", go);
			movie.playMovie = player.AddComponent<PlayMovie>();
			movie.playMovie.movieAS = Build.Audio(player);
			Build.Control<UIButton>("BlackTexture", null);
			Build.Sprite("LoadingImage", null).gameObject.tag = "Respawn";
			exSprite limit = Build.Sprite("BlackLimit", null);
			limit.gameObject.tag = "Finish";
			limit.gameObject.AddComponent<BoxCollider>().enabled = false;
		}

		static void Loading()
		{
			Build.Object("Loading").AddComponent<Loading>().image = Build.Sprite("LoadingImage", null);
		}
	}
}
