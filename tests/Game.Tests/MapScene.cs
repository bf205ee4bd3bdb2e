using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The campaign map ("MainMap5") built as its scene holds it, for any map test:
	/// - "Main Camera" (tag MainCamera, orthographic Camera) with SelectMapPart, whose LandParts lists every land;
	/// - "GUIControlPanel" with GUIControlPanel and GUIControl: every GameObject field is a window (a child,
	///   inactive), every tk2dTextMesh/tk2dSprite/tk2dButton field (also inside DWLandInfo, DWLandAtack, DWTalkFractions...)
	///   a child with that component, arrays of roster rows empty;
	/// - "Land_N" (root objects) with tk2dSprite, BoxCollider and LandPartSettings (ID_Land N, owner, borders, icon
	///   prefabs with "rang_1".."rang_4" children, SceneName "Battle_N") and the children "ArmyLandAttack/TextMesh";
	/// - "Fraction_N" with FractionSettings (ID N, Fraction_1 is the player's, StatusFractions for every other faction,
	///   the top bar texts, the portrait FractPictures with tk2dSprite, tk2dButton sending SetFractDialog and a text,
	///   and an Armys child "Army_N" of 12 units as ArmyFraction and ArmyFraction_temp).
	/// The lands are made before the factions, so each land's Start (which loads its owner) runs before the factions'
	/// Start scans the lands. Describe the map with Faction and Land, then Load(); Application.LoadLevel("MainMap5")
	/// builds it again from the same description (Host.SceneBuilder), and other levels from Scenes.
	/// </summary>
	public class MapScene
	{
		public const string Level = "MainMap5";
		public static readonly Color[] Colours = { Color.white, Color.blue, Color.green, Color.yellow, Color.cyan, new Color(1f, 0f, 1f), Color.gray };

		readonly List<(int id, Action<FractionSettings> set)> factions = new List<(int, Action<FractionSettings>)>();
		readonly List<(int id, int owner, int[] borders, Action<LandPartSettings> set)> lands = new List<(int, int, int[], Action<LandPartSettings>)>();
		/// <summary>Builders of the other levels that Application.LoadLevel may load (a battle, "Main").</summary>
		public readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Runs at the end of every build, to add or set more of the scene.</summary>
		public Action<MapScene> Extra;

		// The objects of the last build.
		public Camera Camera;
		public SelectMapPart Select;
		public GUIControlPanel Panel;
		public GUIControl Control;
		public readonly Dictionary<int, FractionSettings> Fractions = new Dictionary<int, FractionSettings>();
		public readonly Dictionary<int, LandPartSettings> Lands = new Dictionary<int, LandPartSettings>();
		public FractionSettings Player { get { return Fractions[1]; } }

		GameObject[] icons;

		/// <summary>A faction "Fraction_id"; set gives the scene's field values (level, Strong...).</summary>
		public MapScene Faction(int id, Action<FractionSettings> set = null) { factions.Add((id, set)); return this; }

		/// <summary>A land "Land_id" of the faction owner, bordering the lands listed.</summary>
		public MapScene Land(int id, int owner, int[] borders = null, Action<LandPartSettings> set = null)
		{
			lands.Add((id, owner, borders ?? new int[0], set));
			return this;
		}

		/// <summary>Loads the map and runs its first frame (Start).</summary>
		public MapScene Load()
		{
			Host.SceneBuilder = name => { if (name == Level) Build(); else if (Scenes.TryGetValue(name, out var b)) b(); };
			Host.LoadScene(Level, Build);
			Host.Frame();
			return this;
		}

		public void Build()
		{
			Fractions.Clear(); Lands.Clear();
			if (icons == null)
				icons = new[] { "money", "capital", "food", "energy", "mineral", "technology", "rich" }.Select(n => Host.Prefab("Icon_" + n, g =>
				{
					for (int r = 1; r <= 4; r++) Child("rang_" + r, g.transform).SetActive(false);
				})).ToArray();

			Camera = Make<Camera>("Main Camera", null);
			Camera.tag = "MainCamera";
			Camera.orthographic = true;
			Camera.orthographicSize = 100f;
			Camera.transform.position = new Vector3(0f, 0f, -10f);
			Select = Camera.gameObject.AddComponent<SelectMapPart>();

			Panel = Make<GUIControlPanel>("GUIControlPanel", null);
			Control = Panel.gameObject.AddComponent<GUIControl>();
			Fill(Panel, Panel.transform);
			Fill(Control, Panel.transform);

			foreach (var spec in lands)
			{
				var land = Make<LandPartSettings>("Land_" + spec.id, null);
				land.transform.position = new Vector3(-160f + 25f * spec.id, 0f, 0f);
				land.gameObject.AddComponent<tk2dSprite>().spriteId = spec.id;
				land.gameObject.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 1f);
				Make<tk2dTextMesh>("TextMesh", Child("ArmyLandAttack", land.transform).transform);
				land.ID_Land = spec.id;
				land.Name_Land = "Land " + spec.id;
				land.SceneName = "Battle_" + spec.id;
				land.money_em = icons[0]; land.capital_em = icons[1]; land.food_em = icons[2]; land.energy_em = icons[3];
				land.mineral_em = icons[4]; land.technology_em = icons[5]; land.rich_territory_em = icons[6];
				Lands[spec.id] = land;
			}
			Select.LandParts = Lands.Values.ToArray();

			foreach (var spec in factions)
			{
				var f = Make<FractionSettings>("Fraction_" + spec.id, null);
				f.ID = spec.id;
				f.Fraction_Name = "Faction " + spec.id;
				f.PlayerControl = spec.id == 1;
				f.fraction_color = Colours[spec.id % Colours.Length];
				f.GlobalMapParts = Select;
				foreach (var field in typeof(FractionSettings).GetFields().Where(x => x.FieldType == typeof(tk2dTextMesh)))
					field.SetValue(f, Make<tk2dTextMesh>(field.Name, f.transform));
				var picture = Make<tk2dSprite>("Picture_" + spec.id, f.transform);
				var portrait = picture.gameObject.AddComponent<tk2dButton>();
				portrait.targetObject = f.gameObject;
				portrait.messageName = "SetFractDialog";
				Make<tk2dTextMesh>("Name", picture.transform);
				f.FractPictures = picture.gameObject;
				var army = Make<Armys>("Army_" + spec.id, f.transform);
				army.ID_Fract = spec.id;
				army.Unit = Enumerable.Range(0, 12).Select(i => new Armys.Units
				{
					NameUnits = "Unit " + i,
					maintenances = new Armys.maintenance { Money = 10, Army = 1 },
					Costs = new Armys.Cost(),
				}).ToArray();
				f.ArmyFraction = f.ArmyFraction_temp = army;
				Fractions[spec.id] = f;
			}
			foreach (var f in Fractions.Values)
				f.StatusFractions = Fractions.Values.Where(o => o != f).Select(o => new FractionSettings.StatusFraction { fract = o }).ToArray();

			foreach (var spec in lands)
			{
				var land = Lands[spec.id];
				land.Fract = Fractions[spec.owner];
				land.border_area = spec.borders.Select(b => Lands[b].gameObject).ToArray();
				spec.set?.Invoke(land);
			}
			foreach (var spec in factions) spec.set?.Invoke(Fractions[spec.id]);
			Extra?.Invoke(this);
		}

		/// <summary>A click (button released) on the land, as the player makes it on the screen.</summary>
		public void Click(LandPartSettings land)
		{
			Input.mousePosition = Camera.WorldToScreenPoint(land.transform.position);
			Input.Set(KeyCode.Mouse0, true); Host.Frame();
			Input.Set(KeyCode.Mouse0, false); Host.Frame();
		}

		/// <summary>A tk2dButton of the scene sending message (with value) to target, pressed.</summary>
		public static void Press(Component target, string message, int value = 0)
		{
			var button = Make<tk2dButton>("Button_" + message, null);
			button.targetObject = target.gameObject;
			button.messageName = message;
			button.value_1 = value;
			button.SendMessage("OnMouseUp");
		}

		static GameObject Child(string name, Transform parent)
		{
			var g = new GameObject(name);
			g.transform.parent = parent;
			return g;
		}

		static T Make<T>(string name, Transform parent) where T : Component { return Child(name, parent).AddComponent<T>(); }

		// Windows (GameObject fields) become inactive children; text meshes, sprites and buttons get their object;
		// the panel's nested groups (DWLandInfo, DWLandAtack...) are filled the same way; arrays of rows stay empty.
		static void Fill(object owner, Transform parent)
		{
			foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				var type = field.FieldType;
				if (type == typeof(GameObject)) { var g = Child(field.Name, parent); g.SetActive(false); field.SetValue(owner, g); }
				else if (type == typeof(tk2dTextMesh) || type == typeof(tk2dSprite) || type == typeof(tk2dButton))
					field.SetValue(owner, Child(field.Name, parent).AddComponent(type));
				else if (type.IsArray && type.GetElementType().IsNested) field.SetValue(owner, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsNested && type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type))
				{
					var group = Activator.CreateInstance(type);
					Fill(group, Child(field.Name, parent).transform);
					field.SetValue(owner, group);
				}
			}
		}
	}
}
