// Stand-in for the Unity player and the scene files: the loading, menu, garage, selection, options and store scenes.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static Player.Build;

namespace Player
{
	static class Scenes
	{
		public static bool Reset;
		static Dictionary<string, GameObject> B = new Dictionary<string, GameObject>();

		public static void Register()
		{
			Host.RegisterScene("SceneLoading", Loading);
			Host.RegisterScene("SceneMainMenu", MainMenu);
			Host.RegisterScene("SceneCarSelection", CarSelection);
			Host.RegisterScene("SceneModeSelection", ModeSelection);
			Host.RegisterScene("SceneTimeSelection", () => Add<GuiTimeSelection>(Page("GuiTimeSelection", "btn_back -7 4, btn_day -2 0, btn_night 2 0"), "Layer", ~0));
			Host.RegisterScene("SceneInputSelection", InputSelection);
			Host.RegisterScene("SceneOptions", () => InGame.BuildOptions(Page("GuiOptions", "").transform));
			Host.RegisterScene("SceneStore", Store);
		}

		// the GUI camera, a screen's root with its scaled background, and its buttons "name x y, ..."
		static GameObject Page(string name, string buttons, Transform root = null)
		{
			if (root == null) {
				GuiCamera();
				root = GuiRoot(name);
				Obj("bg", root, 0, 0, 2).AddComponent<SpriteRenderer>().gameObject.AddComponent<BackGroundScale>();
			}
			foreach (string b in buttons.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
				string[] a = b.Trim().Split(' ');
				Fx(Button(a[0], root, F(a[1]), F(a[2])));
			}
			return root.gameObject;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static GameObject Fx(GameObject b)
		{
			Add<ButtonEffect>(b, "_layer", ~0, "_ButtonRenders", new SpriteRenderer[0]);
			return B[b.name] = b;
		}

		static SpriteRenderer Img(string name, Transform parent, float x = 0, float y = 0, bool shown = true)
		{
			SpriteRenderer r = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
			r.enabled = shown;
			return r;
		}

		static void Loading()
		{
			GameObject gui = Page("GuiLoading", "");
			Label("title", gui.transform, 0, 2, "Race The Traffic");
			Obj("Cube", gui.transform).AddComponent<RotateCube>();
			Add<Main>(Obj("Main"), "_reset", Reset, "text", Label("progress", gui.transform, 0, -3), "_progressBar", new Material(), "_gui", gui);
			Obj("LeaderBoard").AddComponent<LeaderBoard>();
			// the debug overlay: its own camera, small buttons at the left edge (clear of every screen's), within 1 unit
			// of the camera (DebugGui casts 1 unit)
			Transform d = Obj("DebugGui", null, 0, 2000).transform;
			GameObject menu = Obj("menu", d);
			string[] names = { "btnMenu", "btnShow", "btnSize+", "btnSize-", "btnClear", "btnCoins" };
			for (int i = 0; i < names.Length; i++)
				Button(names[i], i == 0 ? d : menu.transform, -8.7f, 4.8f - 0.5f * i).GetComponent<BoxCollider>().size = Vector3.one * 0.35f;
			TextMesh fps = Label("FPS", d, 7.5f, -4.6f);
			Add<FPS>(fps.gameObject, "text", fps);
			Add<DebugGui>(d.gameObject, "_camera", GuiCamera("Debug Camera", d, 0, -1), "_text", Label("log", d, -6.5f, 3.4f), "_textFPS", fps.gameObject, "_menu", menu);
		}

		static void MainMenu()
		{
			GameObject root = Page("GuiMainMenu", "btn_play 0 -1, btn_options -6 -4, btn_leaderboard -4 -4, btn_achievements -2 -4, btn_rate 0 -4, btn_share 2 -4, btn_removeads 4 -4");
			Label("title", root.transform, 0, 2, "Race The Traffic");
			Add<GuiMainMenu>(root, "_btn_removeads", B["btn_removeads"], "_btn_rate", B["btn_rate"]);
			// the cross-promotion, in front of the menu, docking at the top right
			Obj("UnscaledPhysics").AddComponent<UnscaledPhysicsController>();
			GameObject cp = Obj("CrossPromotion", root.transform, 0, 0, -2);
			GameObject bg = Obj("background", cp.transform, 0, 0, 1);
			// the controller scales the background to the screen's width and half its height
			BoxCollider dim = bg.AddComponent<BoxCollider>();
			dim.size = new Vector3(1, 2, 0.1f);
			dim.enabled = false;
			bg.AddComponent<SpriteRenderer>();
			bg.AddComponent<BackgroundController>();
			Obj("AdBubbleUI", cp.transform).AddComponent<AdBubbleUIController>();
			Add<CrossPromotionController>(cp, "cameraName", "GUI Camera", "bubblePrefab", Host.BuildPrefab(Bubble), "popUp", Label("popUp", cp.transform, 0, 0),
				"background", bg, "bubbleInitialScale", 0.5f, "bubbleFinalScale", 1f, "dockPosition", 2);
		}

		static GameObject Bubble()
		{
			GameObject b = Obj("Bubble");
			b.tag = "Bubble";
			b.AddComponent<SphereCollider>().radius = 0.5f;
			b.AddComponent<UnscaledPhysicsObject>();
			b.AddComponent<Animator>();
			Add<BubbleController>(b, "drag", 0.5f, "m_velocityMax", 5f, "m_outsideBubbleImage", Img("outside", b.transform), "m_popBubbleImage", Img("pop", b.transform, 0, 0, false),
				"m_outsideShineImage", Img("shine", b.transform), "_adSpriteRenderer", Img("ad", b.transform));
			b.AddComponent<AdBubbleEventHandler>();
			return b;
		}

		static void CarSelection()
		{
			GameObject root = Page("GuiCarSelection", "btn_back -7 4, btn_store 7 4, btn_left -7 0, btn_right 7 0, btn_colorleft -7 -2, btn_colorright 7 -2, btn_play 7 -4, " +
				"btn_buyupgradeEngine -5 -4, btn_buyupgradeHandling -3 -4, btn_buyupgradeBrake -1 -4");
			Transform r = root.transform;
			foreach (string n in new[] { "btn_left", "btn_right", "btn_colorleft", "btn_colorright" })
				Add<EffectButton>(B[n], "_Img", Blanks(3), "_Name_Obj_Sprite", "sprite");
			GameObject buy = Obj("Ob_buy", r, 4, -4);
			Page(null, "btn_buy 0 0", buy.transform);
			// the drag area around the car, behind the buttons and clear of them, within the scripts' 10-unit rays
			GameObject area = Button("area_rotation", r, 0, 0);
			area.transform.localPosition = new Vector3(0, 0, 0.4f);
			area.GetComponent<BoxCollider>().size = new Vector3(12, 6, 1);
			GameObject confirm = Host.BuildPrefab(() => {
				Transform c = GuiRoot("GUIConfirm");
				c.position = new Vector3(0, 1000, -1);
				Label("confirm_text", c, 0, 3.3f, "Are you sure?");
				return Page(null, "btn_confirm_yes -1.5 4, btn_confirm_no 1.5 4", c);
			});
			Add<GuiCarSelection>(root, "Layer", ~0, "btn_play", B["btn_play"], "Ob_buy", buy, "btn_buy", B["btn_buy"], "btn_engine", B["btn_buyupgradeEngine"],
				"btn_handling", B["btn_buyupgradeHandling"], "btn_brake", B["btn_buyupgradeBrake"], "GuiConfirmPrefab", confirm,
				"LabelMoney", Label("LabelMoney", r, 4.5f, 4), "LabelCarPrice", Label("LabelCarPrice", buy.transform, 0, 0.7f),
				"LabelUpgradeEnginePrice", Label("LabelUpgradeEnginePrice", r, -5, -3.3f), "LabelUpgradeHandlingPrice", Label("LabelUpgradeHandlingPrice", r, -3, -3.3f),
				"LabelUpgradeBrakePrice", Label("LabelUpgradeBrakePrice", r, -1, -3.3f),
				"_levelSpeed", Bar("bar_speed", r, 3.5f), "_levelHandling", Bar("bar_handling", r, 3), "_levelBrake", Bar("bar_brake", r, 2.5f), "_base", Floor());
			GameObject unlock = Obj("GuiUnlockAll", r);
			GameObject controls = Obj("Controls", unlock.transform);
			Page(null, "btn_unlock_yes -1.5 2, btn_unlock_no 1.5 2", controls.transform);
			Add<GuiUnlockAll>(unlock, "Layer", ~0, "Controls", controls);
		}

		static LevelBar Bar(string name, Transform parent, float y)
		{
			Transform b = Obj(name, parent, -4, y).transform;
			return Add<LevelBar>(b.gameObject, "_level", Img("level", b).transform, "_next", Img("next", b).transform);
		}

		// the turntable the car stands on in the garage, and the camera the player car looks for
		static Transform Floor()
		{
			MainCamera(0, 3, -7);
			GameObject b = Obj("Base");
			Prefabs.Box(b, 0, -0.5f, 0, 8, 1, 8, false);
			return b.transform;
		}

		static void ModeSelection()
		{
			GameObject root = Page("GuiModeSelection", "btn_back -7 4");
			GameObject modes = Page(null, "btn_oneway -3 0, btn_twoway 0 0, btn_race 3 0", Obj("modes", root.transform).transform);
			GameObject rate = Page(null, "btn_rate_yes -1.5 -2, btn_rate_no 1.5 -2", Obj("ratePopUp", root.transform).transform);
			Label("rate_text", rate.transform, 0, 2, "Do you like Race The Traffic? Rate it!");
			Add<GuiModeSelection>(root, "Layer", ~0, "_button_Back", B["btn_back"], "_button_OneWay", B["btn_oneway"], "_button_TwoWay", B["btn_twoway"],
				"_button_Race", B["btn_race"], "_modeButtons", modes, "_ratePopUp", rate, "_button_Yes", B["btn_rate_yes"], "_button_No", B["btn_rate_no"]);
		}

		static void InputSelection()
		{
			GameObject root = Page("GuiInputSelection", "btn_back -7 4, btn_play 7 -4");
			for (int i = 1; i <= 3; i++)
				Fx(Toggle("btn_inputmode" + i, root.transform, 3 * i - 6, 0));
			Add<GuiInputSelection>(root, "Layer", ~0, "_btn_back", B["btn_back"], "_btn_play", B["btn_play"], "_btn_input1", B["btn_inputmode1"],
				"_btn_input2", B["btn_inputmode2"], "_btn_input3", B["btn_inputmode3"]);
		}

		static void Store()
		{
			GameObject root = Page("GuiStore", "btn_back -7 4, btn_buy1 -4.5 1, btn_buy2 -1.5 1, btn_buy3 1.5 1, btn_buy4 4.5 1, " +
				"btn_remove_ads -3 -2, btn_unlock_all 0 -2, btn_restoreTransactions 3 -2");
			Add<GuiStore>(root, "Layer", ~0, "_btn_removeads", B["btn_remove_ads"], "_btn_unlockall", B["btn_unlock_all"],
				"_btn_restoreTransactions", B["btn_restoreTransactions"], "_labelMoney", Label("coins", root.transform, 4.5f, 4));
		}
	}
}
