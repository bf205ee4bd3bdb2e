using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The battle scene as its scene file holds it: "Main" (WaveEnemy, GUIControlPanelBG), "UnitManager",
	/// "Manager" (SetTarget), "Fraction_1" (FractionSettingsLite), the player's base (tagged "BaseRedBuild"),
	/// one attack side with 15 spawn points, and unit and building prefabs. Load builds it; Unit, Neutral, Owned
	/// and Factory add to it inside Load's more (units made later come from UnitPrefab by Instantiate). Units carry a
	/// Rigidbody, so the engine reports them inside a building's trigger.
	/// </summary>
	public class BattleScene
	{
		public WaveEnemy Wave;
		public GUIControlPanelBG Panel;
		public UnitManager Units;
		public SetTarget Targets;
		public FractionSettingsLite Fraction;
		public GameObject Base, Side, Hero, Effect;
		/// <summary>The enemy unit that the waves bring (WaveEnemy.UnitLevelConformity[0]).</summary>
		public GameObject EnemyPrefab;

		/// <summary>Builds the battle; levelMap and levelFraction size the waves as WaveEnemy.Start reads them.</summary>
		public static BattleScene Load(int levelMap = 1, int levelFraction = 1, int timeWave = 3, Action<BattleScene> more = null)
		{
			var s = new BattleScene();
			s.Effect = Host.Prefab("Effect");
			s.EnemyPrefab = UnitPrefab("Enemy", s.Effect, hp: 50, damage: 1);
			Host.LoadScene("Battle", () => s.Fill(levelMap, levelFraction, timeWave, more));
			return s;
		}

		void Fill(int levelMap, int levelFraction, int timeWave, Action<BattleScene> more)
		{
			Fraction = Make<FractionSettingsLite>("Fraction_1");
			Fraction.ID = 1;
			Fraction.LevelFraction = levelFraction;
			Fraction.StatEnemy = new FractionSettingsLite.StatisticForEnemy();
			Fraction.StatMy = new FractionSettingsLite.StatisticForEnemy();
			Texts(Fraction);
			Units = Make<UnitManager>("UnitManager");
			Targets = Make<SetTarget>("Manager");
			Hero = new GameObject("HeroPoint");

			var main = new GameObject("Main");
			Wave = main.AddComponent<WaveEnemy>();
			Panel = main.AddComponent<GUIControlPanelBG>();
			Texts(Wave);
			Wave.StatEnemy = new WaveEnemy.StatEnemys(); Texts(Wave.StatEnemy, main);
			Wave.StatFriend = new WaveEnemy.StatFriends(); Texts(Wave.StatFriend, main);
			Wave.Joy1 = Panel.Joy1 = Child(main, "Joy1");
			Wave.Joy2 = Panel.Joy2 = Child(main, "Joy2");
			Panel.WindowsMerc = Child(main, "WindowsMerc", false);
			Panel.WindowsExit = Child(main, "WindowsExit", false);
			Panel.WindowsQuest = Child(main, "WindowsQuest", false);
			Wave.DialogWindowsResalt = Child(main, "DialogWindowsResalt", false);
			Wave.EffectBuild = Effect;
			Wave.Hero = Hero.transform;
			Wave.LevelMap = levelMap;
			Side = new GameObject("SideAttack");
			Side.transform.position = new Vector3(40, -15, 0);
			Side.AddComponent<SpawnEnemy>().spawn = Enumerable.Range(0, 15).Select(i => Child(Side, "Spawn" + i)).ToArray();
			Wave.SideAttack = new[] { Side };
			int slots = levelFraction <= 4 ? 1 : levelFraction <= 8 ? 2 : levelFraction <= 13 ? 3 : 4;
			Wave.Wave = Enumerable.Range(0, levelMap + 7).Select(i => new WaveEnemy.WaveEnemys
				{ Unit = new GameObject[slots], count = new int[slots], TimeWave = timeWave }).ToArray();
			Wave.UnitLevelConformity = new[] { EnemyPrefab.GetComponent<UnitSettings>() };

			Base = Plant("Base", PlantToUnit.TypeBuilds.barrackFree, true, Effect, null).gameObject;
			Base.tag = "BaseRedBuild";
			Base.transform.position = new Vector3(-40, -15, 0);
			Base.GetComponent<PlantToUnit>().BaseBuild = true;
			var b = Base.AddComponent<BaseBuildToEnemy>();
			b.Acq_Time_Text = Text("BaseCapture", Base);
			b.EffectBuild = Effect;
			b.Menu = Wave;
			b.ArmysUnit = new Armys[0];
			Units.BaseMy = Base;
			more?.Invoke(this);
		}

		public void Frames(int count) { Host.Frames(count); }

		/// <summary>A unit prefab as the scene's unit prefabs are made: tagged "my" on layer 9, with its collider,
		/// Rigidbody, UnitSettings, ShotingInTarget, AnimationControler, RanksUnits (rank 1 at 2 kills), Seeker, AIFollow, Vehicle.</summary>
		public static GameObject UnitPrefab(string name, GameObject effect, float hp = 100, float damage = 10, float range = 10,
			UnitSettings.TypeUnits type = UnitSettings.TypeUnits.Unit)
		{
			return Host.Prefab(name, go => FillUnit(go, effect, hp, damage, range, type));
		}

		/// <summary>A unit placed in the scene (friendly unless told otherwise).</summary>
		public UnitSettings Unit(string name, Vector3 at, bool friendly = true, float hp = 100, float damage = 10, float range = 10)
		{
			var go = new GameObject(name);
			go.transform.position = at;
			var us = FillUnit(go, Effect, hp, damage, range, UnitSettings.TypeUnits.Unit);
			us.FriendlyUnit = friendly;
			return us;
		}

		static UnitSettings FillUnit(GameObject go, GameObject effect, float hp, float damage, float range, UnitSettings.TypeUnits type)
		{
			go.tag = "my";
			go.layer = 9;
			go.AddComponent<SphereCollider>();
			go.AddComponent<Rigidbody>();
			var us = go.AddComponent<UnitSettings>();
			us.TypeUnit = type;
			us.HP = hp;
			us.Armor = 0;
			us.Count = 1;
			us.HealthBarUnit = Child(go, "HealthBar").transform;
			us.PanelSelect = Child(go, "PanelSelect");
			us.PanelSelect.AddComponent<MeshRenderer>();
			us.PanelSelectRing = Child(go, "PanelSelectRing");
			us.PanelSelectEnemy = new Material("PanelSelectEnemy");
			us.Ranks = Child(go, "Ranks").AddComponent<MeshRenderer>();
			us.DamageEffect = effect;
			us.DamageEffectDecol = new[] { effect };
			var sit = go.AddComponent<ShotingInTarget>();
			sit.Damage = damage;
			sit.DistanceToTarget = range;
			sit.IndexEffectAttack = new ShotingInTarget.IndexEffectAttacks[0];
			go.AddComponent<RanksUnits>().Rank = new[]
			{
				new RanksUnits.RanksInfo { ID = 0, assign = 0, znak = new Material("Rank0") },
				new RanksUnits.RanksInfo { ID = 1, assign = 2, znak = new Material("Rank1"), Damage = 5, Armor = 10 },
			};
			go.AddComponent<AnimationControler>();
			go.AddComponent<Seeker>();
			go.AddComponent<AIFollow>().moveSpeed = 10;
			go.AddComponent<Vehicle>().SelectedUnits = Child(go, "Selected").AddComponent<MeshRenderer>();
			return us;
		}

		/// <summary>A neutral building (NeutralBuildToWar) whose NeutralToWar is a plant of the given type; the
		/// plant's WorkBuildToNeutral turns back into a copy of this building.</summary>
		public NeutralBuildToWar Neutral(string name, Vector3 at, PlantToUnit.TypeBuilds type = PlantToUnit.TypeBuilds.MineGold, int resources = 1500)
		{
			var go = new GameObject(name);
			go.transform.position = at;
			var n = FillNeutral(go);
			n.ResourceCountWas = n.ResourceCountNow = resources;
			n.NeutralToWar = Pair(name, type).plant;
			return n;
		}

		/// <summary>A plant owned by one side (PlantToUnit, WorkBuildToNeutral) that turns into a neutral building.</summary>
		public PlantToUnit Owned(string name, Vector3 at, bool friend, PlantToUnit.TypeBuilds type = PlantToUnit.TypeBuilds.MineGold)
		{
			var go = new GameObject(name);
			go.transform.position = at;
			var p = Plant(go, type, friend, Effect, null);
			Capturable(go, Effect).NeutralToWar = Pair(name, type).neutral;
			return p;
		}

		(GameObject plant, GameObject neutral) Pair(string name, PlantToUnit.TypeBuilds type)
		{
			var plant = Host.Prefab(name + "Plant", p => { Plant(p, type, true, Effect, null); Capturable(p, Effect); });
			var neutral = Host.Prefab(name + "Neutral", p => FillNeutral(p).NeutralToWar = plant);
			plant.GetComponent<WorkBuildToNeutral>().NeutralToWar = neutral;
			return (plant, neutral);
		}

		static WorkBuildToNeutral Capturable(GameObject go, GameObject effect)
		{
			var w = go.AddComponent<WorkBuildToNeutral>();
			w.EffectBuild = effect;
			w.Acq_Time_Text = Text("CaptureTime", go);
			return w;
		}

		/// <summary>A building run by ControllerBuild (one BuildSetting of its type, capture time 5), neutral
		/// unless owner is "Friend" or "Enemy".</summary>
		public ControllerBuild Factory(string name, Vector3 at, string owner = "Neutral")
		{
			var go = new GameObject(name);
			go.transform.position = at;
			Trigger(go, 3);
			var cb = go.AddComponent<ControllerBuild>();
			cb.proprietresses = owner;
			cb.EventBuild = new ControllerBuild.EventsBuild
			{
				EBoost_o = Child(go, "EBoost"), ECaptureEnemy_o = Child(go, "ECaptureEnemy", false), ECaptureEnemy_t = Text("ECaptureEnemy_t", go),
				ECaptureFriend_o = Child(go, "ECaptureFriend", false), ELevelUp_o = Child(go, "ELevelUp"), EResourceNull_o = Child(go, "EResourceNull", false),
			};
			cb.ReleaseProduct = new ControllerBuild.Release { Time_Text = Text("ReleaseTime", go) };
			cb.Capture = new ControllerBuild.Capturing { Rot = Child(go, "Plane").AddComponent<RotatePlane>() };
			cb.PSNeutral = Child(go, "PSNeutral");
			cb.PSFirend = Child(go, "PSFirend");
			cb.PSEnemy = Child(go, "PSEnemy");
			cb.TCountResource = Text("Resource", go);
			cb.EffectBuildToWork = Effect;
			cb.CreatePoint = Child(go, "CreatePoint");
			cb.BuildSetting = new[] { new ControllerBuild.BuildSettings { TypeBuild = cb.TypeBuild, TimeCapture = 5, Level_Build = Child(go, "Level", false), EffectPlant = Effect } };
			return cb;
		}

		NeutralBuildToWar FillNeutral(GameObject go)
		{
			Trigger(go, 3);
			var n = go.AddComponent<NeutralBuildToWar>();
			n.Acq_Time_Text = Text("CaptureTime", go);
			n.ResourceText = Text("Resource", go);
			n.Rot = Child(go, "Plane").AddComponent<RotatePlane>();
			n.EffectBuild = Effect;
			return n;
		}

		/// <summary>A plant (PlantToUnit) with its texts, planes and create point; on a new object or a prefab.</summary>
		public static PlantToUnit Plant(GameObject go, PlantToUnit.TypeBuilds type, bool friend, GameObject effect, GameObject unit)
		{
			Trigger(go, 3);
			var p = go.AddComponent<PlantToUnit>();
			p.TypeBuild = type;
			p.BuildFriend = friend;
			p.Acq_Time_Text = Text("ProductionTime", go);
			p.ResourceText = Text("Resource", go);
			p.PlaneMy = Child(go, "PlaneMy");
			p.PlaneEnemy = Child(go, "PlaneEnemy");
			p.CreatePoint = Child(go, "CreatePoint");
			p.EffectBuild = effect;
			p.UnitBuild = p.UnitBuildEnemy = unit;
			return p;
		}

		PlantToUnit Plant(string name, PlantToUnit.TypeBuilds type, bool friend, GameObject effect, GameObject unit)
		{
			return Plant(new GameObject(name), type, friend, effect, unit);
		}

		public static SphereCollider Trigger(GameObject go, float radius)
		{
			var c = go.AddComponent<SphereCollider>();
			c.isTrigger = true;
			c.radius = radius;
			return c;
		}

		public static GameObject Child(GameObject parent, string name, bool active = true)
		{
			var c = new GameObject(name);
			c.transform.SetParent(parent.transform);
			c.transform.localPosition = Vector3.zero;
			c.SetActive(active);
			return c;
		}

		public static tk2dTextMesh Text(string name, GameObject parent)
		{
			return Child(parent, name).AddComponent<tk2dTextMesh>();
		}

		static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		/// <summary>Gives each public tk2dTextMesh field of owner a text mesh of its own, under parent.</summary>
		public static void Texts(object owner, GameObject parent = null)
		{
			foreach (var f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(tk2dTextMesh)))
				f.SetValue(owner, Text(f.Name, parent ?? ((Component)owner).gameObject));
		}
	}
}
