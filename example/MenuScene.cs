// The "MainMenu" scene: the menu's named buttons, the player's name, the title, the "PoolObject"
// pool and the popups it spawns (profiles, new player, name taken, delete, options with credits,
// exit, achievements, the game-level chooser), the fade to black, the display-mode confirmation;
// and the "SettingStructure" Resources prefab.
using PathologicalGames;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Register builds the shared prefabs once and keeps five popup roots in static fields; Make,
	/// run each time MainMenu opens, builds the scene and hands those roots to MainMenu, so
	/// Register must run first.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>
		/// Set only by Register and read by Make; null until Register has run.
		/// </summary>
		internal static Transform changePlayer, options, exitGame, achievement, chooser;

		public static void Register()
		{
			// Only registers Make; the scene itself is built when it opens.
			EngineHost.RegisterScene("MainMenu", Make);
			GameObject settings = Build.Prefab("SettingStructure", "SettingStructure");
			settings.tag = "GameController";
			Build.Audio(settings);
			settings.AddComponent<SettingStructure>();
			settings.AddComponent<CustomCursor>().cursorSprite = Build.Sprite("Cursor", settings).transform;

			GameObject go = Build.Prefab(null, "CreateNewUser");
			CreateNewUser user = go.AddComponent<CreateNewUser>();
			user.txtField = Build.Control<UITextField>("TextFieldUserName", go);
			// The text field's SpriteText sits on the field's own object.
			user.txtField.spriteText = user.txtField.gameObject.AddComponent<SpriteText>();
			user.btnCreate = Button("ButtonCreateUser", go, "", true);
			user.btnCancel = Button("ButtonCancelUser", go, "", true);
			// Notice gives the NameExisted prefab its text, its background and its OK button.
			user.spawnNameExisted = Notice(Build.Prefab(null, "NameExisted"), "This name is taken.");

			go = Build.Prefab(null, "DeletePlayer");
			DeletePlayer delete = go.AddComponent<DeletePlayer>();
			Build.Text("DeletePlayerText", go).Text = "Delete this player?";
			delete.yesButton = Button("ButtonYesDelete", go, "", true);
			delete.noButton = Button("ButtonNoDelete", go, "", true);

			go = Build.Prefab(null, "ChangePlayer");
			ChangePlayer cp = go.AddComponent<ChangePlayer>();
			// ChangePlayer gets the CreateNewUser and DeletePlayer roots built just above, so
			// those must be built before it.
			cp.spawnCreateNewUserProfile = user.transform;
			cp.spawnDeletePlayer = delete.transform;
			cp.listPlayer = Build.Object("ListPlayer", go).AddComponent<UIScrollList>();
			cp.newButton = Button("ButtonNewPlayer", go, "New", false);
			cp.deleteButton = Button("ButtonDeletePlayer", go, "Delete", false);
			cp.selectButton = Button("ButtonSelectPlayer", go, "Select", false);
			cp.cancelButton = Button("ButtonCancelPlayer", go, "", true);
			cp.blendButton = Button("BlendChangePlayer", go, "", false);
			// One row template: a renderer, a list item and the SpriteText it shows.
			cp.playerObj = Build.Prefab(null, "PlayerRow");
			cp.playerObj.AddComponent<MeshRenderer>();
			cp.playerObj.AddComponent<UIListItem>().spriteText = cp.playerObj.AddComponent<SpriteText>();
			changePlayer = go.transform;

			go = Build.Prefab(null, "Options");
			Options o = go.AddComponent<Options>();
			// No reference to these sliders, toggles or the Cancel, OK and Credits buttons is kept
			// here; they exist only as named children of Options.
			foreach (string name in new string[] { "Slider_Sound_Volume", "Slider_Music_Volume", "Slider_Ambience_Volume" })
			{
				Build.Control<UISlider>(name, go);
			}
			Build.Control<UIStateToggleBtn>("Toggle_FullScreen", go);
			Build.Control<UIStateToggleBtn>("Toggle_CustomCursor", go);
			Button("ButtonCancelOptions", go, "", true);
			Button("ButtonOKOptions", go, "", true);
			Button("ButtonCreditOptions", go, "Credits", false);
			o.blackTex = Button("BlackTexOptions", go, "", false);
			GameObject credits = Build.Prefab(null, "CreditsPanel");
			Build.Text("CreditsText", credits).Text = "Credits: Example Studio";
			credits.AddComponent<MeshRenderer>();
			// The panel is its own close button: the UIButton sits on the panel object.
			credits.AddComponent<Credits>().closeBtn = credits.AddComponent<UIButton>();
			o.spawnCredits = credits.transform;
			options = go.transform;

			go = Build.Prefab(null, "ExitGame");
			ExitGame exit = go.AddComponent<ExitGame>();
			exit.yesExit = Button("ButtonYesExit", go, "", true);
			exit.noExit = Button("ButtonNoExit", go, "", true);
			exitGame = go.transform;

			go = Build.Prefab(null, "ChooseGameLevel");
			// The array index is the button order: 0 is Relaxed, 1 is Timed.
			go.AddComponent<ChooseGameLevel>().levelButtons = new UIButton[] { Button("ButtonGameLevel0", go, "Relaxed", false), Button("ButtonGameLevel1", go, "Timed", false) };
			chooser = go.transform;

			achievement = Achievements();
		}

		// The achievement list: 33 items named by their keys, each with an earned ("Active") and an
		// unearned picture, and title and description layers (those with 1 or 3 in their names are
		// shown when earned); the texts are TextManager keys, each on a child named item_layer.
		static Transform Achievements()
		{
			GameObject go = Build.Prefab(null, "Achievement");
			Achievement a = go.AddComponent<Achievement>();
			a.cancelAchievement = Button("ButtonCancelAchievement", go, "", true);
			a.totalAchievementRetrieve = Build.Text("TotalAchievement", go);
			a.listItem = Build.Object("ListAchievement", go).AddComponent<UIScrollList>();
			a.listItem.slider = Build.Control<UISlider>("SliderAchievement", go);
			string[] names = ("1_Building_Enthusiast 2_Food_Store 3_Wood_Devotee 4_Stone_Collector 5_Gold_Rush 6_Magic_Gatherer "
				+ "7_Bronze_Medal 8_Silver_Medal 9_Hero 10_The_Champion 11_You_Are_Legendary 12_Road_Maintenance 13_No_Bumpy_Roads "
				+ "14_Peek_A_Boo 15_Goblins_Everywhere 16_Shoo_Shoo 17_Witch_Hunter 18_No_Mercy 19_Builder 20_Untouchable 21_Oops "
				+ "22_Good_Doer 23_SpeedRunner 24_Hard_Worker 25_Time_Freezer 26_Freeze 27_OverProduction 28_Open_The_Portal "
				+ "29_Magneto 30_Its_Already_Midnight 31_The_Twins 32_Golden_Touch 33_SlowMo").Split(' ');
			// Indices 0 and 1 are the two pictures; 2 to 5 carry text.
			string[] layers = { "Active", "Locked", "Name1", "Name2", "Info3", "Info4" };
			a.listItem.sceneItems = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				// Items stack downward 60 units apart, item i at y = -60i, so the 33rd sits at
				// -1920.
				GameObject item = Build.Object(names[i], a.listItem.gameObject, 0f, -60f * i, 0f);
				// The part after the first underscore, upper-cased: "5_Gold_Rush" gives
				// "TROPHY_GOLD_RUSH".
				string key = "TROPHY_" + names[i].Substring(names[i].IndexOf('_') + 1).ToUpperInvariant();
				UIListItem li = item.AddComponent<UIListItem>();
				li.layers = new SpriteRoot[layers.Length];
				for (int j = 0; j < layers.Length; j++)
				{
					UIButton layer = Build.Control<UIButton>(layers[j], item);
					if (j > 1)
					{
						layer.spriteText = Build.Text(names[i] + "_" + layers[j], layer.gameObject);
						// Name1 and Name2 get the key, Info3 and Info4 the key plus "_INFO", such
						// as "TROPHY_GOLD_RUSH_INFO".
						layer.Text = j > 3 ? key + "_INFO" : key;
					}
					li.layers[j] = layer;
				}
				a.listItem.sceneItems[i] = item;
			}
			return go.transform;
		}

		static void Make()
		{
			// Runs on every opening, so each object below is new per visit, while the popups from
			// Register are shared.
			MainMenu m = Build.Object("MainMenu").AddComponent<MainMenu>();
			Build.Object("PoolObject").AddComponent<SpawnPool>();
			m.defaultHolder = Build.Object("DefaultHolder");
			m.interfaceHolder = Build.Object("InterfaceHolder");
			// All five main buttons are unlabelled and localized.
			foreach (string name in new string[] { "Play_Button_MainMenu", "Options_Button_MainMenu", "Exit_Button_MainMenu", "Achievement_Button_MainMenu", "ChangePlayer_Button" })
			{
				Button(name, m.defaultHolder, "", true);
			}
			m.title = Button("Title", m.interfaceHolder, "Save The Prince", false);
			m.title.transform.localPosition = new Vector3(0f, 200f, 0f);
			Build.Text("Welcome", m.interfaceHolder).gameObject.AddComponent<ButtonLocalization>();
			m.userNameText = Build.Text("UserName", m.interfaceHolder);
			m.demoSprite = Build.Sprite("DemoSprite", m.interfaceHolder).gameObject;
			m.btnBuyFull = Button("Button_BuyFull", m.interfaceHolder, "Buy full version", false);
			// New-profile and change-player both point at the same ChangePlayer root.
			m.spawnNewUserProfile = changePlayer;
			m.spawnChangePlayer = changePlayer;
			m.spawnOptions = options;
			m.spawnExit = exitGame;
			m.spawnExtra = achievement;
			m.spawnChooseGameLevel = chooser;
			// Both this and the black sprite are built at the root, with no parent.
			Build.Sprite("LoadingImage", null).gameObject.tag = "Respawn";
			exSprite black = Build.Sprite("BlackLimit", null);
			black.gameObject.tag = "Finish";
			black.gameObject.AddComponent<BoxCollider>().enabled = false;

			ConfirmAspectRatio ca = Build.Object("ConfirmAspectRatio").AddComponent<ConfirmAspectRatio>();
			// Backgrounds are hidden with a disabled collider, OK buttons hidden with none, and
			// the countdown hidden too, so nothing of the confirmation shows until code unhides
			// it.
			ca.bg = Hidden(Button("BgConfirm", ca.gameObject, "", false), true);
			ca.okBtn = Hidden(Button("ButtonOKConfirm", ca.gameObject, "", true), false);
			ca.countDown = Build.Text("CountDown", ca.gameObject);
			ca.countDown.Hide(true);
			ca.bgReturn = Hidden(Button("BgReturn", ca.gameObject, "", false), true);
			ca.okReturnBtn = Hidden(Button("ButtonOKReturn", ca.gameObject, "", true), false);
		}

		/// <summary>A button with its label on it, named by TextManager (ButtonLocalization) when localized.</summary>
		static UIButton Button(string name, GameObject parent, string text, bool localized)
		{
			UIButton b = Build.Control<UIButton>(name, parent);
			// The SpriteText sits on the button's own object; an empty text leaves it unlabelled.
			b.spriteText = b.gameObject.AddComponent<SpriteText>();
			b.Text = text;
			if (localized)
			{
				b.gameObject.AddComponent<ButtonLocalization>();
			}
			return b;
		}

		static UIButton Hidden(UIButton b, bool collider)
		{
			b.Hide(true);
			if (collider)
			{
				b.gameObject.AddComponent<BoxCollider>().enabled = false;
			}
			return b;
		}

		/// <summary>A notice whose OK closes it (NoWindowMode).</summary>
		static Transform Notice(GameObject go, string text)
		{
			NoWindowMode n = go.AddComponent<NoWindowMode>();
			// Children are named from the prefab: "NameExisted" gives NameExistedText,
			// BgNameExisted and ButtonOKNameExisted.
			Build.Text(go.name + "Text", go).Text = text;
			n.bgBtn = Button("Bg" + go.name, go, "", false);
			n.okBtn = Button("ButtonOK" + go.name, go, "", true);
			return go.transform;
		}
	}
}
