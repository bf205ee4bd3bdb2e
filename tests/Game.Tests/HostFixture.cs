using UnityEngine;
using Xunit;

// The stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts the player afresh: an empty scene, clocks at zero, no saved values.</summary>
	public abstract class HostTest
	{
		protected HostTest()
		{
			Host.Reset();
			PlayerPrefs.file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-playerprefs.txt");
			PlayerPrefs.DeleteAll();
			Debug.lines.Clear();
			Screen.width = 1280; Screen.height = 720; Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		protected static T Make<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			return go.AddComponent<T>();
		}

		/// <summary>Gives every public tk2dTextMesh field of the component a text mesh of its own, as the scene does.</summary>
		protected static void FillTexts(Component owner)
		{
			foreach (var field in owner.GetType().GetFields())
				if (field.FieldType == typeof(tk2dTextMesh))
					field.SetValue(owner, Make<tk2dTextMesh>(field.Name, owner.transform));
		}

		/// <summary>Sets the system language that Application.systemLanguage reads.</summary>
		protected static void Language(string code) { System.Environment.SetEnvironmentVariable("LANGUAGE", code); }
	}
}
