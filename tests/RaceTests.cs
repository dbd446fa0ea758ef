/*
 * end-to-end tests that drive a race through Play's typed commands, then check the game state, the
 * time scale, labels parsed from `look` output, the traffic cars, the ads log and the store. Each
 * test starts from Play.Race or Play.Menu on a fresh, reset prefs file. Configuration, the store
 * and BxAds are singletons that the tests read and change directly. The helpers below are shared:
 * Label reads a number off the screen, State checks state and time scale together, Traffic picks
 * out the live AI cars, and ToCheckpoint drives to the checkpoint.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BxLib.BxAds;
using UnityEngine;
using Xunit;

namespace RaceTheTraffic.Tests
{
	public class RaceTests
	{
		/// <summary>
		/// only the leading integer digits are captured: "text speed: 85" gives 85, and "10,000"
		/// would give 10. If the label is missing, the group is empty and float.Parse throws.
		/// </summary>
		static float Label(Play p, string name)
		{
			return float.Parse(Regex.Match(p.Look(), "text " + name + ": (-?\\d+)").Groups[1].Value);
		}

		/// <summary>
		/// the game state and Time.timeScale are asserted as a pair: these tests expect timeScale 0
		/// during the countdown and pause, and 1 during play and at the end.
		/// </summary>
		static void State(Game g, eGameState s, float timeScale)
		{
			Assert.Equal(s, g.getGameState());
			Assert.Equal(timeScale, Time.timeScale);
		}

		static IACarController[] Traffic()
		{
			// only cars that are active and have not collided, so a car knocked out by a crash
			// drops out of the lane and direction checks.
			return Object.FindObjectsOfType<IACarController>().Where(c => c.getIsActive() && !c.getCollision()).ToArray();
		}

		// holds the gas until the checkpoint (race mode: the finish line) is passed
		static void ToCheckpoint(Play p, Game g)
		{
			// at most 25 holds of 2 s each, so up to 50 s of gas; the loop stops as soon as the
			// count leaves 0, and then exactly one checkpoint must have been passed.
			for (int i = 0; i < 25 && g.getCheckPointCount() == 0; i++)
				p.Run("hold btn_gas 2");
			Assert.Equal(1, g.getCheckPointCount());
		}

		static float Coins()
		{
			return Market.Store.Instance.FindCoin().Stock;
		}

		[Fact]
		public void OneWayDayCountsDownThenDrivesThroughTrafficAndCheckpoint()
		{
			// the same path as Play.Race, but it waits 0.5 s instead of 4.5 s, so the countdown is
			// still showing "3" when the loop starts.
			Play p = Play.Menu().Run("tap btn_play", "tap btn_play", "tap btn_rate_no", "tap btn_oneway", "wait 1", "tap btn_day", "tap btn_inputmode2", "tap btn_play", "wait 0.5");
			Game g = Play.Game();
			foreach (string n in new[] { "3", "2", "1", "GO" }) {
				// one label per step: "count_3: 3" and so on, down to "count_go: GO"; after the
				// four 1 s waits (0.5 + 4 = 4.5 s) the race is in play.
				Assert.Contains("text count_" + n.ToLower() + ": " + n, p.Look());
				State(g, eGameState.begin, 0);
				p.Run("wait 1");
			}
			State(g, eGameState.play, 1);
			Transform car = g.getPlayerCar().transform;
			// two roads of a kind instead of ten, so that the kind changes within this drive
			g.setMaxRoadCount(2);
			p.Run("hold btn_gas 5");
			Assert.True(Label(p, "speed") > 80);
			Assert.True(g.getDistance() > 100);
			// the distance label shows 1550 minus the car's z, rounded: a car at z 350 shows 1200.
			Assert.Equal(Mathf.Round(1550 - car.position.z), Label(p, "distance"));
			Assert.Contains(Traffic(), c => c.transform.position.z > car.position.z);
			// in one-way mode every traffic car drives forward.
			Assert.All(Traffic(), c => Assert.True(c.getForward()));
			// x / 4 + 0.5 rounded gives a lane number: x 2 gives 1 and x 6 gives 2. More than one
			// distinct number means the traffic fills at least two lanes.
			Assert.True(Traffic().Select(c => Mathf.Round(c.transform.position.x / 4 + 0.5f)).Distinct().Count() > 1);
			float health = g.getHealth();
			// a car of the traffic put right ahead of the player: a crash now
			Traffic()[0].transform.position = car.position + new Vector3(0, 0.1f, 4);
			p.Run("wait 0.2");
			// the health label must drop below the value read before the crash.
			Assert.True(Label(p, "health") < health);
			ToCheckpoint(p, g);
			Assert.True(Label(p, "time") > 25);
			Assert.True(g.getOverTakes() > 0);
			// the score label is the game's score, rounded.
			Assert.Equal(Mathf.Round(g.getScore()), Label(p, "score"));
			Assert.NotEqual(eRoadType.RoadField, g.getRoadType());
			Assert.InRange(g.getRoadCount(), 1, 2);
			// Unity names an instantiated copy "<prefab>(Clone)", so a road tile of the new kind
			// must already lie ahead of the car.
			Assert.Contains(GameObject.FindGameObjectsWithTag("Road"), r => r.transform.position.z > car.position.z && r.name == g.getRoadType() + "(Clone)");
			Play.NoErrors();
		}

		[Fact]
		public void TwoWayNightHasOncomingLanesAndLightsOn()
		{
			Play p = Play.Race("btn_twoway", "btn_night");
			Game g = Play.Game();
			// a night race loads its own scene.
			Assert.Equal("SceneInGameNight", Application.loadedLevelName);
			Assert.All(g.getPlayerCar().GetComponent<CarController>().frontLights, l => Assert.True(l.enabled));
			p.Run("wait 5");
			Assert.NotEmpty(Traffic());
			// the lanes right of x 8 run forward and the rest are oncoming: a car at x 10 drives
			// forward, while one at x 2 does not.
			Assert.All(Traffic(), c => Assert.Equal(c.transform.position.x > 8, c.getForward()));
			// at night each traffic car has its brake-left light object switched on.
			Assert.All(Traffic(), c => Assert.True(c._lights.BrakeLeft.activeSelf));
			Play.NoErrors();
		}

		[Fact]
		public void EachInputModeSteersAndBrakesAsItSays()
		{
			// mode, steer right, steer left, no steering, gas, brake, hidden buttons
			string[][] modes = {
				new[] { "1", "tilt 0.8|wait 0.3", "tilt -0.8|wait 0.3", "hold area_right 0.3", "hold area_right 1.5", "hold area_left 0.5", "btn_left btn_right btn_gas btn_brake" },
				new[] { "2", "hold btn_right 0.3", "hold btn_left 0.3", "tilt 0.8|hold area_right 0.3", "hold btn_gas 1.5", "hold btn_brake 0.5", "" },
				new[] { "3", "hold area_right 0.3", "hold area_left 0.3", "tilt 0.8|wait 0.3", "wait 1.5", "hold btn_brake 0.5", "btn_left btn_right btn_gas" } };
			// each mode gets a fresh race; the columns are described in the comment above.
			foreach (string[] m in modes) {
				Play p = Play.Race("btn_oneway", "btn_day", "btn_inputmode" + m[0]);
				Rigidbody car = Play.Game().getPlayerCar().rigidbody;
				string[] look = p.Look().Split('\n');
				foreach (string b in new[] { "btn_left", "btn_right", "btn_gas", "btn_brake", "btn_horn", "btn_pause" })
					Assert.True(m[6].Contains(b) != look.Contains("button " + b), m[0] + b);
				for (int i = 1; i <= 3; i++) {
					// a cell may hold several commands split on '|', such as a tilt followed by a
					// wait.
					p.Run(m[i].Split('|'));
					float vx = car.velocity.x;
					// steps 1 and 2 must push the car sideways by more than 0.5 either way. Step 3
					// uses the input of another mode and must leave sideways speed under 0.3.
					Assert.True(i == 1 ? vx > 0.5f : i == 2 ? vx < -0.5f : Mathf.Abs(vx) < 0.3f, m[0] + i + ": " + vx);
					// the tilt is cleared and 1 s passes between steps so sideways speed settles
					// before the next check.
					p.Run("tilt 0", "wait 1");
				}
				float vz = car.velocity.z;
				p.Run(m[4].Split('|'));
				// gas must add more than 3 to forward speed; mode 3 only waits, because it
				// accelerates by itself.
				Assert.True(car.velocity.z > vz + 3, m[0] + " gas");
				vz = car.velocity.z;
				p.Run(m[5]);
				Assert.True(car.velocity.z < vz - 3, m[0] + " brake");
				Play.NoErrors();
			}
		}

		[Fact]
		public void RaceModeRivalFinishLineAndWin()
		{
			Play p = Play.Race("btn_race");
			Game g = Play.Game();
			// the rival is found by name, and the next lines check its tag, that it is not the
			// player's car, and that it uses the player's car type.
			GameObject rival = GameObject.Find("IACarRace");
			CarController rc = rival.GetComponent<CarController>();
			Assert.Equal("IACarRace", rival.tag);
			Assert.False(rc.IsPlayerCar);
			Assert.Equal(g.getPlayerCar().GetComponent<CarController>().getCarType(), rc.getCarType());
			p.Run("hold btn_gas 3");
			Assert.True(rival.transform.position.z > 100);
			// the rubber-banded rival set back 300 m: this sets up the player's win
			rival.transform.position -= new Vector3(0, 0, 300);
			ToCheckpoint(p, g);
			// the finish line ends the race at full time scale.
			State(g, eGameState.end, 1);
			Assert.True(g.getPlayerWinRace());
			Assert.True(g.getScore() > 1000);
			// the game-over text is checked only after a wait of 4.1 s.
			p.Run("wait 4.1");
			Assert.Contains("text game_over: GAME OVER", p.Look());
			Assert.True(p.Printed("BxAds.OnWin()"));
			// the prefs were reset, so this win is the first one counted.
			Assert.Equal(1, Configuration.Instance.getPlayerWonRaces());
			// the achievement is unlocked exactly when the player finished at full health, 100.
			Assert.Equal(g.getHealth() == 100, BxAds.GetInstance().Unlocked.Contains("YOUR_ACHIEVEMENT_ID_RESISTANCE_MASTER"));
			Play.NoErrors();
		}

		[Fact]
		public void PauseStopsTimeThenResumeRestartOrMainMenu()
		{
			Play p = Play.Race();
			Game g = Play.Game();
			Transform car = g.getPlayerCar().transform;
			p.Run("hold btn_gas 1", "tap btn_pause");
			State(g, eGameState.pause, 0);
			Assert.Contains("button btn_resume", p.Look());
			// position and timer are read at the pause; both must stay the same over a 2 s wait.
			float z = car.position.z, t = g.getTimer();
			p.Run("wait 2");
			Assert.Equal(z, car.position.z);
			Assert.Equal(t, g.getTimer());
			p.Run("tap btn_resume", "wait 0.5");
			// resuming runs a new countdown from 3 instead of going straight back to play.
			State(g, eGameState.begin, 0);
			Assert.Contains("text count_3: 3", p.Look());
			p.Run("wait 4");
			State(g, eGameState.play, 1);
			p.Run("back");
			State(g, eGameState.pause, 0);
			// sound, music and input mode 3 are changed on the pause screen; back then resumes and
			// the 4.5 s wait covers the countdown.
			p.Run("tap btn_sound", "tap btn_music", "tap btn_inputmode3", "back", "wait 4.5");
			Assert.False(Configuration.Instance.getSound());
			Assert.False(Configuration.Instance.getMusic());
			State(g, eGameState.play, 1);
			// mode 3 accelerates by itself, so no gas button is shown.
			Assert.DoesNotContain("button btn_gas", p.Look());
			p.Run("pause");
			State(g, eGameState.pause, 0);
			p.Run("tap btn_restart");
			// a restart is reported to the ads as a loss before the race starts over at distance
			// 0.
			Assert.True(p.Printed("BxAds.OnLose(true)"));
			State(g, eGameState.begin, 0);
			Assert.Equal(0, g.getDistance());
			Assert.True(Coins() > 0);
			p.Run("wait 4.5", "tap btn_pause");
			int n = p.Session.Lines.Count;
			p.Run("tap btn_mainmenu");
			// only the lines printed by the main-menu tap are checked. The loss report must come
			// before the scene-load line; if either line is missing, the index is -1 and the range
			// check fails.
			var lines = p.Session.Lines.Skip(n).ToList();
			Assert.InRange(lines.IndexOf("BxAds.OnLose(true)"), 0, lines.IndexOf("scene SceneCarSelection") - 1);
			Assert.Equal("SceneCarSelection", Application.loadedLevelName);
			// leaving from the pause screen restores the time scale to 1.
			Assert.Equal(1, Time.timeScale);
			Play.NoErrors();
		}

		[Fact]
		public void TimeOutOffersReviveByVideoCoinsOrNo()
		{
			Play p = Play.Race();
			Game g = Play.Game();
			// 48 s without gas lets the timer run out, which opens the revive offer.
			p.Run("wait 48");
			Assert.Equal(eGameState.revive, g.getGameState());
			Assert.Contains("text revive_price: 10,000", p.Look());
			// paying with coins is refused here, so the offer stays open.
			p.Run("tap btn_reviveCoins_yes");
			Assert.Equal(eGameState.revive, g.getGameState());
			p.Run("tap btn_reviveVideo_yes");
			Assert.True(p.Printed("BxAds.ShowRewardedAd()"));
			State(g, eGameState.begin, 0);
			// a video revive restarts the countdown with the timer at 45.
			Assert.Equal(45, g.getTimer());
			BxAds.GetInstance().RewardedAvailable = false;
			// the menu's coin button adds coins; the 490,000 asserted later is what remains after
			// the 10,000 revive price.
			p.Run("tap btnMenu", "tap btnCoins", "tap btnMenu", "wait 52");
			Assert.Equal(eGameState.revive, g.getGameState());
			// with no rewarded video available, the video button does nothing.
			p.Run("tap btn_reviveVideo_yes");
			Assert.Equal(eGameState.revive, g.getGameState());
			p.Run("tap btn_reviveCoins_yes");
			State(g, eGameState.begin, 0);
			Assert.Equal(490000, Coins());
			// a third time-out, refused, ends the game.
			p.Run("wait 52", "tap btn_revive_no");
			Assert.Equal(eGameState.end, g.getGameState());
			Assert.Contains("text game_over: GAME OVER", p.Look());
			Play.NoErrors();
		}

		[Fact]
		public void EndOfRaceShowsResultsSavesCoinsAndReports()
		{
			Play p = Play.Race();
			BxAds ads = BxAds.GetInstance();
			Game g = Play.Game();
			// 24 checkpoints from earlier races: this race's checkpoint reaches the achievement
			Configuration.Instance.setPlayerCheckpoints(24);
			ToCheckpoint(p, g);
			// braking for 4 s, then 40 s of waiting, runs the timer out; the revive is refused and
			// 0.6 s lets the results appear.
			p.Run("hold btn_brake 4", "wait 40", "tap btn_revive_no", "wait 0.6");
			// coins earned are half the score, truncated: a score of 1234.9 gives 617.
			int coins = (int)(g.getScore() * 0.5f);
			string look = p.Look();
			Assert.Contains("text end_score: " + Mathf.RoundToInt(g.getScore()), look);
			Assert.Contains("text end_distance: " + Mathf.RoundToInt(g.getDistance()), look);
			Assert.Contains("text end_overtakes: " + g.getOverTakes(), look);
			Assert.Contains("text end_coins: " + coins, look);
			Assert.Equal(coins, Coins());
			Assert.Equal(4, ads.Reported.Count);
			// exactly four leaderboard reports. MAX_HIGH_SPEED_TIME is checked only by its prefix,
			// and OPPOSITE_DISTANCE is 0 in this one-way race.
			foreach (string l in new[] { "SCORE " + Mathf.RoundToInt(g.getScore()), "MAX_HIGH_SPEED_TIME ", "DISTANCE " + Mathf.RoundToInt(g.getDistance()), "OPPOSITE_DISTANCE 0" })
				Assert.Contains(ads.Reported, r => r.StartsWith("score YOUR_LEADERBOARD_ID_" + l));
			Assert.Contains("YOUR_ACHIEVEMENT_ID_CHECKPOINT_MASTER", ads.Unlocked);
			p.Run("tap btn_AdsReward");
			// the reward video pays the race's coins a second time.
			Assert.Equal(2 * coins, Coins());
			Assert.Contains("text reward_coins: " + coins, p.Look());
			p.Run("tap popup-reward");
			Assert.Contains("text end_coins: " + 2 * coins, p.Look());
			p.Run("tap btn_removeads");
			Assert.True(p.Printed("OpenIAB.purchaseProduct(removeads)"));
			// the purchase request is printed but the ticket is not marked bought, so the
			// remove-ads button stays on screen.
			Assert.False(Market.Store.Instance.FindTicket("removeads").IsBought());
			Assert.Contains("button btn_removeads", p.Look());
			ads.RewardedAvailable = false;
			p.Run("tap btn_restart");
			State(g, eGameState.begin, 0);
			// a restart clears the score.
			Assert.Equal(0, g.getScore());
			// no video and under 10,000 coins: the time out skips the revive
			p.Run("wait 50");
			Assert.Equal(eGameState.end, g.getGameState());
			p.Run("wait 4.5");
			Assert.Contains("text game_over: GAME OVER", p.Look());
			p.Run("tap btn_mainmenu");
			Assert.Equal("SceneCarSelection", Application.loadedLevelName);
			Play.NoErrors();
		}
	}
}
