using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaceTheTraffic.Tests
{
	// the game run through the Player as a person types it, on a prefs file of its own
	public class Play
	{
		public readonly Session Session;
		public readonly string Prefs;

		public Play(string prefs = null, bool reset = true)
		{
			// Each Play gets a fresh temporary prefs file unless one is passed in to carry saved
			// data over.
			Prefs = prefs ?? Path.GetTempFileName();
			Session = new Session(Prefs, reset);
		}

		public Play Run(params string[] commands)
		{
			foreach (string c in commands)
				Session.Run(c);
			return this;
		}

		// what `look` prints now
		public string Look()
		{
			int n = Session.Lines.Count;
			Session.Run("look");
			// Only the lines printed by this look are returned.
			return string.Join("\n", Session.Lines.Skip(n));
		}

		public bool Printed(string line)
		{
			return Session.Lines.Contains(line);
		}

		public T Find<T>(string name) where T : Component
		{
			return GameObject.Find(name).GetComponent<T>();
		}

		public static void NoErrors()
		{
			// Host's counters are static, which is why the assembly turns off parallel tests.
			Assert.Equal(0, Host.ErrorCount);
		}

		// the main menu, the first promotion's bubble mode left with the back key
		public static Play Menu()
		{
			return new Play().Run("wait 3", "back", "wait 0.5");
		}

		// from the main menu through the garage, the mode, the time and the controls to the race, counted down
		public static Play Race(string mode = "btn_oneway", string time = "btn_day", string controls = "btn_inputmode2")
		{
			// rate_no closes the rate pop-up that hides the modes on the first visit.
			return Menu().Run("tap btn_play", "tap btn_play", "tap btn_rate_no", "tap " + mode, "wait 1", "tap " + time, "tap " + controls, "tap btn_play", "wait 4.5");
		}

		public static Game Game()
		{
			return GameObject.Find("Game").GetComponent<Game>();
		}
	}
}
