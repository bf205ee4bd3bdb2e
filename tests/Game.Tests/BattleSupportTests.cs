/*
 * Builds the standing battle objects in a loaded scene and checks the production, boost,
 * reinforcement, turret, mercenary, ability, pickup and tutorial scripts against them.
 * BattleParts.Battle creates the cameras, Fraction_1, UnitManager, Manager and Main inside the
 * scene-load callback and then runs the test's own setup, so Cam, Fract, Units, Waves and Panel
 * are set only after Battle and are replaced by a second call. Unit builds unit prefabs, Node
 * builds named child paths, Press delivers a tk2dButton message with an int, and Count counts live
 * units by name. Tests advance time with Host frames and read the results from balances,
 * PlayerPrefs, displayed texts and UnitManager lists.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle's standing objects as the scene holds them, for the production, reinforcement,
	/// ability, tutorial and control tests: "Main" (WaveEnemy, off until the tutorial lets it go, and
	/// GUIControlPanelBG), "UnitManager", "Manager" (SetTarget), "Fraction_1", the main camera looking
	/// down at (5, y, 7) on a 1280x720 screen and the radar camera in the top-right corner.</summary>
	public abstract class BattleParts : HostTest
	{
		protected FractionSettingsLite Fract;
		protected UnitManager Units;
		protected WaveEnemy Waves;
		protected GUIControlPanelBG Panel;
		protected Camera Cam;
		/// <summary>
		/// Static, so one Effect prefab is made when BattleParts is first used, and every test and
		/// battle shares it.
		/// </summary>
		protected static readonly GameObject Effect = Host.Prefab("Effect");

		protected void Battle(Action more = null, string level = "SCN_Level1")
		{
			// Set before the scene loads, so every screen position used in the tests refers to
			// 1280x720.
			Screen.width = 1280; Screen.height = 720;
			Host.LoadScene(level, () =>
			{
				Cam = Make<Camera>("Main Camera");
				Cam.tag = "MainCamera";
				Cam.transform.position = new Vector3(5, 50, 7);
				Cam.transform.rotation = Quaternion.Euler(90, 0, 0);
				var radar = Make<Camera>("Radar");
				radar.tag = "Radar";
				radar.rect = new Rect(0.8f, 0.8f, 0.2f, 0.2f);
				Fract = Make<FractionSettingsLite>("Fraction_1");
				FillTexts(Fract);
				Fract.ID = 1;
				Fract.StatMy = new FractionSettingsLite.StatisticForEnemy();
				Fract.StatEnemy = new FractionSettingsLite.StatisticForEnemy();
				Units = Make<UnitManager>("UnitManager");
				Units.BaseMy = new GameObject("BaseMy");
				Make<SetTarget>("Manager");
				Waves = Make<WaveEnemy>("Main");
				// Kept disabled so that no wave starts; the tutorial test expects it to be enabled
				// once the tutorial ends.
				Waves.enabled = false;
				FillTexts(Waves);
				// Eight waves, each with one empty unit slot and a count of zero.
				Waves.Wave = Enumerable.Range(0, 8).Select(_ => new WaveEnemy.WaveEnemys { Unit = new GameObject[1], count = new int[1] }).ToArray();
				Waves.UnitLevelConformity = new[] { Unit("Raider").GetComponent<UnitSettings>() };
				Panel = Waves.gameObject.AddComponent<GUIControlPanelBG>();
				// Every GameObject field of the panel gets a new active object named after the
				// field.
				foreach (var f in typeof(GUIControlPanelBG).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(Panel, new GameObject(f.Name));
				more?.Invoke();
			});
		}

		/// <summary>A battle unit prefab ("my", layer 9) with the components UnitSettings looks up.</summary>
		protected static GameObject Unit(string name, Action<UnitSettings> set = null)
		{
			// The set callback runs last, after all defaults, so a test can override any
			// UnitSettings value.
			return Host.Prefab(name, g =>
			{
				g.tag = "my";
				g.layer = 9;
				g.AddComponent<BoxCollider>();
				g.AddComponent<Rigidbody>();
				var us = g.AddComponent<UnitSettings>();
				us.HealthBarUnit = new GameObject("HealthBar").transform;
				us.HealthBarUnit.parent = g.transform;
				// PanelSelect, Rank and Ring are made through Node, so each also carries a
				// tk2dTextMesh and a tk2dSprite.
				us.PanelSelect = Node<MeshRenderer>(g.transform, "PanelSelect").gameObject;
				us.Ranks = Node<MeshRenderer>(g.transform, "Rank");
				us.DamageEffect = Effect;
				us.DamageEffectDecol = new GameObject[0];
				us.SIT = g.AddComponent<ShotingInTarget>();
				us.SIT.IndexEffectAttack = new ShotingInTarget.IndexEffectAttacks[0];
				g.AddComponent<AnimationControler>();
				g.AddComponent<RanksUnits>().Rank = new[] { new RanksUnits.RanksInfo() };
				g.AddComponent<Seeker>();
				us.AIF = g.AddComponent<AIFollow>();
				g.AddComponent<Vehicle>().SelectedUnits = Node<MeshRenderer>(g.transform, "Ring");
				set?.Invoke(us);
			});
		}

		/// <summary>Makes the path's missing children under root; the leaf gets T (and a text mesh and sprite).</summary>
		protected static T Node<T>(Transform root, string path) where T : Component
		{
			// Each part of the path is looked up under the current node and created only if it is
			// missing, so overlapping paths reuse nodes; for example, "Button_Buy_Update/Cost" and
			// "Button_Buy_Update/State" share one Button_Buy_Update.
			foreach (var part in path.Split('/'))
			{
				var next = root.Find(part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.parent = root;
					next.gameObject.AddComponent<tk2dTextMesh>();
					next.gameObject.AddComponent<tk2dSprite>();
				}
				root = next;
			}
			// When T is tk2dTextMesh or tk2dSprite on a newly made node, the existing component is
			// returned instead of a second one being added.
			return root.GetComponent<T>() ?? root.gameObject.AddComponent<T>();
		}

		/// <summary>
		/// Every test runs in en_US, and the expected English texts such as "READY" and "Buy"
		/// depend on that.
		/// </summary>
		protected BattleParts() { Language("en_US"); }

		protected static void Press(Component target, string message, int value = 0) { Press(target.gameObject, message, value); }
		/// <summary>
		/// A new button, enabled and active, sends message to target on OnMouseUp, the same route a
		/// pressed button takes; the handler receives value as its int argument.
		/// </summary>
		protected static void Press(GameObject target, string message, int value = 0)
		{
			var button = Make<tk2dButton>("Button");
			button.targetObject = target;
			button.messageName = message;
			button.value_1 = value;
			button.SendMessage("OnMouseUp");
		}

		/// <summary>
		/// All n spawn points share one position, and their names run from Spawn0 to Spawn(n-1).
		/// </summary>
		protected static GameObject[] Points(int n, Vector3 at) { return Enumerable.Range(0, n).Select(i => new GameObject("Spawn" + i) { transform = { position = at } }).ToArray(); }

		/// <summary>
		/// u &amp;&amp; skips destroyed entries, because a destroyed UnityEngine.Object converts to
		/// false.
		/// </summary>
		protected int Count(string name) { return Units.allUnitsList.Count(u => u && u.name == name); }
	}

	public class BattleSupportTests : BattleParts
	{
		/// <summary>
		/// A plant with a two-second Acq_Time and the stock in both counts; registered adds
		/// WorkBuildToNeutral, which the hangar test leaves out.
		/// </summary>
		PlantToUnit Plant(string name, PlantToUnit.TypeBuilds type, bool friend, int stock, bool registered = true)
		{
			var p = Make<PlantToUnit>(name);
			p.TypeBuild = type; p.BuildFriend = friend; p.Acq_Time = 2;
			p.ResourceCountWas = p.ResourceCountNow = stock;
			p.Acq_Time_Text = Make<tk2dTextMesh>("Time", p.transform);
			p.ResourceText = Make<tk2dTextMesh>("Stock", p.transform);
			p.PlaneMy = new GameObject("PlaneMy"); p.PlaneEnemy = new GameObject("PlaneEnemy");
			p.EffectBuild = Effect;
			p.CreatePoint = new GameObject("CreatePoint") { transform = { position = new Vector3(3, 0, 4) } };
			if (registered) p.gameObject.AddComponent<WorkBuildToNeutral>().Acq_Time_Text = Make<tk2dTextMesh>("Capture", p.transform);
			return p;
		}

		[Fact]
		public void GoldMinePaysAtTheEndOfEachCountAndGoesWhenSpent()
		{
			PlantToUnit mine = null;
			Battle(() => mine = Plant("Mine", PlantToUnit.TypeBuilds.MineGold, true, 20));
			// One 0.1 s frame is enough for the mine to appear in BuildMy.
			Host.Frame(0.1f);
			Assert.Contains(mine.gameObject, Units.BuildMy);
			// By 0.1 + 24 × 0.1 = 2.5 s, one two-second count has ended, paying 10 of the stock of
			// 20.
			Host.Frames(24, 0.1f);
			Assert.Equal(10f, Fract.money);
			Assert.Equal("10", Fract.GoldGui.displayedText);
			Assert.Equal("10/20", mine.ResourceText.displayedText);
			// 40 more frames reach 6.5 s: the second payment spends the stock, the money and
			// statistics reach 20, and the mine is destroyed and leaves BuildMy.
			Host.Frames(40, 0.1f);
			Assert.Equal(20f, Fract.money);
			Assert.Equal(20, Fract.StatMy.Money);
			Assert.True(mine == null);
			Assert.Empty(Units.BuildMy);
		}

		[Fact]
		public void BasesStayWhenSpentHangarsSpawnForTheirSideAndPlantWorkSaves()
		{
			PlantToUnit bas = null, hangar = null; PlantWork work = null;
			Battle(() =>
			{
				bas = Plant("Base", PlantToUnit.TypeBuilds.MineMineral, false, 10);
				bas.BaseBuild = true;
				// An enemy hangar with no WorkBuildToNeutral.
				hangar = Plant("Hangar", PlantToUnit.TypeBuilds.HangarUnit, false, 100, false);
				hangar.UnitBuildEnemy = Unit("Raider");
				work = Make<PlantWork>("Work");
				work.TypeBuild = PlantWork.TypeBuilds.MineGold; work.Acq_Time = 2; work.ResourceCountNow = 100;
				work.Acq_Time_Text = Make<tk2dTextMesh>("Time", work.transform);
				work.ResourceText = Make<tk2dTextMesh>("Stock", work.transform);
				work.PlaneMy = new GameObject("PlaneMy"); work.PlaneEnemy = new GameObject("PlaneEnemy");
				work.EffectBuild = Effect;
				work.Rot = Make<RotatePlane>("Rot", work.transform);
			});
			Host.Frames(26, 0.1f);
			// After 2.6 s the enemy base has paid its whole stock of 10 into the enemy statistics,
			// and none of it reaches the player's minerals.
			Assert.Equal(0, bas.ResourceCountNow);
			Assert.Equal(10, Fract.StatEnemy.Mineral);
			Assert.Equal(0f, Fract.mineral);
			var raider = Units.allUnitsListEnemy.Single();
			Assert.Equal("enemy", raider.tag);
			// The raider's path starts at CreatePoint (3, 0, 4), but at y -15.
			Assert.Equal(new Vector3(3, -15, 4), raider.GetComponent<Seeker>().lastPath.startPoint);
			// The PlantWork mine's 20 gold reaches the fraction and is saved under ST_ID1money;
			// its text reads 80/1500.
			Assert.Equal(20f, Fract.money);
			Assert.Equal(20f, PlayerPrefs.GetFloat("ST_ID1money"));
			Assert.Equal("80/1500", work.ResourceText.displayedText);
			Host.Frames(60, 0.1f);
			// Unlike the spent gold mine in the previous test, a spent base is not destroyed.
			Assert.True(bas != null);
		}

		[Fact]
		public void ControllerBuildPaysOnlyItsFriendOwnerFromItsStock()
		{
			ControllerBuild friend = null, enemy = null;
			ControllerBuild Factory(string owner)
			{
				var b = Make<ControllerBuild>(owner);
				b.proprietresses = owner;
				b.TypeBuild = ControllerBuild.TypeBuilds.MineGold;
				b.EventBuild = new ControllerBuild.EventsBuild { ECaptureEnemy_t = Make<tk2dTextMesh>("Capture", b.transform) };
				// Each GameObject field of EventsBuild gets an object of its own, so every event
				// can be shown or hidden.
				foreach (var f in typeof(ControllerBuild.EventsBuild).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(b.EventBuild, new GameObject(f.Name));
				b.ReleaseProduct = new ControllerBuild.Release { Time = 2, Time_Text = Make<tk2dTextMesh>("Release", b.transform) };
				b.Capture = new ControllerBuild.Capturing { Rot = Make<RotatePlane>("Rot", b.transform) };
				b.PSNeutral = new GameObject("PSNeutral"); b.PSFirend = new GameObject("PSFirend"); b.PSEnemy = new GameObject("PSEnemy");
				b.TCountResource = Make<tk2dTextMesh>("Count", b.transform);
				// A stock of 30, paid 10 at a time, with a Release Time of 2.
				b.BuildSetting = new[] { new ControllerBuild.BuildSettings { TypeBuild = ControllerBuild.TypeBuilds.MineGold,
					TypeResource = ControllerBuild.Resources.gold, ResourceCountWas = 30, ResourceAmount = 10, EffectPlant = Effect, Level_Build = new GameObject("Level") } };
				return b;
			}
			Battle(() => { friend = Factory("Friend"); enemy = Factory("Enemy"); });
			// 8 s leaves room for three payments of 10, one every 2 s.
			Host.Frames(80, 0.1f);
			Assert.Equal(new[] { friend.gameObject }, Units.BuildMy);
			Assert.Equal(new[] { enemy.gameObject }, Units.BuildEnemy);
			// Only the friend's payments reach the player, 3 × 10 = 30, which is also saved; the
			// enemy's stock empties without adding to it.
			Assert.Equal(30f, Fract.money);
			Assert.Equal(30f, PlayerPrefs.GetFloat("ST_ID1money"));
			Assert.Equal("0/30", friend.TCountResource.displayedText);
			Assert.Equal("0/30", enemy.TCountResource.displayedText);
			// An empty stock shows the resource-null event.
			Assert.True(friend.EventBuild.EResourceNull_o.activeSelf);
		}

		[Fact]
		public void BoostIsChargedInItsCurrencyOnlyWhenTheBalanceCoversIt()
		{
			BoostBuild money = null, tech = null; NeutralBuildToWar mine = null;
			Battle(() =>
			{
				mine = Make<NeutralBuildToWar>("Neutral");
				mine.Acq_Time_Text = Make<tk2dTextMesh>("Time", mine.transform);
				mine.ResourceText = Make<tk2dTextMesh>("Stock", mine.transform);
				money = Make<BoostBuild>("BoostMoney");
				money.NBTW = mine; money.boostCost = 100;
				tech = Make<BoostBuild>("BoostTech");
				tech.NBTW = mine; tech.boostCost = 100; tech.TypeCost = BoostBuild.TypeCosts.Technology;
				// 150 money covers one boost of 100, while 99 technology falls one short.
				Fract.money = 150; Fract.technology = 99;
			});
			Host.Frame();
			// 100 money is charged (150 - 100 = 50) and saved at once, and value 5 gives a boost
			// of 0.5.
			Press(money, "SetBoost", 5);
			Assert.Equal(50f, Fract.money);
			Assert.Equal(0.5f, mine.boost, 3);
			Assert.Equal(50f, PlayerPrefs.GetFloat("ST_ID1money"));
			// Neither boost is charged: 50 money and 99 technology are both below 100, the boost
			// stays 0.5, and NOT MONEY is logged.
			Press(money, "SetBoost", 2);
			Press(tech, "SetBoost", 2);
			Assert.Equal(50f, Fract.money);
			Assert.Equal(99f, Fract.technology);
			Assert.Equal(0.5f, mine.boost, 3);
			Assert.Contains("NOT MONEY", Debug.lines);
			Fract.technology = 100;
			// With exactly 100 technology the boost is paid, leaving 0, and value 2 sets the boost
			// to 0.3 instead of adding to 0.5.
			Press(tech, "SetBoost", 2);
			Assert.Equal(0f, Fract.technology);
			Assert.Equal(0.3f, mine.boost, 3);
		}

		StudyBattle Menu(string name, int id, GameObject unit, GameObject[] spawn)
		{
			var sb = Make<StudyBattle>(name);
			// Child nodes that StudyBattle looks up by name; Node gives each one a text mesh and a
			// sprite.
			foreach (var p in new[] { "Button_Struct_Unit", "Button_Struct_BlockLevel", "Button_Struct_BlockMineral", "Button_Struct_BlockTech", "Button_Struct_BlockMoney", "Cost", "Name", "Count" })
				Node<Transform>(sb.transform, p);
			sb.ID = id; sb.US = unit.GetComponent<UnitSettings>(); sb.Spawn = spawn;
			sb.QuickButton = new GameObject("Quick"); sb.EffectBuild = Effect;
			sb.Icon = Node<tk2dSprite>(sb.transform, "Icon");
			// The icon's spriteId is the menu's id, which the turret test reads back.
			sb.Icon.spriteId = id;
			return sb;
		}

		/// <summary>
		/// Reads what a child's label shows as of its last Commit.
		/// </summary>
		static string Text(StudyBattle sb, string child) { return sb.transform.Find(child).GetComponent<tk2dTextMesh>().displayedText; }

		[Fact]
		public void BoughtReinforcementsArriveAfterTimeArrivalTicksOrAtOnceForMoney()
		{
			StudyBattle sb = null;
			// Seeds UnityEngine.Random so the run draws the same numbers every time.
			UnityEngine.Random.InitState(1);
			var trooper = Unit("Trooper", u => { u.TimeArrival = 3; u.Count = 2; u.Cost = 100; });
			Battle(() =>
			{
				sb = Menu("SB_Trooper", 7, trooper, Points(2, new Vector3(30, 0, 40)));
				var w = sb.WindowUnit = Make<WindowsInfo>("WindowUnit");
				foreach (var p in new[] { "Button_Struct_Unit", "Name", "Button_Buy_Update/Button_Struct_BlockMineral", "Button_Buy_Update/Button_Struct_BlockTech",
					"Button_Buy_Update/Button_Struct_BlockMoney", "Button_Buy_Update/Cost", "Button_Buy_Update/State", "skills_unit_point/AtackRange",
					"skills_unit_point/Damage", "skills_unit_point/HP", "skills_unit_point/Speed", "skills_unit_point/TimeArrival", "skills_unit_point/Count" })
					Node<Transform>(w.transform, p);
				w.Ability = new GameObject[0];
				w.ButtonBuy = Node<tk2dButton>(w.transform, "Buy");
				// 230 money: two purchases of 100 leave 30.
				Fract.money = 230;
			});
			Host.Frame();
			// Before anything is bought, the Cost label shows READY.
			Assert.Equal("READY", Text(sb, "Cost"));
			Press(sb, "PayUpdate");
			Press(sb, "PayUpdate");
			Assert.Equal(30f, Fract.money);
			// Each PayUpdate adds one to Structuring_7_ResearchCount (7 is the menu id), and the
			// stock shows as x2.
			Assert.Equal(2, PlayerPrefs.GetInt("Structuring_7_ResearchCount"));
			Assert.Equal("x2", Text(sb, "Count"));
			Assert.Equal("Buy", sb.WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().displayedText);
			Assert.Equal("100", sb.WindowUnit.Data["ICost"].GetComponent<tk2dTextMesh>().displayedText);

			Press(sb, "CallReinforce");
			Assert.True(sb.QuickButton.activeSelf);
			// After 100 frames of 0.02 s (2 s), the label shows 1 and no trooper has arrived; ten
			// more frames bring both.
			Host.Frames(100, 0.02f);
			Assert.Equal("1", Text(sb, "Cost"));
			Assert.Equal(0, Count("Trooper(Clone)"));
			Host.Frames(10, 0.02f);
			Assert.Equal(2, Count("Trooper(Clone)"));
			// The spawn points are at y 0, and the troopers appear at y -15.
			Assert.Equal(new Vector3(30, -15, 40), Units.allUnitsListMy[0].transform.position);
			Assert.False(sb.QuickButton.activeSelf);
			// The call used up one of the two stocked reinforcements.
			Assert.Equal(1, PlayerPrefs.GetInt("Structuring_7_ResearchCount"));

			Press(sb, "CallReinforce");
			Host.Frame();
			// QuickSpeed 31 is refused with 30 money, while 30 is charged in full and the second
			// pair arrives within 55 frames, leaving x0.
			Press(sb, "QuickSpeed", 31);
			Assert.Equal(30f, Fract.money);
			Press(sb, "QuickSpeed", 30);
			Assert.Equal(0f, Fract.money);
			Host.Frames(55, 0.02f);
			Assert.Equal(4, Count("Trooper(Clone)"));
			Assert.Equal("x0", Text(sb, "Count"));
		}

		[Fact]
		public void TurretSpotShowsItsMenusForAWhileAndABoughtTurretTakesTheSpot()
		{
			TurretBuyBattle spot = null; StudyBattle gun = null, cannon = null;
			var turret = Unit("Turret", u => { u.TimeArrival = 1; u.Count = 2; });
			// Stocks one gun (id 3) before the battle, so CallReinforce on it can place a turret.
			PlayerPrefs.SetInt("Structuring_3_ResearchCount", 1);
			Battle(() =>
			{
				var platforms = new GameObject("Platforms");
				spot = Make<TurretBuyBattle>("Spot", platforms.transform);
				spot.transform.position = new Vector3(-8, 0, 9);
				spot.Icon = Make<tk2dSprite>("Icon", spot.transform);
				gun = Menu("SB_Gun", 3, turret, new GameObject[0]);
				cannon = Menu("SB_Cannon", 4, turret, new GameObject[0]);
				gun.gameObject.SetActive(false); cannon.gameObject.SetActive(false);
				spot.SB = new[] { gun, cannon };
			});
			Host.Frame();
			// Clicking the spot shows both menus, tints the icon green and makes the spot the
			// cannon's SpawnOne.
			spot.SendMessage("OnMouseDown");
			Assert.True(gun.gameObject.activeSelf && cannon.gameObject.activeSelf);
			Assert.Equal(spot.gameObject, cannon.SpawnOne);
			Assert.Equal(Color.green, spot.Icon.color);
			// Eleven one-second frames hide the menus again and clear SpawnOne.
			Host.Frames(11, 1f);
			Assert.False(gun.gameObject.activeSelf || cannon.gameObject.activeSelf);
			Assert.Null(cannon.SpawnOne);

			spot.SendMessage("ShowT");
			// After ShowT, calling the gun sets the spot icon to the gun's sprite id 3 and leaves
			// the cannon's SpawnOne null.
			Press(gun, "CallReinforce");
			Assert.Equal(3, spot.Icon.spriteId);
			Assert.Null(cannon.SpawnOne);
			// Twenty seconds later two turret units exist: one under Platforms with the spot as
			// NeutralPlatformActivate, and one at the spot's x and z at y -15; the spot itself is
			// hidden.
			Host.Frames(20, 1f);
			Assert.True(gun.gameObject.activeSelf);
			Assert.Equal(2, Units.allUnitsListMy.Count);
			var placed = Units.allUnitsListMy[0];
			Assert.Equal(new Vector3(-8, -15, 9), Units.allUnitsListMy[1].transform.position);
			Assert.Equal("Platforms", placed.transform.parent.name);
			Assert.Equal(spot.gameObject, placed.GetComponent<UnitSettings>().NeutralPlatformActivate);
			Assert.False(spot.gameObject.activeSelf);
		}

		[Fact]
		public void EachMercenarySquadHasItsPrice()
		{
			StudyBattleMercenary merc = null;
			Battle(() =>
			{
				merc = Make<StudyBattleMercenary>("Mercenary");
				merc.GUIPBG = Panel; merc.Spawn = Points(2, new Vector3(1, 0, 2)); merc.EffectBuild = Effect;
				merc.US1 = Unit("Merc1").GetComponent<UnitSettings>(); merc.Count1 = 1;
				merc.US2 = Unit("Merc2").GetComponent<UnitSettings>(); merc.Count2 = 2;
				merc.US3 = Unit("Merc3").GetComponent<UnitSettings>(); merc.Count3 = 3;
				merc.US4 = Unit("Merc4").GetComponent<UnitSettings>(); merc.Count4 = 4;
				// 2160 is exactly the four prices added up: 110 + 250 + 300 + 1500.
				Fract.money = 2160;
			});
			Host.Frame();
			var spent = new System.Collections.Generic.List<float>();
			for (int id = 0; id < 4; id++)
			{
				float before = Fract.money;
				// PayMercenary id is expected to charge for squad id + 1 and bring id + 1 of its
				// units.
				Press(merc, "PayMercenary", id);
				spent.Add(before - Fract.money);
				Host.Frames(2);
				Assert.Equal(id + 1, Count("Merc" + (id + 1) + "(Clone)"));
			}
			Assert.Equal(new[] { 110f, 250f, 300f, 1500f }, spent);
			Assert.Equal(0f, PlayerPrefs.GetFloat("ST_ID1money"));
			// With no money left, this purchase adds no Merc1, yet the open merc window is closed.
			Panel.WindowsMerc.SetActive(true);
			Press(merc, "PayMercenary", 0);
			Host.Frames(2);
			Assert.False(Panel.WindowsMerc.activeSelf);
			Assert.Equal(1, Count("Merc1(Clone)"));
		}

		[Fact]
		public void AbilitiesCost50130Or200AndReplaceTheUnitWithItsSquad()
		{
			var soldier = Unit("Soldier", u =>
			{
				u.abilitySet = Unit("Ally1"); u.abilitySet2 = Unit("Ally2"); u.abilitySet3 = Unit("Ally3");
			});
			GameObject[] squad = null;
			// 379 money is one short of 200 + 130 + 50 = 380.
			Battle(() => Fract.money = 379);
			squad = Enumerable.Range(0, 3).Select(i => (GameObject)UnityEngine.Object.Instantiate(soldier, new Vector3(i * 30, -15, 0), Quaternion.identity)).ToArray();
			Host.Frame();
			// Abilities 3 and 2 are paid (379 - 200 - 130 = 49), and ability 1 at 50 is refused.
			Press(squad[0], "SetAbility", 3);
			Press(squad[1], "SetAbility", 2);
			Press(squad[2], "SetAbility", 1);
			Assert.Equal(49f, Fract.money);
			Assert.Equal(49f, PlayerPrefs.GetFloat("ST_ID1money"));
			Host.Frame();
			// Each paid unit is replaced a frame later by two of its ability's allies, while the
			// refused soldier stays: 2 + 2 + 1 = 5 player units.
			Assert.True(squad[0] == null && squad[1] == null);
			Assert.Equal(2, Count("Ally3(Clone)"));
			Assert.Equal(2, Count("Ally2(Clone)"));
			Assert.Equal(0, Count("Ally1(Clone)"));
			Assert.Equal(new[] { squad[2] }, Units.allUnitsList.Where(u => u.name == "Soldier(Clone)"));
			Assert.True(Units.allUnitsListMy.Count == 5);
		}

		[Fact]
		public void PickupsGiveEnemiesAFreeAbilityAndHeroesTheirHealth()
		{
			EnemyAbility box = null; GetHP medkit = null;
			var soldier = Unit("Soldier", u => u.abilitySet = Unit("Ally1"));
			Battle(() =>
			{
				Fract.LevelFraction = 16;
				box = Make<EnemyAbility>("AbilityBox");
				// The collider's transform is the box's own, so this puts the box at (20, -15, 0),
				// where the enemy and the mate start.
				BattleScene.Trigger(box.gameObject, 2).transform.position = new Vector3(20, -15, 0);
				medkit = Make<GetHP>("Medkit");
				BattleScene.Trigger(medkit.gameObject, 1).transform.position = new Vector3(-20, 0, 0);
			});
			var enemy = (GameObject)UnityEngine.Object.Instantiate(soldier, new Vector3(20, -15, 0), Quaternion.identity);
			enemy.GetComponent<UnitSettings>().FriendlyUnit = false;
			var hero = (GameObject)UnityEngine.Object.Instantiate(soldier);
			hero.GetComponent<UnitSettings>().Hero = true;
			var mate = (GameObject)UnityEngine.Object.Instantiate(soldier, new Vector3(20, -15, 0), Quaternion.identity);
			Host.Frame();

			// Moves the mate out of the box's trigger before the enemy moves.
			mate.transform.position = Vector3.zero;
			Host.Frame();
			// Finds the first seed for which System.Random's second Next(0, 100) is at most 10,
			// and seeds UnityEngine.Random with it before the enemy leaves the box.
			int seed = Enumerable.Range(0, 1000).First(s => { var r = new System.Random(s); r.Next(0, 100); return r.Next(0, 100) <= 10; });
			UnityEngine.Random.InitState(seed);
			enemy.transform.position = new Vector3(40, -15, 0);
			Host.Frame();
			// Box and enemy are expected to be gone, with two enemy Ally1 units in their place and
			// no money charged.
			Assert.True(box == null && enemy == null);
			Assert.Equal(2, Units.allUnitsListEnemy.Count(u => u.name == "Ally1(Clone)"));
			Assert.Equal(0f, Fract.money);

			hero.GetComponent<UnitSettings>().HP = 40;
			mate.GetComponent<UnitSettings>().HP = 40;
			// The mate at HP 40 touches the medkit first, and the medkit stays; only the hero is
			// healed to 100, after which the medkit is gone.
			mate.transform.position = medkit.transform.position;
			Host.Frame();
			Assert.True(medkit != null);
			hero.transform.position = medkit.transform.position;
			Host.Frame();
			Assert.Equal(100f, hero.GetComponent<UnitSettings>().HP);
			Assert.Equal(40f, mate.GetComponent<UnitSettings>().HP);
			Assert.True(medkit == null);
		}

		TutorialManagerBattle Tutorial()
		{
			var t = Make<TutorialManagerBattle>("Tutorial");
			t.gameObject.AddComponent<AudioSource>();
			t.WE = Waves;
			// Every GameObject field gets a new object named after it, so Shown can report the
			// steps by field name.
			foreach (var f in typeof(TutorialManagerBattle).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(t, new GameObject(f.Name));
			return t;
		}

		static string Shown(TutorialManagerBattle t)
		{
			// Names of the active step objects in field order, leaving out those whose names end
			// in _a.
			return string.Join(",", typeof(TutorialManagerBattle).GetFields().Where(f => f.FieldType == typeof(GameObject))
				.Select(f => (GameObject)f.GetValue(t)).Where(g => g.activeSelf && !g.name.EndsWith("_a")).Select(g => g.name));
		}

		[Fact]
		public void BattleTutorialRunsItsStepsInOrderThenStartsTheWaves()
		{
			TutorialManagerBattle tutor = null; GameObject recruit = null;
			Battle(() =>
			{
				tutor = Tutorial();
				var next = tutor.T1_3.AddComponent<TutorialNextStepBattle>();
				next.TU = tutor;
			}, "Tutorial");
			recruit = (GameObject)UnityEngine.Object.Instantiate(Unit("Recruit", u => u.TutorialSelect = true));
			recruit.GetComponent<UnitSettings>().TMB = tutor;
			Host.Frame();
			// The first step shows with time stopped.
			Assert.Equal("T1_1", Shown(tutor));
			Assert.Equal(0f, Time.timeScale);
			Press(tutor, "SetTutorial");
			Assert.Equal("T1_2", Shown(tutor));
			Assert.Equal(1f, Time.timeScale);
			// Selecting the recruit moves from T1_2 to T1_3, and 52 frames later the next step
			// shows.
			Units.AddSelectedUnit(recruit);
			Assert.Equal("T1_3", Shown(tutor));
			Host.Frames(52);
			Assert.Equal("T1_4", Shown(tutor));
			var order = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 4; i++) { Press(tutor, "SetTutorial"); order.Add(Shown(tutor)); }
			// The steps run T1_5, T1_6, T1_8, T1_7, so the field names do not give the order; at
			// the end time is stopped and the waves are still off.
			Assert.Equal(new[] { "T1_5", "T1_6", "T1_8", "T1_7" }, order);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Waves.enabled);
			// The last press hides every step, restarts time and saves SkipTutorialBattle; two
			// frames later the wave labels read 0/6 and 29.
			Press(tutor, "SetTutorial");
			Assert.Equal("", Shown(tutor));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
			Host.Frames(2);
			Assert.Equal("0/6", Waves.TextCountWave.displayedText);
			Assert.Equal("29", Waves.TextTime.displayedText);

			// With the skip saved, a reloaded tutorial shows no step and the waves are enabled at
			// once.
			Battle(() => tutor = Tutorial(), "Tutorial");
			Host.Frame();
			Assert.Equal("", Shown(tutor));
			Assert.True(Waves.enabled);
		}
	}
}
