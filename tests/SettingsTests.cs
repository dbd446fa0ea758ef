/*
 * settings are saved through the prefs file. Choices made in the menus must survive a new Play on
 * the same file with reset false, and return to their defaults when reset is true. The Debug test
 * loads a second copy of the game assembly in a collectible AssemblyLoadContext, so its static log
 * starts out not activated.
 */
using System.Runtime.Loader;
using Xunit;

namespace RaceTheTraffic.Tests
{
	public class SettingsTests
	{
		static Configuration C { get { return Configuration.Instance; } }

		/// <summary>
		/// an input mode is a pair: one way to turn and one way to accelerate.
		/// </summary>
		static void Pair(eInputMode turn, eInputMode accelerate)
		{
			Assert.Equal(turn, C.getInputMode().turnMode);
			Assert.Equal(accelerate, C.getInputMode().accelerateMode);
		}

		[Fact]
		public void SettingsAndTheInputModePairsAreKeptAcrossARestartAndClearedByAReset()
		{
			// sound is turned off, coins are added from the menu, the next car in the garage is
			// bought, and two-way night is chosen.
			Play p = Play.Menu().Run("tap btn_options", "tap btn_sound", "tap btn_back", "tap btnMenu", "tap btnCoins", "tap btnMenu",
				"tap btn_play", "tap btn_right", "tap btn_buy", "tap btn_confirm_yes", "tap btn_play", "tap btn_rate_no", "tap btn_twoway", "wait 1", "tap btn_night",
				"tap btn_inputmode1");
			// mode 1 turns by accelerometer with a touch area for gas, mode 2 uses buttons for
			// both, and mode 3 turns by touch area and accelerates by itself.
			Pair(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
			p.Run("tap btn_inputmode2");
			Pair(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
			p.Run("tap btn_inputmode3");
			Pair(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
			// reloaded without a reset, the last choices are kept, including mode 3 and the bought
			// car.
			new Play(p.Prefs, false);
			Assert.False(C.getSound());
			Assert.Equal(eGameMode.TwoWay, C.getGameMode());
			Assert.True(C.getNightMode());
			Pair(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
			Assert.Equal(ePlayerCarType.CarShelby, C.getPlayerCarType());
			// a reset brings back the defaults: sound on, one-way, day, mode 2 and CarPontiac.
			new Play(p.Prefs);
			Assert.True(C.getSound());
			Assert.Equal(eGameMode.OneWay, C.getGameMode());
			Assert.False(C.getNightMode());
			Pair(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
			Assert.Equal(ePlayerCarType.CarPontiac, C.getPlayerCarType());
			Play.NoErrors();
		}

		[Fact]
		public void DebugKeepsTheLogOnlyOnceActivated()
		{
			// the game's Debug is static and DebugGui activates it in every session: a fresh copy of the game assembly
			Play p = new Play();
			AssemblyLoadContext alc = new AssemblyLoadContext("fresh", true);
			System.Type d = alc.LoadFromAssemblyPath(typeof(Game).Assembly.Location).GetType("Debug");
			// Debug's methods are static, so they are invoked with a null target.
			System.Func<string, object[], object> call = (m, a) => d.GetMethod(m).Invoke(null, a);
			call("Log", new object[] { "before" });
			Assert.Equal("", call("getLog", null));
			call("ActivateLog", null);
			call("Log", new object[] { "after" });
			Assert.Equal("after\n", call("getLog", null));
			// both lines still reach the session's output whether or not the log is activated.
			Assert.True(p.Printed("before") && p.Printed("after"));
			alc.Unload();
			Play.NoErrors();
		}
	}
}
