/*
 * Runs the game's menu scenes through scripted steps and checks the results in three ways: the
 * scene name in Application.loadedLevelName, the text and button lines that Play.Look reports, and
 * the lines the game prints for platform and purchase calls. Most tests start from Play.Menu or
 * from the Garage and TimeOfDay helpers, which add more steps to it, and every test ends with
 * Play.NoErrors. Money, cars, modes and settings are read back from the Configuration and
 * Market.Store singletons through C and S, so an assertion on them sees whatever the steps before
 * it wrote.
 */
using System.Linq;
using BxLib.BxAds.CrossPromotion;
using UnityEngine;
using Xunit;

namespace RaceTheTraffic.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// These are getters, so every use reads the current Instance rather than one captured when
		/// the test class was first used.
		/// </summary>
		static Configuration C { get { return Configuration.Instance; } }
		static Market.Store S { get { return Market.Store.Instance; } }
		const ePlayerCarType Shelby = ePlayerCarType.CarShelby;

		static void At(string scene)
		{
			Assert.Equal(scene, Application.loadedLevelName);
		}

		/// <summary>
		/// Each expected line is also the assertion message, so a failure names the line that was
		/// never printed; the lines are checked one by one, in no order.
		/// </summary>
		static void Saw(Play p, params string[] lines)
		{
			foreach (string l in lines)
				Assert.True(p.Printed(l), l);
		}

		// the garage with the debug overlay's 500,000 coins
		static Play Garage()
		{
			return Play.Menu().Run("tap btnMenu", "tap btnCoins", "tap btnMenu", "tap btn_play");
		}

		// the time of day, the rate pop-up answered yes so that it stays closed
		static Play TimeOfDay()
		{
			return Play.Menu().Run("tap btn_play", "tap btn_play", "tap btn_rate_yes", "tap btn_oneway", "wait 1");
		}

		[Fact]
		public void StartLoadsWithProgressThenMainMenu()
		{
			// The loading text starts at 0 % and shows 90 % after 0.3 s; progress keeps the
			// TextMesh itself, so the 100 % check after another 0.9 s reads its text directly.
			Play p = new Play();
			Assert.Contains("text progress: 0 %", p.Look());
			TextMesh progress = p.Find<TextMesh>("progress");
			Assert.Contains("text progress: 90 %", p.Run("wait 0.3").Look());
			p.Run("wait 0.9");
			Assert.Equal("100 %", progress.text);
			Saw(p, "BxAds.ClearGameNotifications()", "BxAds.SetGameNotificationActive(true)",
				"BxAds.SetGameNotification(dailyNotificationTitle, dailyNotificationMessage, 259200, 1)", "BxAds.OnLoaded()");
			// Loading reaches 100 % while the game is still in SceneLoading; only the extra 0.2 s
			// moves it on to the main menu.
			At("SceneLoading");
			p.Run("wait 0.2");
			At("SceneMainMenu");
			Play.NoErrors();
		}

		[Fact]
		public void MainMenuButtonsThenBackLeavesBubbleModeElseQuits()
		{
			Play p = Play.Menu();
			Saw(p, "CrossPromotionManager.ExitBubbleMode()");
			Assert.False(p.Session.Done);
			p.Run("tap btn_leaderboard", "tap btn_achievements", "tap btn_rate", "tap btn_share", "tap btn_removeads");
			Saw(p, "BxAds.GPGShowLeaderboards()", "BxAds.GPShowAchievements()", "BxAds.OnRate(https://play.google.com/store/apps/details?id=com.example.racethetraffic)",
				"BxAds.OnShare(Race The Traffic, Hey! I'm playing Race the Traffic. Get your car and let's race! https://play.google.com/store/apps/details?id=com.example.racethetraffic)",
				"OpenIAB.purchaseProduct(removeads)");
			// Without approval the remove-ads purchase is only requested: its button stays on
			// screen and its ticket stays unbought.
			Assert.Contains("button btn_removeads", p.Look());
			Assert.False(S.FindTicket("removeads").IsBought());
			// Here back quits: the exit call and quit are printed, and only then does the session
			// report Done.
			p.Run("back");
			Saw(p, "BxAds.OnExitGame()", "quit");
			Assert.True(p.Session.Done);
			Play.NoErrors();
		}

		[Fact]
		public void GarageBrowsesBuysUpgradesAndPlaysAnOwnedCar()
		{
			Play p = Garage().Run("back");
			At("SceneMainMenu");
			string look = p.Run("tap btn_play").Look();
			Assert.Contains("text LabelMoney: 500,000", look);
			Assert.Contains("button btn_play", look);
			Assert.DoesNotContain("LabelCarPrice", look);
			// Moving right, changing the colour and moving back left leaves the first car red;
			// moving right again shows Shelby in blue with colour index 1, so the colour chosen
			// for a car is kept while browsing.
			p.Run("tap btn_right", "tap btn_colorright", "tap btn_left");
			Assert.Equal("red", p.Find<Renderer>("body").material.name);
			look = p.Run("tap btn_right").Look();
			Assert.Equal(1, C.getPlayerCarColor(Shelby));
			Assert.Equal("blue", p.Find<Renderer>("body").material.name);
			Assert.Contains("text LabelCarPrice: 20,000", look);
			Assert.DoesNotContain("btn_play", look);
			Transform car = GameObject.Find("CarShelby(Clone)").transform, bar = GameObject.Find("bar_speed").GetComponentInChildren<SpriteRenderer>().transform;
			float turn = car.eulerAngles.y, level = bar.localScale.x;
			p.Run("drag area_rotation 200");
			// Mathf.DeltaAngle gives the shortest signed difference, so a yaw going from 10 to 275
			// counts as -95 and passes, even though the raw angle grew.
			Assert.InRange(Mathf.DeltaAngle(turn, car.eulerAngles.y), -100, -90);
			p.Run("tap btn_buy", "tap btn_confirm_no", "tap btn_buy", "back");
			Assert.DoesNotContain("btn_confirm", p.Look());
			Assert.False(S.FindCarTicket(Shelby).IsBought());
			// 500,000 minus 20,000 for Shelby and 10,000 for the first engine level gives the
			// 470,000 checked next, and the next engine level is then priced at 20,000.
			look = p.Run("tap btn_buy", "tap btn_confirm_yes", "tap btn_buyupgradeEngine", "tap btn_confirm_yes").Look();
			Assert.Contains("text LabelMoney: 470,000", look);
			Assert.Contains("text LabelUpgradeEnginePrice: 20,000", look);
			Assert.Equal(1, S.FindUpgradeTicket(Shelby, eUpgradeType.Engine).upgradeLevel);
			Assert.True(bar.localScale.x > level);
			p.Run("tap btn_play");
			At("SceneModeSelection");
			Assert.Equal(Shelby, C.getPlayerCarType());
			Play.NoErrors();
		}

		[Fact]
		public void UnlockAllOfferedInTheGarageRefusedUnpaidOrGivesEveryCar()
		{
			Play p = Play.Menu().Run("tap btn_play");
			Saw(p, "BxAds.Prompt(Unlock All, Would you like to unlock all items?)", "OpenIAB.purchaseProduct(unlockall)");
			Assert.False(S.FindCarTicket(Shelby).IsBought());
			// From here on purchases are approved, so the next visit to the garage unlocks every
			// car type below MaxCars.
			OnePF.OpenIAB.TestApproves = true;
			p.Run("back", "tap btn_play");
			Saw(p, "UnlockAll success");
			for (ePlayerCarType c = 0; c < ePlayerCarType.MaxCars; c++)
				Assert.True(S.FindCarTicket(c).IsBought());
			Assert.Contains("button btn_play", p.Run("tap btn_right").Look());
			p.Run("back", "tap btn_play");
			// Of the three visits to the garage only two print a prompt: the visit after the
			// unlock asks nothing more.
			Assert.Equal(2, p.Session.Lines.Count(l => l.StartsWith("BxAds.Prompt")));
			Play.NoErrors();
		}

		[Fact]
		public void StoreRefusesUnpaidPurchasesAndShowsTheCoins()
		{
			Play p = Garage().Run("tap btn_store", "tap btn_buy1", "tap btn_buy2", "tap btn_buy3", "tap btn_buy4", "tap btn_remove_ads", "tap btn_unlock_all");
			At("SceneStore");
			foreach (string sku in new[] { "coins1", "coins2", "coins3", "coins4", "removeads", "unlockall" })
				Saw(p, "OpenIAB.purchaseProduct(" + sku + ")");
			string look = p.Look();
			// Both buttons still appear as adjacent lines, so neither purchase took effect, and
			// the coin stock stays at the 500,000 from Garage.
			Assert.Contains("button btn_remove_ads\nbutton btn_unlock_all\n", look);
			Assert.DoesNotContain("btn_restoreTransactions", look);
			Assert.Contains("text coins: 500,000", look);
			Assert.Equal(500000, S.FindCoin().Stock);
			p.Run("back");
			At("SceneCarSelection");
			Play.NoErrors();
		}

		[Fact]
		public void ModeSelectionRatePopUpThenModeKept()
		{
			Play p = Play.Menu().Run("tap btn_play", "tap btn_play");
			string look = p.Look();
			// The first visit to mode selection shows only the rate pop-up; the mode buttons
			// appear once it is answered.
			Assert.Contains("button btn_rate_yes\nbutton btn_rate_no", look);
			Assert.DoesNotContain("btn_oneway", look);
			look = p.Run("tap btn_rate_no").Look();
			Assert.Contains("button btn_oneway", look);
			Assert.DoesNotContain("btn_rate", look);
			p.Run("tap btn_twoway", "wait 1");
			At("SceneTimeSelection");
			Assert.Equal(eGameMode.TwoWay, C.getGameMode());
			// Because the pop-up was answered no, it appears again; answering yes rates the game,
			// and afterwards it stays away.
			p.Run("back", "tap btn_rate_yes");
			Saw(p, "BxAds.OnRate(https://play.google.com/store/apps/details?id=com.example.trafficracer)", "BxAds.HasRated()");
			p.Run("tap btn_race", "wait 1");
			Assert.Equal(eGameMode.Race, C.getGameMode());
			Assert.DoesNotContain("btn_rate", p.Run("back", "wait 0.1").Look());
			p.Run("back");
			At("SceneCarSelection");
			Play.NoErrors();
		}

		[Fact]
		public void TimeOfDayKeptThenControlsOnlyTheFirstTime()
		{
			Play p = TimeOfDay().Run("tap btn_night");
			At("SceneInputSelection");
			Assert.True(C.getNightMode());
			p.Run("back", "tap btn_back");
			At("SceneModeSelection");
			p.Run("tap btn_oneway", "wait 1", "tap btn_day");
			At("SceneInputSelection");
			Assert.False(C.getNightMode());
			// After a race has been played, choosing night goes straight to SceneInGameNight,
			// where the first time it led to SceneInputSelection.
			p.Run("tap btn_play", "wait 4.5", "tap btn_pause", "tap btn_mainmenu", "tap btn_play", "tap btn_oneway", "wait 1", "tap btn_night");
			At("SceneInGameNight");
			Play.NoErrors();
		}

		[Fact]
		public void ControlsKeptAndShownThenPlayStartsTheRace()
		{
			Play p = TimeOfDay().Run("tap btn_day");
			// Control mode 2 is marked on at first; tapping mode 1 moves the marker and sets
			// accelerometer turning.
			Assert.Contains("text btn_inputmode2_on: on", p.Look());
			string look = p.Run("tap btn_inputmode1").Look();
			Assert.Contains("text btn_inputmode1_on: on", look);
			Assert.DoesNotContain("btn_inputmode2_on", look);
			Assert.Equal(eInputMode.turnAccelerometer, C.getInputMode().turnMode);
			p.Run("tap btn_inputmode3", "back");
			At("SceneTimeSelection");
			Assert.Contains("text btn_inputmode3_on: on", p.Run("tap btn_day").Look());
			p.Run("tap btn_play", "wait 4.5");
			At("SceneInGame");
			Assert.Equal(eGameState.play, Play.Game().getGameState());
			Play.NoErrors();
		}

		[Fact]
		public void OptionsFromTheMainMenu()
		{
			Play p = Play.Menu().Run("tap btn_options", "tap btn_sound", "tap btn_music");
			At("SceneOptions");
			AudioSource music = p.Find<AudioSource>("MusicSource");
			string look = p.Look();
			Assert.DoesNotContain("btn_sound_on", look);
			Assert.DoesNotContain("btn_music_on", look);
			Assert.False(C.getSound() || C.getMusic());
			Assert.Equal(0, AudioListener.volume + music.volume);
			look = p.Run("tap btn_sound", "tap btn_music", "tap btn_inputmode3").Look();
			Assert.Contains("text btn_inputmode3_on: on\ntext btn_sound_on: on\ntext btn_music_on: on", look);
			Assert.True(C.getSound() && C.getMusic());
			// Each volume is 0 or 1, so the sum goes from 0 with both off to 2 with both on;
			// control mode 3 is touch-area turning.
			Assert.Equal(2, AudioListener.volume + music.volume);
			Assert.Equal(eInputMode.turnTouchArea, C.getInputMode().turnMode);
			Assert.Contains("button btn_gdpr_no", p.Run("tap btn_gdpr_show").Look());
			Assert.DoesNotContain("btn_gdpr_no", p.Run("back").Look());
			At("SceneOptions");
			// Revoking and answering no saves the refusal and closes the panel, and after that the
			// options scene no longer offers btn_gdpr_show.
			look = p.Run("tap btn_gdpr_show", "tap btn_gdpr_revoke", "tap btn_gdpr_no", "tap btn_privacy_policy").Look();
			Assert.DoesNotContain("btn_gdpr_no", look);
			Saw(p, "BxAds.saveConsentAccepted(false)", "open https://publisher.example/RTT/privacy-policy/");
			p.Run("tap btn_back");
			At("SceneMainMenu");
			Assert.DoesNotContain("btn_gdpr_show", p.Run("tap btn_options").Look());
			p.Run("tap btn_cruz");
			At("SceneMainMenu");
			p.Run("tap btn_options", "back");
			At("SceneMainMenu");
			Play.NoErrors();
		}

		[Fact]
		public void APromotionDocksFloatsAndOpensItsUrl()
		{
			// After 2 s the first promotion's bubble is docked and bubble mode is off; one more
			// second and it floats at scale 1, with bubble mode on and the background button
			// shown.
			Play p = new Play().Run("wait 2");
			BubbleController b = p.Find<BubbleController>("Bubble(Clone)");
			Assert.True(b.docked);
			Assert.False(CrossPromotionManager.GetInstance().isInBubbleMode);
			p.Run("wait 1");
			Assert.False(b.docked);
			Assert.Equal(1, b.transform.localScale.x, 2);
			Assert.True(CrossPromotionManager.GetInstance().isInBubbleMode);
			Assert.Contains("button background", p.Look());
			p.Run("tap Bubble(Clone)", "wait 0.5");
			Saw(p, "open https://play.google.com/store/apps/details?id=com.example.promo1");
			// This uses Unity's conversion of a destroyed Object to false: tapping the bubble
			// opens its page, destroys it and ends bubble mode.
			Assert.False(b);
			Assert.False(CrossPromotionManager.GetInstance().isInBubbleMode);
			Assert.DoesNotContain("button background", p.Look());
			Play.NoErrors();
			// the first promotion's bubble gone while it still moves to its dock: no script error, no bubble mode
			p = new Play().Run("wait 2");
			Object.Destroy(GameObject.Find("Bubble(Clone)"));
			p.Run("wait 1.5");
			Assert.False(CrossPromotionManager.GetInstance().isInBubbleMode);
			Play.NoErrors();
		}

		[Fact]
		public void DebugOverlay()
		{
			Play p = Play.Menu();
			Assert.DoesNotContain("btnShow", p.Look());
			// an approved purchase writes a line to the log
			OnePF.OpenIAB.TestApproves = true;
			string look = p.Run("tap btnMenu", "tap btnShow", "tap btn_removeads").Look();
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("button btnSize+\nbutton btnSize-", look);
			Assert.Contains("text log: remove ads success", look);
			Transform log = p.Find<Transform>("log");
			p.Run("tap btnSize+");
			// One size step changes the log's scale by 0.1, from 1 to 1.1, and size- brings it
			// back to 1; closing the overlay restores timeScale 1.
			Assert.Equal(1.1f, log.localScale.x, 3);
			p.Run("tap btnSize-", "tap btnClear", "tap btnCoins", "tap btnMenu", "wait 1.2");
			Assert.Equal(1, log.localScale.x, 3);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(500000, S.FindCoin().Stock);
			look = p.Look();
			Assert.DoesNotContain("btnShow", look);
			Assert.DoesNotContain("text log", look);
			Assert.Contains("text FPS: ", look);
			Play.NoErrors();
		}

		[Fact]
		public void SavedDataSurvivesARestartAndResetClearsIt()
		{
			Play p = Garage().Run("tap btn_right", "tap btn_buy", "tap btn_confirm_yes", "tap btn_buyupgradeBrake", "tap btn_confirm_yes", "tap btn_colorright",
				"back", "tap btn_options", "tap btn_music");
			string[] garage = { "wait 3", "back", "wait 0.5", "tap btn_play", "tap btn_right" };
			// With false as the second argument everything is restored: Shelby owned, 470,000
			// coins (500,000 minus 20,000 minus 10,000 for the brake), the next brake level at
			// 20,000, blue paint and music at volume 0.
			Play q = new Play(p.Prefs, false).Run(garage);
			string look = q.Look();
			Assert.Contains("button btn_play", look);
			Assert.Contains("text LabelMoney: 470,000", look);
			Assert.Contains("text LabelUpgradeBrakePrice: 20,000", look);
			Assert.Equal("blue", q.Find<Renderer>("body").material.name);
			Assert.Equal(0, q.Find<AudioSource>("MusicSource").volume);
			// With the default argument the same prefs give a fresh game: Shelby for sale at
			// 20,000, 0 coins, red paint and music at 1.
			q = new Play(p.Prefs).Run(garage);
			look = q.Look();
			Assert.Contains("text LabelCarPrice: 20,000", look);
			Assert.Contains("text LabelMoney: 0", look);
			Assert.Equal("red", q.Find<Renderer>("body").material.name);
			Assert.Equal(1, q.Find<AudioSource>("MusicSource").volume);
			Play.NoErrors();
		}
	}
}
