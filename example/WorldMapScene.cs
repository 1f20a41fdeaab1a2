// The "WorldMap" scene: the map with its 45 level dots (each under a button "DotLevel" + number),
// the editor dot, cameras, clouds, click particles, Menu and Play, swipes and the fades.
using UnityEngine;

namespace Example
{
	public static class WorldMapScene
	{
		/// <summary>
		/// Builds the five stage prefabs and the level label once; Make builds the map itself each
		/// time the scene opens.
		/// </summary>
		public static void Register()
		{
			EngineHost.RegisterScene("WorldMap", Make);
			for (int i = 1; i <= 5; i++)
			{
				Build.Prefab("WorldMap/Stage" + i, "Stage" + i);
			}
			GameObject label = Build.Prefab("WorldMap/LevelWhenOver", "LevelWhenOver");
			label.AddComponent<MeshRenderer>();
			label.AddComponent<UIButton>().spriteText = Build.Text("Text", label);
		}

		static void Make()
		{
			GameObject map = Build.Object("WorldMap");
			WorldMap wm = map.AddComponent<WorldMap>();
			wm.levelWhenOverHolder = Build.Object("LevelWhenOverHolder", map);
			wm.worldMapCam = Build.Object("WorldMapCamera").AddComponent<Camera>();
			wm.particleCam = Build.Object("ParticleCamera").AddComponent<Camera>();
			wm.cloudAnim = new Transform[3];
			for (int i = 0; i < wm.cloudAnim.Length; i++)
			{
				// Clouds sit at x = -1000, -100 and 800, all at z = 10.
				wm.cloudAnim[i] = Build.Object("Cloud" + (i + 1), map, -1000f + 900f * i, 0f, 10f).transform;
			}
			wm.animClickParticle = new PackedSprite[2];
			for (int i = 0; i < wm.animClickParticle.Length; i++)
			{
				wm.animClickParticle[i] = Build.Object("ClickParticle" + (i + 1), map).AddComponent<PackedSprite>();
			}
			wm.dotLevelStat = new GameObject[45];
			for (int i = 0; i < wm.dotLevelStat.Length; i++)
			{
				UIButton button = Build.Control<UIButton>("DotLevel" + (i + 1), map);
				// Dot i sits at x = -600 + 27i on a sine wave of height 150: the fourth dot (i =
				// 3) lands near (-519, 150).
				button.transform.localPosition = new Vector3(-600f + 27f * i, 150f * Mathf.Sin(i * 0.5f), 0f);
				// The array holds the Dot children, not the buttons; index i belongs to
				// DotLevel(i+1).
				wm.dotLevelStat[i] = Build.Object("Dot" + (i + 1), button.gameObject);
				wm.dotLevelStat[i].AddComponent<MeshRenderer>();
			}
			wm.dotLevelEditor = Build.Control<UIButton>("DotEditor", map);
			wm.menuBtn = Build.Control<UIButton>("Menu", map);
			wm.playBtn = Build.Control<UIButton>("Play", map);
			Build.Object("SwipeWorldMap").AddComponent<SwipeWorldMap>();
			Build.Object("EasyTouch").AddComponent<EasyTouch>();
			UserInterface ui = Build.Object("UserInterface").AddComponent<UserInterface>();
			ui.blackTexture = Build.Sprite("BlackTexture", ui.gameObject);
			ui.blackTexture.color = new Color(1f, 1f, 1f, 0f);
			ui.blackTexture.gameObject.AddComponent<BoxCollider>().enabled = false;
			// Fully transparent, collider disabled and inactive, so the fade starts unseen.
			ui.blackTexture.gameObject.SetActive(false);
		}
	}
}
