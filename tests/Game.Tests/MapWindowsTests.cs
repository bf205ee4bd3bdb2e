/*
 * Tests that build the campaign map by hand inside a host scene load, then drive its GUI by
 * sending tk2d button messages and fake key presses, checking which windows are shown, the
 * displayed texts, spent resources and saved PlayerPrefs keys. Map makes the shared GUI, tutorial,
 * camera and player fraction, and the helpers Army, Research, Shop and Upgrades add what each test
 * needs through the same load callback. PlayerPrefs survive between loads, so saving and loading
 * are checked by calling Map or Upgrades again. Most tests set "SkipTutorial" first; only the
 * tutorial tests leave it unset.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The campaign map's windows, research tree, unit shop, upgrades, tutorial, Escape and armies (J15 to J21).</summary>
	public class MapWindowsTests : HostTest
	{
		/// <summary>
		/// These four are reassigned by every Map call, so after a reload they point at the new
		/// scene's objects.
		/// </summary>
		GUIControl gui;
		GUIControlPanel panel;
		FractionSettings player;
		TutorialManager tutorial;

		/// <summary>Gives each unset public window, label, sprite and button field an object of its own (windows start hidden),
		/// each inspector class an instance and each array an empty one, as the scene file does.</summary>
		static void Fill(object owner, Transform parent)
		{
			// Only public instance fields are visited, so private or static state on the component
			// is left to the component itself.
			foreach (var f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				var t = f.FieldType;
				// Fields that already hold a value are kept, so anything set before Fill runs is
				// not replaced.
				if (f.GetValue(owner) != null) continue;
				// Each window starts inactive under parent and named after its field; WindowHero,
				// for example, stays hidden until ShowWindowsHero activates it.
				if (t == typeof(GameObject)) { var g = new GameObject(f.Name); g.transform.parent = parent; g.SetActive(false); f.SetValue(owner, g); }
				else if (t == typeof(tk2dTextMesh) || t == typeof(tk2dSprite) || t == typeof(tk2dButton)) f.SetValue(owner, Node(parent, f.Name).AddComponent(t));
				else if (t.IsArray) f.SetValue(owner, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsNested && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t)) { var v = Activator.CreateInstance(t); Fill(v, parent); f.SetValue(owner, v); }
			}
		}

		/// <summary>The object at path under root, made if missing.</summary>
		static GameObject Node(Transform root, string path)
		{
			// Each '/'-separated segment is looked up among the direct children of the current
			// node. A missing one is created, so "Button_Buy_Update/Cost" and
			// "Button_Buy_Update/State" share one Button_Buy_Update parent.
			foreach (var part in path.Split('/'))
			{
				var t = root.Find(part);
				if (t == null) { t = new GameObject(part).transform; t.parent = root; }
				root = t;
			}
			return root.gameObject;
		}

		/// <summary>
		/// Adds a new component on every call, even when the node already existed.
		/// </summary>
		static T Add<T>(Transform root, string path) where T : Component { return Node(root, path).AddComponent<T>(); }

		/// <summary>
		/// Sends the same OnMouseUp message the button gets on a real mouse release; every button
		/// press in these tests goes through it.
		/// </summary>
		static void Click(tk2dButton b) { b.SendMessage("OnMouseUp"); }

		static void Press(Component target, string message, int value = 0)
		{
			// A throwaway button aimed at target carries value in value_1, so Press(gui,
			// "ShowWindowsBuyQuest", 7) leaves IconRes.spriteId at 7. The button stays in the
			// scene.
			var b = Make<tk2dButton>("Button");
			b.targetObject = target.gameObject; b.messageName = message; b.value_1 = value;
			Click(b);
		}

		/// <summary>
		/// Escape is held for one host frame and released in the next, so each call counts as
		/// exactly one press. The Escape test relies on two calls being two separate presses.
		/// </summary>
		static void Escape() { Input.Set(KeyCode.Escape, true); Host.Frame(); Input.Set(KeyCode.Escape, false); Host.Frame(); }

		/// <summary>The map as MainMap5 holds it: "GUIControlPanel" (GUIControl, GUIControlPanel), the tutorial, SelectMapPart on the
		/// main camera and the player's "Fraction_1".</summary>
		void Map(Action more = null, string level = "MainMap5") => Host.LoadScene(level, () =>
		{
			// All of this is built inside the LoadScene callback, with more invoked last so a
			// test's extra objects can use gui, panel, tutorial and player.
			var go = new GameObject("GUIControlPanel");
			// GUIControl and GUIControlPanel share one GameObject, and the filled children of both
			// hang under it.
			gui = go.AddComponent<GUIControl>(); Fill(gui, go.transform);
			panel = go.AddComponent<GUIControlPanel>(); Fill(panel, go.transform);
			tutorial = Make<TutorialManager>("Tutorial"); Fill(tutorial, tutorial.transform);
			tutorial.gameObject.AddComponent<AudioSource>();
			// The references the scene file would wire are set here by hand, in both directions
			// between panel and tutorial.
			tutorial.GUIC = gui; tutorial.GUIControlPanel = panel; panel.TU = tutorial;
			var cam = Make<Camera>("Main Camera"); cam.tag = "MainCamera";
			// An empty LandParts array gives the map no land parts to walk.
			var select = cam.gameObject.AddComponent<SelectMapPart>(); select.LandParts = new LandPartSettings[0];
			// ID 1 matches the "ST_ID1..." keys the tests preset; for example, ST_ID1money 300
			// becomes player.money 300 after the first frame.
			player = Make<FractionSettings>("Fraction_1"); player.ID = 1; player.PlayerControl = true; player.GlobalMapParts = select;
			Fill(player, player.transform); player.TU = tutorial;
			more?.Invoke();
		});

		static GameObject UnitPrefab(string name, int cost = 30, UnitSettings.TypeCosts type = UnitSettings.TypeCosts.Money, int level = 0) => Host.Prefab(name, g =>
		{
			var us = g.AddComponent<UnitSettings>();
			// These stats make the window numbers checkable: the windows show damage "30" (Damage
			// 10 with Cage 3) and hp "250". ID 3 is the same as the Study slot's ID.
			us.HP = 250; us.Armor = 0.5f; us.Cost = cost; us.TypeCost = type; us.BlockLevel = level; us.Name_Research = name; us.ID = 3;
			us.SIT = g.AddComponent<ShotingInTarget>(); us.SIT.Damage = 10; us.SIT.Cage = 3; us.SIT.DistanceToTarget = 40;
			us.AIF = g.AddComponent<AIFollow>(); us.AIF.moveSpeed = 4;
		});

		/// <summary>An army of twelve units (the count Armys reads in a battle), unit i named "U" + i, costing 100 money to research.</summary>
		static Armys Army(int fract, GameObject prefab = null)
		{
			// Made by name "Army_" + fract, so each faction's army is a separate object.
			var a = Make<Armys>("Army_" + fract);
			a.ID_Fract = fract;
			prefab = prefab ?? UnitPrefab("Unit");
			// Unit i has CountUnits i and upkeep 7 + i, so unit 4 shows gold "11". Every unit
			// shares the one prefab.
			a.Unit = Enumerable.Range(0, 12).Select(i => new Armys.Units
			{
				NameUnits = "U" + i, PrefabUnits = prefab, CountUnits = i,
				maintenances = new Armys.maintenance { Money = 7 + i }, Costs = new Armys.Cost { Money = 100 }, UnitsPict = Add<tk2dSprite>(a.transform, "Pict" + i),
			}).ToArray();
			// Each spawn field gets a one-element array holding a node at (x, 0, 10x); SpawnTank,
			// for example, sits at (3, 0, 30). The battle test expects units at the same x and z
			// with y -15.
			foreach (var (field, x) in new[] { ("SpawnSolder", 1f), ("SpawnCar", 2f), ("SpawnTank", 3f), ("SpawnRobot", 4f) })
			{
				var spawn = Node(a.transform, field); spawn.transform.position = new Vector3(x, 0, 10 * x);
				typeof(Armys).GetField(field).SetValue(a, new[] { spawn });
			}
			// Sprite ids 50 + i, so the unit 4 picture is 54.
			for (int i = 0; i < 12; i++) a.Unit[i].UnitsPict.spriteId = 50 + i;
			return a;
		}

		/// <summary>
		/// Opening one map window closes the previous one, the info panels open only when allowed,
		/// and the unit shop card is filled from the chosen army unit.
		/// </summary>
		[Fact]
		public void MapWindowsOpenOneAtATimeAndThePanelFillsRostersAndTheShop()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			Armys army = null;
			Map(() => army = Army(1));
			Host.Frame();
			Press(gui, "ShowWindowsHero");
			Host.Frame();
			Assert.True(gui.WindowHero.activeSelf && gui.WINShow);
			// Opening the buy-quest window hides the hero window; the pressed value becomes the
			// resource icon id.
			Press(gui, "ShowWindowsBuyQuest", 7);
			Assert.False(gui.WindowHero.activeSelf);
			Assert.True(gui.WindowsBuy.WindowBuyQuest.activeSelf);
			Assert.Equal(7, gui.WindowsBuy.IconRes.spriteId);
			Press(gui, "ShowWindowsStudy");
			// Voited logs an OpenURL line and closes the study window while also clearing WINShow.
			Press(gui, "Voited");
			Host.Frame();
			Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", Debug.lines);
			Assert.False(gui.WindowStudy.activeSelf || gui.WINShow);

			Press(panel, "ShowInfoArmy", 2);
			Assert.False(panel.Info_Army_2.activeSelf);
			// Army 2's info stays hidden until this key holds "true"; opening army 1 then hides
			// army 2.
			PlayerPrefs.SetString("vertmou_armys_my", "true");
			Press(panel, "ShowInfoArmy", 2);
			Assert.True(panel.Info_Army_2.activeSelf);
			Press(panel, "ShowInfoArmy", 1);
			Assert.True(panel.Info_Army_1.activeSelf);
			Assert.False(panel.Info_Army_2.activeSelf);

			// armInfo is set by hand so DWBuy_Set_Info reads this army's units.
			panel.armInfo = army;
			var pict = panel.DWBuy.PictUnit;
			Press(panel, "DWBuy_Set_Info_Armys", 1);
			// Unit 4 gives name U4, gold 11 (7 + 4), damage 30, hp 250 and sprite 54. BuyUnit
			// carries index 4 in value_1.
			Press(panel, "DWBuy_Set_Info", 4);
			Assert.Equal("U4", panel.DWBuy.Name_Text.displayedText);
			Assert.Equal("11", panel.DWBuy.Gold_Text.displayedText);
			Assert.Equal("30", panel.DWBuy.damage_text.displayedText);
			Assert.Equal("250", panel.DWBuy.hp_text.displayedText);
			Assert.Equal(54, pict.spriteId);
			Assert.Equal(4, panel.DWBuy.BuyUnit.value_1);
			Assert.True(panel.Units_Buy_Info.activeSelf);
			Assert.False(panel.Panel_Info.activeSelf);

			// DialogToBank is opened first to show that ShowBank closes it, while Bank and the
			// menu may be open together.
			panel.DialogToBank.SetActive(true);
			Press(panel, "ShowBank");
			Press(panel, "ShowMenu");
			Assert.True(panel.Bank.activeSelf && panel.DialogWindowsMenu.activeSelf);
			Assert.False(panel.DialogToBank.activeSelf);
			Press(panel, "CloseAllWindows");
			Assert.False(panel.Bank.activeSelf || panel.DialogWindowsMenu.activeSelf || panel.Units_Buy_Info.activeSelf || panel.Info_Army_1.activeSelf);
			panel.History_0.SetActive(true);
			// Value 1 leaves History_0 shown and value 0 hides it.
			Press(panel, "ShowHistory", 1);
			Assert.True(panel.History_0.activeSelf);
			Press(panel, "ShowHistory", 0);
			Assert.False(panel.History_0.activeSelf);

			// Food 12.1 is shown as "13", points 123.4 appear as "(123)" after 500, and 6 gets a
			// plus sign.
			panel.DWFinanceText_SetArmy_SetInfo("Info", 12.1f, 0, 0, 0, 5, 3, 4, 2, 1, 1, 2, 3, 4, 5, 123.4f, 500, 6);
			Assert.Equal("13", panel.DWFinanceText.FinanceText_food.displayedText);
			Assert.Equal("500 (123)", panel.DWFinanceText.FinanceText_points2.displayedText);
			Assert.Equal("+6", panel.DWFinanceText.FinanceText_army_plus.displayedText);
		}

		Scrutinizing Research(string name, int id, int level, Armys army, params Scrutinizing[] needs)
		{
			// A research node with ID id, level needed and the nodes in needs as prerequisites.
			// Its own button sends PayUpdate to itself, which opens the unit info window.
			var s = Make<Scrutinizing>(name);
			s.ID = id; s.LevelResearch = level; s.armInfo = army; s.MustOpen_Sctruct_ = needs;
			// Sprite 20 + id, with a Status text and two block icons under the names the node
			// looks up.
			Add<tk2dSprite>(s.transform, "Button_Struct_Unit").spriteId = 20 + id;
			Add<tk2dTextMesh>(s.transform, "Status");
			Node(s.transform, "Button_Struct_BlockLevel"); Node(s.transform, "Button_Struct_BlockMoney");
			var b = s.gameObject.AddComponent<tk2dButton>(); b.targetObject = s.gameObject; b.messageName = "PayUpdate";
			return s;
		}

		/// <summary>
		/// A bought node opens what it unlocks, and a reload brings the purchase back from
		/// PlayerPrefs.
		/// </summary>
		[Fact]
		public void ResearchTreeBuysANodeOpensWhatItUnlocksAndLoadsItBack()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			// Fraction level 2 with 300 money. Tank needs level 1, car needs level 2 and the tank,
			// and the tower needs the car.
			PlayerPrefs.SetInt("ST_ID1LevelFraction", 2);
			PlayerPrefs.SetFloat("ST_ID1money", 300);
			Armys army = null; Scrutinizing tank = null, car = null; ArmyUnit tower = null;
			// Build is a local function so the same setup can be reloaded three times, rebinding
			// army, tank, car and tower each time.
			void Build() => Map(() =>
			{
				army = Army(1);
				tank = Research("Struct_0", 0, 1, army);
				car = Research("Struct_1", 1, 2, army, tank);
				tower = Make<ArmyUnit>("Tower"); tower.MustOpen_Sctruct_ = new[] { car }; tower.MustOpen_ArmyUnit_ = new ArmyUnit[0];
				tower.Button_GUI = Node(tower.transform, "Button"); Add<tk2dSprite>(tower.transform, "Button"); Add<tk2dTextMesh>(tower.transform, "Button/Text");
				var all = Make<UpdateStructAll>("UpdateStructAll");
				all.MustOpen_Sctruct_s = new[] { tank, car }; all.MustOpen_ArmyUnit_s = new[] { tower }; tower.USPA = all;
				// Info_Struct is shown first so the test can check that the first frame hides it.
				panel.Info_Struct.SetActive(true);
				panel.DWIArmyGui = new[] { new GUIControlPanel.DialogWindowsInfoArmyUnitsGUI { UnitStruct = car, UnitCountText = Add<tk2dTextMesh>(panel.transform, "Count"),
					UnitNameText = Add<tk2dTextMesh>(panel.transform, "Name"), UnitsGUI = new[] { Node(panel.transform, "Icon") } } };
				panel.DWIArmyGui[0].UnitsGUI[0].AddComponent<tk2dSprite>(); panel.DWIArmyGui[0].UnitsGUI[0].AddComponent<tk2dButton>();
			});
			Build();
			Host.Frame();
			// Tank is open and shows its price of 100, while car is "close" with its button
			// disabled because the tank is not yet bought.
			Assert.Equal("100", tank.StructStatus.displayedText);
			Assert.Equal("close", car.StructStatus.displayedText);
			Assert.False(car.GetComponent<tk2dButton>().enabled);
			Assert.False(tower.Button_GUI.activeSelf);
			Assert.False(panel.Info_Struct.activeSelf);

			Click(tank.GetComponent<tk2dButton>());
			Assert.Equal("U0", panel.DWInfoUnitStruct.Name_Text.displayedText);
			Click(panel.DWInfoUnitStruct.BuyUnit);
			Assert.True(tank.ResearchStatus);
			// 300 - 100 = 200, and the status is saved under the key the next load reads.
			Assert.Equal(200f, player.money);
			Assert.False(panel.DWInfoUnitStruct.BuyUnit.gameObject.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("Structuring_0ARMY_ID1_ResearchStatus"));

			// With FirstStart "false" the reload reads the saved status instead of writing fresh
			// values.
			PlayerPrefs.SetString("FirstStart", "false");
			Build();
			Host.Frame();
			Assert.True(tank.ResearchStatus);
			// The bought tank now shows "OK", army unit 0 (the tank's ID) is researched, and the
			// car opens at 100.
			Assert.Equal("OK", tank.StructStatus.displayedText);
			Assert.True(army.Unit[0].ResearchStatus);
			Assert.Equal("100", car.StructStatus.displayedText);
			Press(panel, "ShowInfoArmy", 1);
			// The car is not researched yet, so its army icon takes HideColor while the name comes
			// from unit 1.
			Assert.Equal(panel.HideColor, panel.DWIArmyGui[0].UnitsGUI[0].GetComponent<tk2dSprite>().color);
			Assert.Equal("U1", panel.DWIArmyGui[0].UnitNameText.displayedText);

			Click(car.GetComponent<tk2dButton>());
			Click(panel.DWInfoUnitStruct.BuyUnit);
			// After the car is bought, the tower's check shows its button with "ok", and the army
			// icon becomes white and clickable.
			Press(tower, "PayUpdateNowUnit");
			Assert.True(tower.Button_GUI.activeSelf);
			Assert.Equal("ok", tower.Button_GUI.GetComponentInChildren<tk2dTextMesh>().displayedText);
			Assert.True(army.Unit[1].ResearchStatus);
			Press(panel, "ShowInfoArmy", 1);
			Assert.Equal(Color.white, panel.DWIArmyGui[0].UnitsGUI[0].GetComponent<tk2dSprite>().color);
			Assert.True(panel.DWIArmyGui[0].UnitsGUI[0].GetComponent<tk2dButton>().enabled);

			// The car purchase is cleared and the map reloaded. Money is set to 50 after the first
			// frame, below the 100 price, so buying opens DialogToBank.
			PlayerPrefs.SetInt("Structuring_1ARMY_ID1_ResearchStatus", 0);
			Build();
			Host.Frame();
			player.money = 50;
			Click(car.GetComponent<tk2dButton>());
			Click(panel.DWInfoUnitStruct.BuyUnit);
			Assert.False(car.ResearchStatus);
			Assert.True(panel.DialogToBank.activeSelf);
		}

		/// <summary>
		/// A node opens only at fraction level 3 with both prerequisites bought. A row that fails
		/// the level shows "3" and the level block icon; one that fails a prerequisite shows
		/// "close".
		/// </summary>
		[Fact]
		public void ResearchNodeOpensOnlyWithEveryPrerequisiteAndTheLevel()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			foreach (var (level, a, b, open) in new[] { (3, true, false, false), (3, false, true, false), (3, true, true, true), (2, true, true, false) })
			{
				Scrutinizing node = null;
				Map(() =>
				{
					// The level is saved inside the callback, before the objects that read it are
					// made.
					PlayerPrefs.SetInt("ST_ID1LevelFraction", level);
					var army = Army(1);
					var first = Research("Struct_0", 0, 1, army); first.ResearchStatus = a;
					var second = Research("Struct_1", 1, 1, army); second.ResearchStatus = b;
					node = Research("Struct_2", 2, 3, army, first, second);
				});
				Host.Frame();
				Assert.Equal(open, node.OpenStatus);
				Assert.Equal(open, node.GetComponent<tk2dButton>().enabled);
				Assert.Equal(open ? "100" : level < 3 ? "3" : "close", node.StructStatus.displayedText);
				Assert.Equal(level < 3, node.StructIconBlockLevel.activeSelf);
			}
		}

		/// <summary>
		/// Set by each Shop call.
		/// </summary>
		Study slot;
		WindowsInfo window;

		/// <summary>
		/// Builds a unit window with children at the paths behind window.Data's entries, plus a
		/// Study slot selling the prefab's unit.
		/// </summary>
		void Shop(GameObject unit, bool free = false) => Map(() =>
		{
			window = Make<WindowsInfo>("WindowUnit");
			var w = window.transform;
			Add<tk2dSprite>(w, "Button_Struct_Unit");
			foreach (var p in new[] { "Button_Buy_Update/Cost", "Button_Buy_Update/State", "Name", "skills_unit_point/AtackRange", "skills_unit_point/Damage",
				"skills_unit_point/HP", "skills_unit_point/Speed", "skills_unit_point/TimeArrival", "skills_unit_point/Count" }) Add<tk2dTextMesh>(w, p);
			foreach (var p in new[] { "BlockMineral", "BlockTech", "BlockMoney" }) Add<tk2dSprite>(w, "Button_Buy_Update/Button_Struct_" + p);
			// Three ability slots, each with a sprite, a PayAbility button, a cost text and a
			// money block icon.
			for (int i = 1; i <= 3; i++)
			{
				Add<tk2dSprite>(w, "Abilitys/Ability" + i); Add<tk2dButton>(w, "Abilitys/Ability" + i).messageName = "PayAbility";
				Add<tk2dTextMesh>(w, "Abilitys/Ability" + i + "/Cost"); Node(w, "Abilitys/Ability" + i + "/Button_Struct_BlockMoney");
			}
			window.Ability = new GameObject[0];
			window.ButtonBuy = Add<tk2dButton>(w, "Buy"); window.ButtonBuy.messageName = "PayUpdate";
			window.ButtonBuyFree = Add<tk2dButton>(w, "BuyFree"); window.ButtonBuyFree.messageName = "PayUpdateFree";

			// Slot ID 3 names the keys "Structuring_3_ResearchCount" and "Abylity_3_...".
			slot = Make<Study>("Study_Tank");
			slot.ID = 3; slot.BuyFree = free; slot.US = unit.GetComponent<UnitSettings>(); slot.WindowUnit = window;
			slot.WeakEffective = new GameObject("Weak"); slot.DeactivateObject = new GameObject[0];
			int id = 10;
			// Icon sprite ids run 10 to 14 in this order, so the mineral block icon is 12, the id
			// the buy-quest window shows when minerals run short.
			foreach (var p in new[] { "Unit", "BlockLevel", "BlockMineral", "BlockTech", "BlockMoney" }) Add<tk2dSprite>(slot.transform, "Button_Struct_" + p).spriteId = id++;
			foreach (var p in new[] { "Cost", "Name", "Count" }) Add<tk2dTextMesh>(slot.transform, p);
			var b = slot.gameObject.AddComponent<tk2dButton>(); b.targetObject = slot.gameObject; b.messageName = "GiveData";
		});

		GameObject Icon(string name) => slot.transform.Find("Button_Struct_" + name).gameObject;

		/// <summary>
		/// Money 100 minus cost 30 leaves 70, and the count and money are saved. Only the money
		/// block shows, and the level block stays hidden because the unit needs level 0 against
		/// fraction level 2.
		/// </summary>
		[Fact]
		public void StudyBuysAUnitInItsCurrencyAndFillsTheUnitWindow()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			PlayerPrefs.SetInt("ST_ID1LevelFraction", 2);
			PlayerPrefs.SetFloat("ST_ID1money", 100);
			Shop(UnitPrefab("Tank", 30));
			Host.Frame();
			Assert.Equal("30", GameObject.Find("Study_Tank/Cost").GetComponent<tk2dTextMesh>().displayedText);
			Assert.True(Icon("BlockMoney").activeSelf);
			Assert.False(Icon("BlockLevel").activeSelf);

			Click(slot.GetComponent<tk2dButton>());
			Assert.Equal("Tank", window.Data["IName"].GetComponent<tk2dTextMesh>().displayedText);
			Assert.Equal("buy", window.Data["IState"].GetComponent<tk2dTextMesh>().displayedText);
			Assert.Equal("30", window.Data["IDamage"].GetComponent<tk2dTextMesh>().displayedText);
			Assert.True(window.Data["IMoney"].activeSelf);
			Assert.False(window.Data["ITech"].activeSelf);
			Assert.False(window.ButtonBuyFree.gameObject.activeSelf);
			Click(window.ButtonBuy);
			Assert.Equal(70f, player.money);
			Assert.Equal("x1", GameObject.Find("Study_Tank/Count").GetComponent<tk2dTextMesh>().displayedText);
			Assert.Equal(1, PlayerPrefs.GetInt("Structuring_3_ResearchCount"));
			Assert.Equal(70f, PlayerPrefs.GetFloat("ST_ID1money"));
		}

		/// <summary>
		/// Tech 60 - 50 leaves 10 with money unchanged.
		/// </summary>
		[Fact]
		public void StudyChargesTheRightStockLocksByLevelAndSellsAbilitiesForActionPoints()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			PlayerPrefs.SetInt("ST_ID1LevelFraction", 2);
			PlayerPrefs.SetFloat("ST_ID1money", 100);
			PlayerPrefs.SetFloat("ST_ID1technology", 60);
			Shop(UnitPrefab("Tank", 50, UnitSettings.TypeCosts.Tech));
			Host.Frame();
			Click(slot.GetComponent<tk2dButton>());
			Click(window.ButtonBuy);
			Assert.Equal((10f, 100f, 1), (player.technology, player.money, slot.Count));

			// 500 minerals are not available, so the count stays at the 1 loaded from PlayerPrefs
			// and the buy-quest window shows icon 12.
			Shop(UnitPrefab("Tank", 500, UnitSettings.TypeCosts.Minerals));
			Host.Frame();
			Click(slot.GetComponent<tk2dButton>());
			Click(window.ButtonBuy);
			Assert.Equal(1, slot.Count);
			Assert.True(gui.WindowsBuy.WindowBuyQuest.activeSelf);
			Assert.Equal(12, gui.WindowsBuy.IconRes.spriteId);

			// Level 5 is above the fraction's 2, so the cost text shows "5", the state is
			// "unavailable" and both buy buttons are off.
			Shop(UnitPrefab("Tank", 30, level: 5), free: true);
			Host.Frame();
			Assert.True(Icon("BlockLevel").activeSelf);
			Assert.Equal("5", GameObject.Find("Study_Tank/Cost").GetComponent<tk2dTextMesh>().displayedText);
			Click(slot.GetComponent<tk2dButton>());
			Assert.Equal("unavailable", window.Data["IState"].GetComponent<tk2dTextMesh>().displayedText);
			Assert.False(window.ButtonBuy.enabled);
			Assert.False(window.ButtonBuyFree.gameObject.activeSelf);

			// The free unit: ShowAds adds it at once; no advertisement is asked for or watched.
			var unit = UnitPrefab("Tank", 30);
			var ability = UnitPrefab("Call", 40);
			unit.GetComponent<UnitSettings>().abilitySprite = Host.Prefab("Icon").AddComponent<tk2dSprite>();
			unit.GetComponent<UnitSettings>().abilitySet = ability;
			Shop(unit, free: true);
			Host.Frame();
			Click(slot.GetComponent<tk2dButton>());
			Assert.True(window.ButtonBuyFree.gameObject.activeSelf);
			Click(window.ButtonBuyFree);
			// The free buy adds one to the count, 1 + 1 = 2, and takes no money.
			Assert.Equal((2, 100f), (slot.Count, player.money));
			Assert.Equal(2, PlayerPrefs.GetInt("Structuring_3_ResearchCount"));

			var buyAbility = window.Data["IAbility1"].GetComponent<tk2dButton>();
			// With no remaining attacks the ability only opens the action-point window. With one
			// attack it costs the ability prefab's 40 (100 - 40 = 60), is saved, and its button
			// and cost are turned off.
			Click(buyAbility);
			Assert.True(gui.WindowActionPoint.activeSelf);
			Assert.Equal(100f, player.money);
			player.remaining_attacks = 1;
			Click(buyAbility);
			Assert.Equal(60f, player.money);
			Assert.Equal(1, PlayerPrefs.GetInt("Abylity_3_Ability1"));
			Assert.False(buyAbility.enabled);
			Assert.False(window.Data["IAbility1Cost"].activeSelf);
		}

		HeroSettings hero;
		ShipSettings ship;

		/// <summary>
		/// The battle flavour loads SCN_Level_1 and gives hero and ship the unit components the
		/// stats are copied into; the map flavour leaves them unset.
		/// </summary>
		void Upgrades(bool battle = false) => Map(() =>
		{
			hero = Make<HeroSettings>("Hero"); ship = Make<ShipSettings>("Ship");
			hero.Game = ship.Game = battle;
			Fill(hero, hero.transform); Fill(ship, ship.transform);
			if (!battle) return;
			var a = UnitPrefab("Hero"); var b = UnitPrefab("Ship");
			(hero.US, hero.SIT, hero.AI) = (a.GetComponent<UnitSettings>(), a.GetComponent<ShotingInTarget>(), a.GetComponent<AIFollow>());
			(ship.US, ship.SIT, ship.AI) = (b.GetComponent<UnitSettings>(), b.GetComponent<ShotingInTarget>(), b.GetComponent<AIFollow>());
		}, battle ? "SCN_Level_1" : "MainMap5");

		/// <summary>
		/// Upgrade steps cost money, free steps are granted at once, and a later battle scene takes
		/// over the upgraded stats.
		/// </summary>
		[Fact]
		public void HeroUpgradesChargeMoneyFreeStepsGoThroughShowAdsAndTheBattleCopyTakesTheStats()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			PlayerPrefs.SetFloat("ST_ID1money", 200);
			Upgrades();
			Host.Frame();
			Assert.Equal(("1500", "+15", "180", "490"), (hero.THP.displayedText, hero.TPHP.displayedText, hero.TCHP.displayedText, hero.TCTimeRech.displayedText));
			Assert.False(hero.BHP_FREE.activeSelf);
			Press(hero, "BuyHP");
			// 200 - 180 = 20 money, HP 1500 + 15 = 1515, level 2. The free button appears at the
			// even level.
			Assert.Equal((20f, 1515f, 2), (player.money, hero.HP, hero.LHP));
			Assert.True(hero.BHP_FREE.activeSelf);
			Assert.Equal("1515", hero.THP.displayedText);
			Assert.Equal(1515f, PlayerPrefs.GetFloat("HP_Hero"));
			Assert.Equal(20f, PlayerPrefs.GetFloat("ST_ID1money"));

			// The free step: ShowAds grants the award at once; no advertisement is asked for or watched.
			Press(hero, "BuyHPFree");
			// The free step adds 1% of the current HP, 1515 + 15.15 = 1530.15, and raises the
			// level to 3, which hides the free button again.
			Assert.Equal((20f, 1530.15f, 3), (player.money, hero.HP, hero.LHP));
			Assert.False(hero.BHP_FREE.activeSelf);
			Assert.Equal("null", hero.Award);
			// 20 money is below the next price, so nothing changes and the buy-quest window opens
			// with icon 95.
			Press(hero, "BuyHP");
			Assert.Equal((20f, 3), (player.money, hero.LHP));
			Assert.True(gui.WindowsBuy.WindowBuyQuest.activeSelf);
			Assert.Equal(95, gui.WindowsBuy.IconRes.spriteId);
			Press(hero, "BuyTimeFree");
			float time = hero.TimeRech;

			// The battle load takes the HP and recharge time saved above; range 30 and ship speed
			// 3 are the values the test expects there.
			Upgrades(battle: true);
			Host.Frame();
			Assert.Equal(1530.15f, hero.US.HP);
			Assert.Equal(time, hero.SIT.RechargeTime);
			Assert.Equal(30f, hero.SIT.DistanceToTarget);
			Assert.Equal(3f, ship.AI.moveSpeed);
		}

		/// <summary>
		/// Prices follow the saved levels, and free buttons show only on even levels no higher than
		/// 10.
		/// </summary>
		[Fact]
		public void UpgradePricesFollowTheStatsAndFreeButtonsShowOnlyOnEvenLevelsUpToTen()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			Upgrades();
			Host.Frame();
			Assert.Equal(("456", "+38", "639"), (ship.TCHP.displayedText, ship.TPHP.displayedText, ship.TCTimeRech.displayedText));
			// One saved key, TimeRech_Hero_level, changes both the hero's and the ship's recharge
			// price.
			PlayerPrefs.SetInt("TimeRech_Hero_level", 3);
			Upgrades();
			Host.Frame();
			Assert.Equal(("1469", "1916"), (hero.TCTimeRech.displayedText, ship.TCTimeRech.displayedText));
			for (int level = 1; level <= 12; level++)
			{
				PlayerPrefs.SetInt("HP_Hero_level", level);
				// HP and speed levels run in opposite directions, so one pass checks both rules;
				// at level 4, for example, HP is free and speed level 9 is not.
				PlayerPrefs.SetInt("Speed_Hero_level", 13 - level);
				Upgrades();
				Host.Frame();
				bool free = level % 2 == 0 && level <= 10, speedFree = (13 - level) % 2 == 0 && 13 - level <= 10;
				Assert.Equal((free, speedFree), (hero.BHP_FREE.activeSelf, hero.BSpeed_FREE.activeSelf));
				Assert.Equal((free, speedFree), (ship.BHP_FREE.activeSelf, ship.BSpeed_FREE.activeSelf));
			}
		}

		/// <summary>
		/// With SkipTutorial unset, the tutorial starts at T1_1 and saves that step. The timed step
		/// still shows T1_1 after 40 frames and has moved to T1_2 by 60, turning itself off.
		/// </summary>
		[Fact]
		public void MapTutorialStartsAtItsFirstStepAndTheTimedStepMovesItOn()
		{
			TutorialNextStep next = null;
			Map(() =>
			{
				next = Make<TutorialNextStep>("Next"); next.TU = tutorial; next.TimeDeactive = 1f;
				next.gameObject.SetActive(false);
			});
			Host.Frame();
			Assert.True(tutorial.T1_1.activeSelf && tutorial.T1_1_a.activeSelf);
			Assert.Equal(("T1_1", "false"), (PlayerPrefs.GetString("TutorialStep"), PlayerPrefs.GetString("FirstStartTutorial")));
			next.gameObject.SetActive(true);
			Host.Frames(40);
			Assert.True(tutorial.T1_1.activeSelf);
			Host.Frames(20);
			Assert.False(tutorial.T1_1.activeSelf);
			Assert.True(tutorial.T1_2.activeSelf);
			Assert.False(next.gameObject.activeSelf);

			// With OnlyDeactivate false the step object is destroyed instead of hidden, and T1_2
			// stays shown.
			next.OnlyDeactivate = false;
			next.gameObject.SetActive(true);
			Host.Frames(60);
			Assert.True(next == null);
			Assert.True(tutorial.T1_2.activeSelf);
		}

		/// <summary>
		/// The saved step survives a reload (T1_4). With the hero window open, the next press jumps
		/// from T1_5 to T1_10 and closes that window, and the press after that sets SkipTutorial to
		/// "Skip" for good.
		/// </summary>
		[Fact]
		public void MapTutorialGoesFromT1_5ToT1_10ThenEndsForGoodAndResumesAfterARestart()
		{
			Map();
			Host.Frame();
			for (int i = 0; i < 3; i++) Press(panel, "DWBuy_Set_Info_Armys", 1);
			Assert.True(tutorial.T1_4.activeSelf);
			Map();
			Host.Frame();
			Assert.True(tutorial.T1_4.activeSelf);
			Press(panel, "DWBuy_Set_Info_Armys", 1);
			Assert.True(tutorial.T1_5.activeSelf);
			gui.WindowHero.SetActive(true);
			Press(panel, "DWBuy_Set_Info_Armys", 1);
			Assert.True(tutorial.T1_10.activeSelf && tutorial.T1_10_a.activeSelf);
			Assert.False(tutorial.T1_5.activeSelf || tutorial.T1_6.activeSelf || gui.WindowHero.activeSelf);
			Press(panel, "DWBuy_Set_Info_Armys", 1);
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorial"));
			Assert.False(tutorial.T1_10.activeSelf || tutorial.T1_11.activeSelf);
			// Even with a saved step of T1_3, a reload after the skip shows no step.
			PlayerPrefs.SetString("TutorialStep", "T1_3");
			Map();
			Host.Frame();
			Press(panel, "DWBuy_Set_Info_Armys", 1);
			var steps = typeof(TutorialManager).GetFields().Where(f => f.Name.StartsWith("T1_")).Select(f => (GameObject)f.GetValue(tutorial));
			Assert.DoesNotContain(steps, s => s.activeSelf);
		}

		/// <summary>
		/// The first Escape only closes the open window, and the second saves money and loads
		/// "Main". Without SkipTutorial, leaving sets it to "Skip".
		/// </summary>
		[Fact]
		public void EscapeOnTheMapClosesTheOpenWindowsFirstThenSavesAndLeavesForTheMenu()
		{
			PlayerPrefs.SetString("SkipTutorial", "Skip");
			Map(() => Make<GlobalMapControl>("GlobalMapControl"));
			Host.Frame();
			gui.WindowActionPoint.SetActive(true);
			Escape();
			Assert.False(gui.WindowActionPoint.activeSelf);
			Assert.Equal("MainMap5", Application.loadedLevelName);
			player.money = 777;
			Escape();
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Equal(777f, PlayerPrefs.GetFloat("ST_ID1money"));

			PlayerPrefs.DeleteKey("SkipTutorial");
			Map(() => Make<GlobalMapControl>("GlobalMapControl"));
			Host.Frame();
			Escape();
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorial"));
		}

		/// <summary>
		/// The first start saves each unit's research status and count (unit 4 saves 4) and spawns
		/// nothing on the map.
		/// </summary>
		[Fact]
		public void ArmiesSaveOnTheFirstStartLoadLaterAndPlaceTheirUnitsInABattle()
		{
			Armys mine = null, enemy = null, other = null;
			var prefab = Host.Prefab("Soldier", g => { g.tag = "Unit"; g.AddComponent<UnitSettings>(); });
			Host.LoadScene("MainMap5", () => { mine = Army(1, prefab); mine.Unit[2].ResearchStatus = true; });
			Assert.Equal(1, PlayerPrefs.GetInt("Army_ID1_U_ID2ResearchStatus"));
			Assert.Equal(4, PlayerPrefs.GetInt("Army_ID1_U_ID4CountUnits"));
			Assert.Empty(GameObject.FindGameObjectsWithTag("Unit"));
			Assert.Equal(0, Screen.sleepTimeout);

			// Later loads read the saved values, so unit 2's count of 9 set in the callback
			// becomes 2 again.
			PlayerPrefs.SetString("FirstStart", "false");
			PlayerPrefs.SetInt("PlayerAtackFaction", 4);
			PlayerPrefs.SetInt("Army_ID4_U_ID7CountUnits", 2);
			Host.LoadScene("SCN_Level_1", () =>
			{
				mine = Army(1, prefab); other = Army(5, prefab); enemy = Army(4, prefab);
				foreach (var a in new[] { mine, other, enemy }) foreach (var u in a.Unit) u.CountUnits = 0;
				mine.Unit[2].CountUnits = 9;
			});
			Assert.True(mine.Unit[2].ResearchStatus);
			Assert.Equal(2, mine.Unit[2].CountUnits);
			var units = GameObject.FindGameObjectsWithTag("Unit").Select(g => g.GetComponent<UnitSettings>()).ToArray();
			// The player's saved counts 0 to 11 give 66 units, plus the 2 from the attacking
			// faction 4's unit 7. Army 5, the faction that is neither the player's nor the
			// attacker's, spawns none.
			Assert.Equal(Enumerable.Range(0, 12).Sum() + 2, units.Length);
			Assert.Equal(2, units.Count(u => !u.FriendlyUnit));
			Assert.All(units.Where(u => !u.FriendlyUnit), u => Assert.Equal((7, enemy), (u.ID, u.ArmyToUnit)));
			var soldier = units.First(u => u.ID == 1);
			Assert.Equal((mine, true), (soldier.ArmyToUnit, soldier.FriendlyUnit));
			// The soldier's spawn is at (1, 0, 10) and unit 7's at (3, 0, 30); spawned units end
			// at y -15.
			Assert.Equal(new Vector3(1, -15, 10), soldier.transform.position);
			Assert.Equal(new Vector3(3, -15, 30), units.First(u => u.ID == 7).transform.position);
		}
	}
}
