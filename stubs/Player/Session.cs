// Stand-in for the Unity player and the scene files: the run of frames and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using BxLib.BxAds;
using BxLib.BxAds.CrossPromotion;

namespace Player
{
	public class Session
	{
		public static bool Echo;
		public List<string> Lines = new List<string>();
		public bool Done;

		public Session(string prefsPath, bool reset)
		{
			Host.Output = line => { Lines.Add(line); if (Echo) Console.WriteLine(line); };
			PlayerPrefs.Path = prefsPath;
			Host.Reset();
			BxAds.Reset();
			OnePF.OpenIAB.TestApproves = false;
			global::Debug.Clear();
			CrossPromotionManager.GetInstance().SetAds(Promo(1), Promo(2));
			Market.Store.Instance.Load();
			Prefabs.Register();
			Scenes.Register();
			InGame.Register();
			Scenes.Reset = reset;
			Host.LoadLevel("SceneLoading");
			Host.Frame();
		}

		static CrossPromotionAd Promo(int i)
		{
			return new CrossPromotionAd { imageUrl = "https://promo.example/icons/promo" + i + ".png", url = "https://play.google.com/store/apps/details?id=com.example.promo" + i, sprite = Build.Blank() };
		}

		public void RunAll(string script)
		{
			foreach (string line in script.Split('\n'))
				Run(line);
		}

		public void Run(string command)
		{
			string[] a = command.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (Done || a.Length == 0)
				return;
			try {
				switch (a[0]) {
				case "tap": Touch(a[1], 0, 0); break;
				case "hold": Touch(a[1], F(a[2]), 0); break;
				case "drag": Touch(a[1], 0, F(a[2])); break;
				case "back": Input.SetKeyDown(KeyCode.Escape); Host.Frame(); Host.Frame(); break;
				case "tilt": Input.SetAcceleration(new Vector3(F(a[1]), 0, -1)); break;
				case "pause": Host.ApplicationPause(true); Host.Frame(); Host.ApplicationPause(false); Host.Frame(); break;
				case "wait": for (int i = N(F(a[1])); i > 0; i--) Host.Frame(); break;
				case "look": Look(); break;
				case "quit": Done = true; break;
				default: Host.Print("unknown command"); break;
				}
			} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
				Host.Print("unknown command");
			}
			Done |= Host.QuitRequested;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static int N(float seconds) { return Mathf.RoundToInt(seconds / Host.FrameTime); }

		// a finger down on NAME, held SECONDS or moved DX pixels over ten frames, up, and one more frame
		void Touch(string name, float seconds, float dx)
		{
			Collider c = UnityEngine.Object.FindObjectsOfType<Collider>().FirstOrDefault(x => x.name == name && OnScreen(x) != null);
			if (c == null) {
				Host.Print("no " + name);
				return;
			}
			Vector2 p = (Vector3)OnScreen(c);
			Finger(p, TouchPhase.Began, 0);
			for (int i = N(seconds); i > 0; i--)
				Finger(p, TouchPhase.Stationary, 0);
			for (int i = 1; dx != 0 && i <= 10; i++)
				Finger(p + new Vector2(dx * i / 10, 0), TouchPhase.Moved, dx / 10);
			Finger(p + new Vector2(dx, 0), TouchPhase.Ended, 0);
			Host.Frame();
		}

		static void Finger(Vector2 p, TouchPhase phase, float dx)
		{
			Input.SetTouches(new Touch { position = p, phase = phase, deltaPosition = new Vector2(dx, 0) });
			Host.Frame();
		}

		// the screen point of an active collider's centre, if an orthographic camera shows it (the GUI camera first)
		static Vector3? OnScreen(Collider c)
		{
			if (!c.enabled || !c.gameObject.activeInHierarchy)
				return null;
			BoxCollider b = c as BoxCollider;
			SphereCollider s = c as SphereCollider;
			return OnScreen(c.transform.TransformPoint(b != null ? b.center : s != null ? s.center : Vector3.zero));
		}

		static Vector3? OnScreen(Vector3 world)
		{
			foreach (Camera cam in Camera.allCameras.Where(x => x.orthographic).OrderBy(x => x.name != "GUI Camera")) {
				Vector3 p = cam.WorldToScreenPoint(world);
				if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
					return p;
			}
			return null;
		}

		// the scene, the buttons and the labels on screen, top to bottom, left to right
		void Look()
		{
			Host.Print("scene " + Application.loadedLevelName);
			Print(UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.layer == Build.GuiLayer).Select(c => Tuple.Create(OnScreen(c), "button " + c.name)));
			Print(UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => Tuple.Create(OnScreen(t.transform.position), "text " + t.name + ": " + t.text.Trim().Replace("\n", " | "))));
		}

		static void Print(IEnumerable<Tuple<Vector3?, string>> items)
		{
			foreach (var i in items.Where(i => i.Item1 != null).OrderBy(i => -Mathf.Round(i.Item1.Value.y)).ThenBy(i => Mathf.Round(i.Item1.Value.x)).ThenBy(i => i.Item2, StringComparer.Ordinal))
				Host.Print(i.Item2);
		}
	}
}
