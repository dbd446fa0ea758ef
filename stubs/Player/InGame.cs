// Stand-in for the Unity player and the scene files: SceneInGame and SceneInGameNight, the race, with the four in-game GUI prefabs.
using UnityEngine;
using static Player.Build;
using static Player.Prefabs;

namespace Player
{
	public static class InGame
	{
		public const float Width = 16;

		public static void Register()
		{
			Host.RegisterScene("SceneInGame", () => Scene(false));
			Host.RegisterScene("SceneInGameNight", () => Scene(true));
		}

		static void Scene(bool night)
		{
			// triggers sit from 1 m up, above the scripts' rays at 0.5 m (a hit there stops the traffic spawning)
			// the checkpoint, the finish line in race mode: 1500 m from the start (z 50), then every 2000 m
			GameObject checkpoint = Obj("Checkpoint", null, 0, 0, 1550);
			Box(checkpoint, Width / 2, 2.5f, 0, Width + 24, 3, 10);
			Add<Checkpoint>(checkpoint, "_cuadros", Obj("cuadros", checkpoint.transform), "_texto", Label("checkpoint_text", checkpoint.transform, Width / 2, 5, "CHECKPOINT"));

			GameObject game = Obj("Game");
			game.AddComponent<AudioSource>();
			Add<Game>(game, "MaxHealth", 100, "MinVelocityOverTake", 100, "MinVelocityHighSpeed", 150, "MinVelocityOppositeDistance", 100,
				"ScoreOverTake", 100, "ScoreHighSpeedTime", 20, "ScoreDistance", 1, "ScoreOppositeDistance", 2, "ScoreCheckpoint", 500, "ScoreWinRace", 1000,
				"MaxIACarPool", 12, "InitialTime", 45, "CheckpointTime", 35, "RaceDistance", 1500, "CoeficienteMoneyDay", 0.5f, "CoeficienteMoneyNight", 0.75f,
				"_checkpoint", checkpoint, "_hornSound", Clip("horn"), "_crashSounds", new[] { Clip("crash1"), Clip("crash2") }, "_skidSound", Clip("skid"),
				"_backfireSound", Clip("backfire"), "IACarHornSound", Clip("iahorn"), "AnchoRoad", Width, "CantidadCarriles", 4);

			GameObject spawner = Obj("IACarSpawner");
			Box(spawner, 0, 2.5f, 0, Width + 40, 3, 10);
			Add<IACarSpawner>(spawner, "m_mask", ~0, "RaceModeOptions", new IACarSpawner.IACarSpawnerOptions { CantidadAutos = 4, LargoRoad = 200 },
				"TimeModeOptions", new IACarSpawner.IACarSpawnerOptions { CantidadAutos = 6, LargoRoad = 200 });

			GameObject cam = MainCamera(Width / 2, 3, 43);
			// the zone that takes away the traffic the player left behind: 22 to 42 m behind the car (the camera
			// follows 7 m behind), kinematic so that it meets the traffic, which has no rigidbody
			GameObject delete = Obj("IACarDelete", cam.transform, 0, -1.8f, -25);
			Box(delete, 0, 0, 0, Width + 40, 0.6f, 20);
			delete.AddComponent<Rigidbody>().isKinematic = true;
			delete.AddComponent<IACarDelete>();

			Camera gui = GuiCamera("GUI Camera", null, 0, -1000);
			Add<GUIController>(gui.gameObject, "GuiInGameType", Host.BuildPrefab(InGameGui), "GuiEndGameType", Host.BuildPrefab(EndGui),
				"GuiInGameOptionsType", Host.BuildPrefab(() => Options(null, -990)), "GuiReviveType", Host.BuildPrefab(ReviveGui));
			GameObject countDown = Obj("CountDown", gui.transform, 0, 1.5f, 10);
			Add<CountDown>(countDown, "_count_3", Label("count_3", countDown.transform, 0, 0, "3"), "_count_2", Label("count_2", countDown.transform, 0, 0, "2"),
				"_count_1", Label("count_1", countDown.transform, 0, 0, "1"), "_count_go", Label("count_go", countDown.transform, 0, 0, "GO"));

			if (night) {
				GameObject lights = Obj("RoadLights");
				for (int i = 0; i < 5; i++) {
					GameObject l = Obj("RoadLight", lights.transform, 0, 0, 50 + 40 * i);
					l.AddComponent<Light>();
					Add<RoadLightController>(l, "_desplazamiento", 200);
				}
			}
		}

		// GUIController instantiates its prefabs at the origin: their content sits in front of the GUI camera, far
		// behind the road, so that y 0 is the middle of the screen as GuiEndGame expects
		static Transform Panel(GameObject root, float z = -990)
		{
			return Obj("panel", root.transform, 0, 0, z).transform;
		}

		static GameObject InGameGui()
		{
			GameObject root = Obj("GuiInGame");
			Transform p = Panel(root);
			// where a finger steers or accelerates in the touch-area modes: on screen, beyond the buttons' ray
			foreach (string a in new[] { "area_left", "area_right" })
				Button(a, p, a == "area_left" ? -4 : 4, 0).transform.localPosition += new Vector3(0, 0, 15);
			Add<GuiInGame>(root, "Layer", ~0, "_btn_left", Button("btn_left", p, -7.5f, -4), "_btn_right", Button("btn_right", p, -5.5f, -4),
				"_btn_horn", Button("btn_horn", p, 0, -4), "_btn_brake", Button("btn_brake", p, 5.5f, -4), "_btn_gas", Button("btn_gas", p, 7.5f, -4),
				"_btn_pause", Button("btn_pause", p, 7.5f, 4), "_labelTime", Label("time", p, -6, 4), "_labelScore", Label("score", p, -2, 4),
				"_labelSpeed", Label("speed", p, 2, 4), "_labelHealth", Label("health", p, -6, 3), "_labelDistance", Label("distance", p, 2, 3));
			return root;
		}

		static GameObject ReviveGui()
		{
			GameObject root = Obj("GuiRevive");
			Transform p = Panel(root);
			Label("revive", p, 0, 2, "REVIVE?");
			Label("revive_price", p, -3, -1, "10,000");
			GameObject coins = Button("btn_reviveCoins_yes", p, -3, 0), video = Button("btn_reviveVideo_yes", p, 0, 0);
			foreach (GameObject b in new[] { coins, video })
				Add<EffectButton>(b, "_Img", Blanks(3), "_Name_Obj_Sprite", "sprite");
			Button("btn_revive_no", p, 3, 0);
			Add<GuiRevive>(root, "Layer", ~0, "_btn_Yes_Coins", coins, "_btn_Yes_Video", video);
			return root;
		}

		// GuiEndGame moves itself in front of the GUI camera
		static GameObject EndGui()
		{
			GameObject root = Obj("GuiEndGame");
			Transform t = root.transform;
			GameObject labels = Obj("labels", t), buttons = Obj("buttons", t), popup = Button("popup-reward", t, 0, -1.5f), native = Obj("box_native", t);
			native.SetActive(false);
			Add<LabelsGuiEndGame>(labels, "_score", Label("end_score", labels.transform, 0, 3), "_distance", Label("end_distance", labels.transform, 0, 2),
				"_overtakes", Label("end_overtakes", labels.transform, 0, 1), "_coins", Label("end_coins", labels.transform, 0, 0));
			GameObject restart = Button("btn_restart", buttons.transform, -3, -3.5f), menu = Button("btn_mainmenu", buttons.transform, 0, -3.5f),
				removeAds = Button("btn_removeads", buttons.transform, 3, -3.5f), reward = Button("btn_AdsReward", t, 5, 0);
			Add<GuiEndGame>(root, "Layer", ~0, "_btn_removeads", removeAds, "_btn_adsReward", reward, "_Popup_Reward", popup,
				"Text_Popup_Reward", Label("reward_coins", popup.transform, 0, 0.8f), "_Botonera", buttons, "_Labels", labels,
				"_LabelGameOver", Label("game_over", t, 0, 4.2f, "GAME OVER"), "_button_Menu", menu, "_button_RemoveAds", removeAds,
				"_button_Rewards", reward, "_button_Restart", restart, "_gameOverBox", Obj("box", t), "_gameOverBoxNativeAd", native,
				"_titles", Obj("titles", t), "_values", Obj("values", t), "_money", Obj("money", t));
			return root;
		}

		// the options screen, in the race (the pause) and from the main menu (SceneOptions)
		public static GameObject BuildOptions(Transform parent)
		{
			return Options(parent, 0);
		}

		static GameObject Options(Transform parent, float z)
		{
			GameObject root = Obj("GuiInGameOptions", parent);
			Transform p = Panel(root, z);
			GameObject gdpr = Obj("panel_gdpr", p);
			Label("gdpr_text", gdpr.transform, 0, -1, "Personalised ads");
			Button("btn_gdpr_no", gdpr.transform, -6, -2);
			Button("btn_gdpr_revoke", gdpr.transform, 6, -2);
			Button("btn_cruz", p, 7.5f, 4);
			Add<GuiInGameOptions>(root, "Layer", ~0, "_btn_back", Button("btn_back", p, -7.5f, 4), "_btn_resume", Button("btn_resume", p, -3, 2),
				"_btn_restart", Button("btn_restart", p, 0, 2), "_btn_mainmenu", Button("btn_mainmenu", p, 3, 2),
				"_btn_input1", Toggle("btn_inputmode1", p, -3, 0), "_btn_input2", Toggle("btn_inputmode2", p, 0, 0), "_btn_input3", Toggle("btn_inputmode3", p, 3, 0),
				"_btn_sound", Toggle("btn_sound", p, -1.5f, -2.5f), "_btn_music", Toggle("btn_music", p, 1.5f, -2.5f),
				"_btn_gdpr", Button("btn_gdpr_show", p, -2, -4), "_panel_gdpr", gdpr, "_btn_privacy_policy", Button("btn_privacy_policy", p, 2, -4));
			return root;
		}
	}
}
