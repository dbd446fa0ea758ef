// Stand-in for the Unity player and the prefab files: what Main loads (player cars, traffic, roads, effects, music).
using System;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static class Prefabs
	{
		// per car: engine force (torque per rear wheel), max rpm, brake, handling; the rpm rule of the wheels and
		// these gears give top speeds of 85 to 110 m/s (170 to 220 km/h on the game's speedometer)
		static readonly float[,] Cars = { { 1500, 7000, 20, 10 }, { 1700, 7500, 22, 12 }, { 1900, 8000, 24, 14 }, { 2100, 8500, 26, 16 }, { 2300, 9000, 28, 18 } };
		static readonly float[] Gears = { 10.5f, 7.5f, 5.4f, 3.9f, 3f };
		// traffic: name, width, height, length
		static readonly object[] Traffic = { "IACarSedan", 2f, 1.5f, 4.5f, "IACarVan", 2.2f, 2.2f, 5.5f, "IACarTruck", 2.5f, 3f, 9f };

		public static void Register()
		{
			foreach (string n in new[] { "PrefabsObjects", "PrefabsPlayerCars", "PrefabsIAcars", "PrefabsRoads" })
				Host.RegisterResource(n, Host.BuildPrefab(() => Obj(n)));
			AudioClip[] music = new AudioClip[4];
			for (int i = 0; i < 4; i++)
				Host.RegisterResource("Music/tr" + (i + 1), music[i] = Clip("tr" + (i + 1)));
			Host.RegisterResource("MusicSource", Host.BuildPrefab(() => {
				GameObject go = Obj("MusicSource");
				go.AddComponent<AudioSource>();
				Add<MusicController>(go, "MenuMusic", Clip("menu"), "IngameMusic", music);
				return go;
			}));
			Host.RegisterResource("PrefabsList", Host.BuildPrefab(List));
		}

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		public static BoxCollider Box(GameObject go, float x, float y, float z, float w, float h, float l, bool trigger = true)
		{
			BoxCollider b = go.AddComponent<BoxCollider>();
			b.center = new Vector3(x, y, z);
			b.size = new Vector3(w, h, l);
			b.isTrigger = trigger;
			return b;
		}

		static GameObject List()
		{
			GameObject go = Obj("PrefabsList");
			go.tag = "PrefabsList";
			Material[] paints = { Paint("red", Color.red), Paint("blue", Color.blue), Paint("yellow", Color.yellow), Paint("black", Color.black) };
			Material rival = Paint("rival", Color.gray);
			GameObject[] cars = new GameObject[Cars.GetLength(0)], traffic = new GameObject[Traffic.Length / 4];
			for (int i = 0; i < cars.Length; i++)
				cars[i] = PlayerCar((ePlayerCarType)i, i, paints, rival);
			for (int i = 0; i < traffic.Length; i++)
				traffic[i] = TrafficCar((string)Traffic[4 * i], (float)Traffic[4 * i + 1], (float)Traffic[4 * i + 2], (float)Traffic[4 * i + 3]);
			PrefabsList pl = Add<PrefabsList>(go, "PlayerCars", cars, "IACars", traffic, "SkidMark", Obj("SkidMark").AddComponent<Renderer>(),
				"Spark", Effect("Spark"), "CarFlames", Effect("CarFlames"));
			foreach (eRoadType k in Enum.GetValues(typeof(eRoadType)))
				Set(pl, "Roads" + k.ToString().Substring(4), new[] { Road(k) });
			return go;
		}

		static Material Paint(string name, Color c) { return new Material { name = name, color = c }; }

		static GameObject Effect(string name)
		{
			GameObject go = Obj(name);
			go.AddComponent<ParticleSystem>();
			go.AddComponent<ParticleDestroyer>();
			return go;
		}

		static T Part<T>(string name, Transform car, float x, float y, float z) where T : Component
		{
			return Obj(name, car, x, y, z).AddComponent<T>();
		}

		static Light[] Lights(Transform car, string name, float z)
		{
			return new[] { Part<Light>(name + "Left", car, -0.7f, 0.6f, z), Part<Light>(name + "Right", car, 0.7f, 0.6f, z) };
		}

		static CarController.Wheel Wheel(Transform car, string name, float x, float z)
		{
			WheelCollider c = Part<WheelCollider>("collider" + name, car, x, 0.35f, z);
			c.radius = 0.35f;
			c.suspensionDistance = 0.2f;
			ParticleSystem smoke = Part<ParticleSystem>("wheel" + name, car, x, 0.35f, z);
			return new CarController.Wheel { transform = smoke.transform, collider = c, psSmoke = smoke, isFront = z > 0, isLeft = x < 0 };
		}

		static GameObject PlayerCar(ePlayerCarType type, int i, Material[] paints, Material rival)
		{
			GameObject go = Obj(type.ToString());
			Transform t = go.transform;
			go.tag = "PlayerCar";
			go.AddComponent<Rigidbody>().mass = 1000;
			Box(go, 0, 0.7f, 0, 2, 1.4f, 4.4f, false);
			go.AddComponent<AudioSource>();
			go.AddComponent<AudioListener>();
			Renderer body = Part<Renderer>("body", t, 0, 0, 0);
			body.material = paints[0];
			CarController cc = Add<CarController>(go, "_carType", type, "_pinturas", paints, "_pinturaIACarRace", rival, "_body", body.gameObject,
				"_playerCarBody", body.transform, "_exhaust1", Obj("exhaust1", t, -0.4f, 0.3f, -2.2f), "_exhaust2", Obj("exhaust2", t, 0.4f, 0.3f, -2.2f),
				"wheelFL", Wheel(t, "FL", -0.8f, 1.3f), "wheelFR", Wheel(t, "FR", 0.8f, 1.3f), "wheelRL", Wheel(t, "RL", -0.8f, -1.3f), "wheelRR", Wheel(t, "RR", 0.8f, -1.3f),
				"engine", new CarController.Engine { gearRatios = Gears, minRPM = 3000 }, "breakSystem", new CarController.BreakSystem(),
				"handling", new CarController.Handling(), "rearLights", Lights(t, "rear", -2.2f), "frontLights", Lights(t, "front", 2.2f));
			Set(cc.engine, "_force", Cars[i, 0]);
			Set(cc.engine, "_maxRPM", Cars[i, 1]);
			Set(cc.breakSystem, "_breakForce", Cars[i, 2]);
			Set(cc.handling, "_handlingForce", Cars[i, 3]);
			// overtaken traffic leaves this box behind the car; it sits above the height of the scripts' rays
			GameObject overtake = Obj("Overtake", t, 0, 1.2f, -6);
			Box(overtake, 0, 0, 0, 14, 0.6f, 8);
			overtake.AddComponent<OvertakeCollider>();
			GameObject shadow = Obj("Shadow", t);
			shadow.tag = "CarShadow";
			shadow.AddComponent<CarShadowController>();
			return go;
		}

		static GameObject TrafficCar(string name, float w, float h, float l)
		{
			GameObject go = Obj(name);
			Transform t = go.transform;
			go.tag = "IACar";
			Box(go, 0, h / 2, 0, w, h, l, false);
			go.AddComponent<AudioSource>().maxDistance = 60;
			Add<IACarController>(go, "m_mask", ~0, "_lights", new IACarController.IACarLight {
				TurnLeft = Part<Light>("TurnLeft", t, -w / 2, 0.6f, l / 2).gameObject, TurnRight = Part<Light>("TurnRight", t, w / 2, 0.6f, l / 2).gameObject,
				BrakeLeft = Part<Light>("BrakeLeft", t, -w / 2, 0.6f, -l / 2).gameObject, BrakeRight = Part<Light>("BrakeRight", t, w / 2, 0.6f, -l / 2).gameObject });
			return go;
		}

		// a road piece: 200 long along +z, its trigger (over the cars' ray height) makes the next piece at the end
		static GameObject Road(eRoadType kind)
		{
			GameObject go = Obj(kind.ToString());
			go.tag = "Road";
			Box(go, InGame.Width / 2, 2, 100, InGame.Width + 8, 2, 200);
			GameObject end = Obj("end", go.transform, 0, 0, 200);
			Add<RoadDestroyer>(go, "_limit", end);
			Add<RoadSpawner>(go, "_end", end);
			return go;
		}
	}
}
