// The start: does the host's part for the main menu. It builds the menu scene as the scene file
// holds it, runs its frames, presses the one button named on the command line (NewGame,
// LoadGlobalMap, SpaceBattle, LoadClearBattle, ClearGame) or Escape, and prints the log and the
// texts that the screen shows.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// These are the commands the menu's buttons send, in the order the buttons are made; together
	/// with Escape they are the only arguments accepted.
	/// </summary>
	static readonly string[] Buttons = { "NewGame", "LoadGlobalMap", "SpaceBattle", "LoadClearBattle", "ClearGame" };

	static int Main(string[] args)
	{
		string press = args.Length > 0 ? args[0] : "";
		// Any other argument prints the usage and exits with 2; with no argument the program only
		// prints the menu's texts.
		if (press != "" && press != "Escape" && !Buttons.Contains(press))
		{
			Console.WriteLine("usage: Example [" + string.Join("|", Buttons) + "|Escape]");
			return 2;
		}
		// LoadScene wakes the objects only after BuildMainMenu returns, so each Awake sees every
		// field set there.
		Host.LoadScene("Main", BuildMainMenu);
		// The first of these frames runs each Start, and the texts are read after the third.
		Host.Frames(3);
		ShowScreen("main menu");
		if (press == "Escape")
		{
			// Escape is down for one frame and up for the next.
			UnityEngine.Input.Set(KeyCode.Escape, true); Host.Frame();
			UnityEngine.Input.Set(KeyCode.Escape, false); Host.Frame();
		}
		else if (press != "")
		{
			// The button object gets OnMouseUp, the message Unity sends when a mouse press on a
			// collider ends; one more frame follows before the results are read.
			GameObject.Find("Button" + press).SendMessage("OnMouseUp");
			Host.Frame();
			Console.WriteLine("resources: mineral " + PlayerPrefs.GetFloat("ST_ID1mineral") + ", technology " +
				PlayerPrefs.GetFloat("ST_ID1technology") + ", money " + PlayerPrefs.GetFloat("ST_ID1money"));
			// LoadLevel sets this name when it builds the next scene, so it stays "Main" unless a
			// button loaded a level.
			Console.WriteLine("loaded level: " + Application.loadedLevelName);
		}
		return 0;
	}

	static void ShowScreen(string title)
	{
		Console.WriteLine("--- " + title + " shows:");
		// Texts that were destroyed, and texts in inactive objects, are skipped.
		foreach (var text in Texts)
			if (text && text.gameObject.activeInHierarchy) Console.WriteLine(text.name + ": " + text.displayedText);
	}

	/// <summary>
	/// This holds every tk2dTextMesh made by Make, in the order it was made.
	/// </summary>
	static readonly System.Collections.Generic.List<tk2dTextMesh> Texts = new System.Collections.Generic.List<tk2dTextMesh>();

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		var component = go.AddComponent<T>();
		// Each text is collected when it is made, so ShowScreen can later print it by name.
		if (component is tk2dTextMesh text) Texts.Add(text);
		return component;
	}

	// The main menu scene: the objects and the field values that the scene file sets.
	static void BuildMainMenu()
	{
		var camera = Make<Camera>("Main Camera");
		// Camera.main finds only cameras on objects tagged MainCamera.
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<AudioSource>();
		var music = camera.gameObject.AddComponent<SetMusic>();
		music.music = new[] { new AudioClip { name = "Theme1" }, new AudioClip { name = "Theme2" } };
		camera.gameObject.AddComponent<GarbageManager>();

		var menu = Make<MainMenuControl>("MainMenuControl");
		menu.ID_Device = Make<tk2dTextMesh>("ID_Device", menu.transform);
		menu.Block = new GameObject("Block");
		menu.Block.SetActive(false);
		foreach (var command in Buttons)
		{
			var button = Make<tk2dButton>("Button" + command, menu.transform);
			button.targetObject = menu.gameObject;
			button.messageName = command;
		}

		var labels = Make<LocalizationMainMenu>("Localization");
		labels.LCompany = Make<tk2dTextMesh>("LCompany", labels.transform);
		labels.LClear = Make<tk2dTextMesh>("LClear", labels.transform);
		labels.LRandomBattle = Make<tk2dTextMesh>("LRandomBattle", labels.transform);
		labels.LOnlaneGame = Make<tk2dTextMesh>("LOnlaneGame", labels.transform);
		labels.LNewGame = Make<tk2dTextMesh>("LNewGame", labels.transform);

		Make<GooglePlay>("GooglePlay");
		Make<Ads>("Ads");
		var support = Make<SupportProject>("SupportProject");
		support.WindowSupport = new GameObject("WindowSupport");
		support.WindowSupport.transform.parent = support.transform;
		support.THead = Make<tk2dTextMesh>("THead", support.WindowSupport.transform);
		support.TDescript = Make<tk2dTextMesh>("TDescript", support.WindowSupport.transform);
		var memory = Make<GetMemoryInfo>("MemoryInfo");
		memory.TextMesh = Make<tk2dTextMesh>("MemoryText", memory.transform);
	}
}
