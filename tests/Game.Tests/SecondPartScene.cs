using System;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The second part's field as its scene holds it, on an 800x600 screen: "UnitManager"; the main camera
	/// (tagged MainCamera: Camera, CharacterController, LineRenderer, Clicker, UnitSelection) 100 above
	/// (100, 0, 100) looking down; the radar camera tagged "Radar" (orthographic over x and z 0..400, in the
	/// top-right 300x300 pixels, with UnitSelectionRadar) and the "GUI Text" it writes; the "Terrain" box on
	/// layer 8 whose top is y = 0. Load's callback adds units, zones, factories and bases while the scene is
	/// built, so nothing wakes before the whole field is there.
	/// </summary>
	public class SecondPartScene
	{
		public UnitManager manager;
		public Camera main, radar;
		public Clicker clicker;
		public UnitSelection selection;
		GameObject lost, win;

		public static SecondPartScene Load(Action<SecondPartScene> fill = null)
		{
			var s = new SecondPartScene();
			Screen.width = 800;
			Screen.height = 600;
			Host.LoadScene("SecondPart", () => { s.Field(); fill?.Invoke(s); });
			return s;
		}

		public static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			go.transform.position = new Vector3(x, y, z);
			return go.AddComponent<T>();
		}

		void Field()
		{
			manager = Make<UnitManager>("UnitManager");
			var terrain = Make<BoxCollider>("Terrain", null, 200, -0.5f, 200);
			terrain.gameObject.layer = 8;
			terrain.size = new Vector3(1000, 1, 1000);

			main = Make<Camera>("Main Camera", null, 100, 100, 100);
			main.tag = "MainCamera";
			main.transform.rotation = Quaternion.Euler(90, 0, 0);
			main.gameObject.AddComponent<CharacterController>();
			main.gameObject.AddComponent<LineRenderer>();
			clicker = main.gameObject.AddComponent<Clicker>();
			clicker.target = Make<ParticleEmitter>("Target").transform;
			clicker.targets = Host.Prefab("TargetMarker", g => g.AddComponent<DestroyPoint>());
			selection = main.gameObject.AddComponent<UnitSelection>();

			radar = Make<Camera>("Radar Camera", null, 200, 300, 200);
			radar.tag = "Radar";
			radar.transform.rotation = Quaternion.Euler(90, 0, 0);
			radar.orthographic = true;
			radar.orthographicSize = 200;
			radar.rect = new Rect(0.625f, 0.5f, 0.375f, 0.5f);
			radar.gameObject.AddComponent<UnitSelectionRadar>();
			Make<GUIText>("GUI Text");
		}

		/// <summary>The main camera driven by CameraController (its box line set) instead of UnitSelection.</summary>
		public CameraController Controller()
		{
			var c = main.gameObject.AddComponent<CameraController>();
			c.lineRenderer = main.GetComponent<LineRenderer>();
			selection.enabled = false;
			return c;
		}

		/// <summary>Where a ground point shows on the screen through the main camera, or through the radar.</summary>
		public Vector3 OnMain(float x, float z) { return Flat(main.WorldToScreenPoint(new Vector3(x, 0, z))); }
		public Vector3 OnRadar(float x, float z) { return Flat(radar.WorldToScreenPoint(new Vector3(x, 0, z))); }
		static Vector3 Flat(Vector3 p) { return new Vector3(p.x, p.y, 0); }

		/// <summary>A unit standing at (x, z), listed in the manager's allUnitsList as the scene lists it.</summary>
		public Vehicle Unit(string tag, float x, float z)
		{
			var v = Vehicle(new GameObject("Unit"), tag);
			v.transform.position = new Vector3(x, 1, z);
			manager.allUnitsList.Add(v.gameObject);
			return v;
		}

		/// <summary>A unit prefab for a factory ("my" for red, "enemy" for blue).</summary>
		public static GameObject UnitPrefab(string name, string tag) { return Host.Prefab(name, g => Vehicle(g, tag)); }

		static Vehicle Vehicle(GameObject g, string tag)
		{
			g.tag = tag;
			g.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
			g.AddComponent<Rigidbody>();
			var v = g.AddComponent<Vehicle>();
			v.SelectedUnits = Make<MeshRenderer>("Selected", g.transform);
			g.AddComponent<VehicleSelected>().vehicle = g;
			g.AddComponent<Seeker>();
			g.AddComponent<AIFollow>();
			return v;
		}

		public static Material[] Materials(string name, int count = 3)
		{
			return Enumerable.Range(0, count).Select(i => new Material(name + i)).ToArray();
		}

		/// <summary>A factory (timer and CreateUnit) at (x, z) that spawns 10 to the east and sends its units to the
		/// rally point 30 to the east; side 0 is a factory not yet running.</summary>
		public CreateUnit Factory(float x, float z, float cooldown, int side = 0, string blue = "UnitBlue")
		{
			var f = Make<CreateUnit>("Zavod", null, x, 0, z);
			var clock = f.gameObject.AddComponent<timer>();
			clock.TimeText = f.gameObject.AddComponent<TextMesh>();
			clock.cdTime = cooldown;
			clock.isTimerRunning = side != 0;
			f.Comanda = side;
			f.UnitRed = UnitPrefab("UnitRed", "my");
			f.UnitBlue = UnitPrefab(blue, "enemy");
			f.Spawn = new GameObject("Spawn");
			f.Spawn.transform.position = new Vector3(x + 10, 1, z);
			f.TochkaSbora = new GameObject("TochkaSbora");
			f.TochkaSbora.transform.position = new Vector3(x + 30, 0, z);
			return f;
		}

		/// <summary>A capture zone at (x, z): its timer (captureTime seconds, hidden until a side leads), flag and
		/// border, and its factory, switched off until the zone is taken.</summary>
		public TrigerStay Zone(float x, float z, float captureTime, float factoryTime = 80)
		{
			var zone = Make<TrigerStay>("Zone", null, x, 0, z);
			var clock = Make<timer>("Timer", zone.transform, x, 5, z);
			clock.TimeText = clock.gameObject.AddComponent<TextMesh>();
			clock.cdTime = captureTime;
			zone.TimeObject = clock.gameObject;
			zone.Flag = Materials("Flag");
			zone.Granica = Materials("Border");
			zone.FlagO = Make<MeshRenderer>("Flag", zone.transform).gameObject;
			zone.GranicaO = Make<MeshRenderer>("Border", zone.transform).gameObject;
			zone.Zavod = Factory(x, z, factoryTime).gameObject;
			zone.Zavod.SetActive(false);
			return zone;
		}

		/// <summary>The zone as the radar shows it.</summary>
		public TrigerStayRadar RadarZone(float x, float z)
		{
			var zone = Make<TrigerStayRadar>("RadarZone", null, x, 0, z);
			zone.Flag = Materials("RadarFlag");
			zone.Granica = Materials("RadarBorder");
			zone.FlagO = Make<MeshRenderer>("Flag", zone.transform).gameObject;
			zone.GranicaO = Make<MeshRenderer>("Border", zone.transform).gameObject;
			return zone;
		}

		/// <summary>A base ("BaseRedBuild" is the player's, "BaseBlueBuild" the enemy's) with its fire, explosion
		/// and health bar; the "Lost" and "Win" screens are shared and hidden.</summary>
		public LiveBuild Base(string tag, float x, float z)
		{
			if (lost == null) { lost = new GameObject("Lost"); lost.SetActive(false); win = new GameObject("Win"); win.SetActive(false); }
			var b = Make<LiveBuild>(tag, null, x, 5, z);
			b.tag = tag;
			b.gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
			b.Fire = new GameObject("Fire");
			b.Fire.transform.parent = b.transform;
			b.Lost = lost;
			b.Win = win;
			b.explosion = Host.Prefab("Explosion", g => { g.tag = "Boom"; g.AddComponent<AudioSource>(); g.AddComponent<Explosion>(); });
			b.healthBarPrefab = Host.Prefab("HealthBar", g =>
			{
				var bar = g.AddComponent<HealthBar>();
				bar.healthBar = new GameObject("Bar");
				bar.healthBar.transform.parent = g.transform;
				bar.background = new GameObject("Background");
				bar.background.transform.parent = g.transform;
			});
			return b;
		}
	}
}
