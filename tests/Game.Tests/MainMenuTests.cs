/*
 * Drives the main menu scene's components through the Host player. Each test loads "Main" with a
 * builder callback that creates the components under test, then advances frames or presses
 * tk2dButtons. It then checks PlayerPrefs, Application.loadedLevelName, Debug.lines or component
 * fields. The HostTest constructor empties the scene, the prefs file and the log first, so every
 * test begins with no save. Fields such as menu are set inside the builder, so they hold a value
 * only after LoadScene has run it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	public class MainMenuTests : HostTest
	{
		/// <summary>
		/// Set by BuildMenu's builder. Each BuildMenu replaces it with the new scene's component,
		/// so a reference taken earlier still points at the older objects.
		/// </summary>
		MainMenuControl menu;

		/// <summary>
		/// Creates only what MainMenuControl reads. Block starts inactive so a test can see whether
		/// an action switches it on.
		/// </summary>
		void BuildMenu()
		{
			Host.LoadScene("Main", () =>
			{
				menu = Make<MainMenuControl>("Menu");
				menu.ID_Device = Make<tk2dTextMesh>("ID", menu.transform);
				menu.Block = new GameObject("Block");
				menu.Block.SetActive(false);
			});
		}

		/// <summary>
		/// A new button targets the menu object with the given message name. Sending it OnMouseUp
		/// makes it deliver that message, as a click in the scene would.
		/// </summary>
		void Press(string message)
		{
			var button = Make<tk2dButton>("Button");
			button.targetObject = menu.gameObject;
			button.messageName = message;
			button.SendMessage("OnMouseUp");
		}

		[Fact]
		public void NewGameKeepsBoughtBonusesSeedsResourcesAndLoadsTheMap()
		{
			BuildMenu();
			// The AddPlayer* keys hold bought resources. NewGame should carry them into the new
			// save and drop WinnerCount.
			PlayerPrefs.SetInt("AddPlayerGold", 5);
			PlayerPrefs.SetInt("AddPlayerMineral", 7);
			PlayerPrefs.SetInt("AddPlayerTechnology", 9);
			PlayerPrefs.SetInt("WinnerCount", 3);
			// Kept in a local so the assertion reads this scene's Block after NewGame has loaded
			// the map.
			var block = menu.Block;
			Press("NewGame");
			Assert.True(block.activeSelf);
			// Each expected sum includes the bought amount set above (7 mineral, 9 technology, 5
			// gold), stored under faction 1's ST_ID1 keys.
			Assert.Equal(1007f, PlayerPrefs.GetFloat("ST_ID1mineral"));
			Assert.Equal(3009f, PlayerPrefs.GetFloat("ST_ID1technology"));
			Assert.Equal(105f, PlayerPrefs.GetFloat("ST_ID1money"));
			Assert.False(PlayerPrefs.HasKey("WinnerCount"));
			Assert.Equal("MainMap5", Application.loadedLevelName);
		}

		[Fact]
		public void MenuActionsLoadTheirLevelsClearTheSaveAndQuit()
		{
			BuildMenu();
			// Building the menu alone writes BonusDate as "NO" and shows the device identifier.
			Assert.Equal("NO", PlayerPrefs.GetString("BonusDate"));
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, menu.ID_Device.displayedText);
			Press("SpaceBattle");
			Assert.Equal("SCN_LevelSpace_M1", Application.loadedLevelName);

			// LoadClearBattle picks one of three levels at random. Sixty presses, each in a fresh
			// menu, should reach every one of them and no other.
			var seen = new System.Collections.Generic.HashSet<string>();
			for (int i = 0; i < 60; i++) { BuildMenu(); Press("LoadClearBattle"); seen.Add(Application.loadedLevelName); }
			Assert.Equal(new[] { "SCN_LevelClear_M1", "SCN_LevelClear_M2", "SCN_LevelClear_M3" }, seen.OrderBy(s => s));

			BuildMenu();
			// An arbitrary key. ClearGame should delete every key, so this one must be gone
			// afterwards.
			PlayerPrefs.SetInt("Anything", 1);
			Press("ClearGame");
			Assert.False(PlayerPrefs.HasKey("Anything"));

			// Escape is held for one frame and released in the next, and both tutorial skip flags
			// should then be written.
			Input.Set(KeyCode.Escape, true); Host.Frame();
			Input.Set(KeyCode.Escape, false); Host.Frame();
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorial"));
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
			// Reloading the prefs file shows that the flag was written to the file and not just
			// held in memory.
			PlayerPrefs.Load();
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
		}

		[Fact]
		public void LabelsFollowTheSystemLanguage()
		{
			// Declared outside the builder so the assertions after LoadScene can reach the
			// components it creates.
			LocalizationMainMenu main = null; LocalizationGlobalMap map = null; LocalizationBattle battle = null;
			LocalizationText ru = null, empty = null;
			// Changes the LANGUAGE variable, which is process-wide. The finally block restores
			// en_US even if loading throws, so later tests read English.
			Language("ru_RU");
			try
			{
				Host.LoadScene("Main", () =>
				{
					main = Make<LocalizationMainMenu>("Main"); FillTexts(main);
					map = Make<LocalizationGlobalMap>("Map"); FillTexts(map);
					battle = Make<LocalizationBattle>("Battle"); FillTexts(battle);
					ru = Make<LocalizationText>("Text");
					// The mesh starts with "prefab" so the test can see whether LocalizationText
					// replaced it.
					ru.gameObject.AddComponent<tk2dTextMesh>().text = "prefab";
					ru.L_RU = "привет"; ru.L_EN = "hello";
					empty = Make<LocalizationText>("Empty");
					empty.gameObject.AddComponent<tk2dTextMesh>().text = "prefab";
					// This one has only an English text. Under Russian it should keep "prefab" and
					// log that the Russian text is missing.
					empty.L_EN = "hello";
				});
				// One frame runs Start, where the localization components write their labels.
				Host.Frame();
			}
			finally { Language("en_US"); }
			Assert.Equal("НОВАЯ ИГРА", main.LNewGame.displayedText);
			Assert.Equal("привет", ru.GetComponent<tk2dTextMesh>().displayedText);
			Assert.Equal("prefab", empty.GetComponent<tk2dTextMesh>().displayedText);
			Assert.Contains(Debug.lines, l => l.Contains("Нет русской локализации"));
			Assert.Equal("Russian", map.langSystems.displayedText);

			// A second load, now under en_US, should switch the labels to English.
			Host.LoadScene("Main", () => { main = Make<LocalizationMainMenu>("Main"); FillTexts(main); });
			Host.Frame();
			Assert.Equal("campaign map", main.LCompany.displayedText);
		}

		[Fact]
		public void LeaderboardsSignInAndPostTheScoresFromTheSave()
		{
			// The expected ArmyCount of 7 is 2 + 5 from structures 0 and 14, leaving out the 40 at
			// structure 3.
			PlayerPrefs.SetInt("Structuring_0_ResearchCount", 2);
			PlayerPrefs.SetInt("Structuring_3_ResearchCount", 40);
			PlayerPrefs.SetInt("Structuring_14_ResearchCount", 5);
			PlayerPrefs.SetInt("WinnerCount", 4);
			PlayerPrefs.SetInt("ST_ID1PointFractionAll", 900);
			// PowerHero is expected as 5 = 2 + 3, the sum of the two hero levels.
			PlayerPrefs.SetInt("HP_Hero_level", 2);
			PlayerPrefs.SetInt("Speed_Hero_level", 3);
			GooglePlay play = null;
			// One frame after load signs the local user in and posts the counts read from the
			// save.
			Host.LoadScene("Main", () => play = Make<GooglePlay>("GooglePlay"));
			Host.Frame();
			Assert.True(Social.localUser.authenticated);
			Assert.Equal(7, play.ArmyCount);
			Assert.Equal(4, play.WinnerCount);
			Assert.Equal(900, play.StrategCount);
			Assert.Equal(5, play.PowerHero);
			Assert.Equal(7, Social.scores["YOUR_LEADERBOARD_ID_ARMY"]);

			play.WinnerCountInc();
			Assert.Equal(5, PlayerPrefs.GetInt("WinnerCount"));
			// The reload runs no frame, so this increment must read the saved 5 itself to reach 6.
			Host.LoadScene("Main", () => play = Make<GooglePlay>("GooglePlay"));
			play.WinnerCountInc(); // a new session counts on from the save
			Assert.Equal(6, PlayerPrefs.GetInt("WinnerCount"));
			play.ShowLeaderBoard();
			Assert.Contains(Debug.lines, l => l.Contains("YOUR_LEADERBOARD_ID_WINNER"));
		}

		[Fact]
		public void AdsInitializeOnlyWhereSupported()
		{
			// With Advertisement.isSupported false, Ads is expected only to log that the platform
			// is unsupported.
			Host.LoadScene("Main", () => Make<Ads>("Ads"));
			Assert.Contains("Platform not supported", Debug.lines);
			// isSupported is static and outlives the test, so the finally block sets it back to
			// false.
			Advertisement.isSupported = true;
			try
			{
				Host.LoadScene("Main", () => Make<Ads>("Ads"));
				Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.gameId);
				Assert.True(Advertisement.allowPrecache);
			}
			finally { Advertisement.isSupported = false; }
		}

		[Fact]
		public void SupportBonusIsGrantedOncePerIdAndOnlyForBoughtGold()
		{
			SupportProject support = null;
			// Each Build reloads the scene with a SupportProject of id 3, so support always points
			// at the newest one.
			void Build() => Host.LoadScene("Main", () =>
			{
				support = Make<SupportProject>("Support");
				support.id = 3;
				support.WindowSupport = new GameObject("Window");
				support.THead = Make<tk2dTextMesh>("Head");
				support.TDescript = Make<tk2dTextMesh>("Descript");
			});
			// Bought minerals but no bought gold: no bonus, mineral stays 0 and the window stays
			// closed.
			PlayerPrefs.SetInt("AddPlayerMineral", 300);
			Build();
			Assert.Equal(0f, PlayerPrefs.GetFloat("ST_ID1mineral"));
			Assert.False(support.WindowSupport.activeSelf);

			// With bought gold the bonus applies: from 2000 the mineral reaches 12300, money
			// reaches 1050 and the window opens.
			PlayerPrefs.SetInt("AddPlayerGold", 50);
			PlayerPrefs.SetFloat("ST_ID1mineral", 2000);
			Build();
			Assert.Equal(12300f, PlayerPrefs.GetFloat("ST_ID1mineral"));
			Assert.Equal(1050f, PlayerPrefs.GetFloat("ST_ID1money"));
			Assert.True(support.WindowSupport.activeSelf);
			support.OffWindows();
			Assert.False(support.WindowSupport.activeSelf);

			// A third build with the same id must not grant the bonus again.
			Build();
			Assert.Equal(12300f, PlayerPrefs.GetFloat("ST_ID1mineral"));
		}

		[Fact]
		public void DeviceSettingsFollowTheMachine()
		{
			// SystemInfo is shared by later tests, so the real size is restored after the loop.
			int machine = SystemInfo.systemMemorySize;
			// The file's boundaries: 726 MB ends at level 1 and 512 MB at level 3.
			foreach (var (size, level) in new[] { (1024, 0), (726, 1), (512, 3) })
			{
				SystemInfo.systemMemorySize = size;
				// Each case starts from level 2, so the assertion shows what GetMemoryInfo chose:
				// 1024 MB gives 0, 726 MB gives 1, 512 MB gives 3.
				QualitySettings.SetQualityLevel(2);
				tk2dTextMesh text = null;
				// The chained assignment hands the new mesh both to GetMemoryInfo.TextMesh and to
				// the local text.
				Host.LoadScene("Main", () => text = Make<GetMemoryInfo>("Memory").TextMesh = Make<tk2dTextMesh>("Text"));
				Assert.Equal(level, QualitySettings.GetQualityLevel());
				// The quality level is already set during load, but the RAM text appears only
				// after a frame.
				Host.Frame();
				Assert.EndsWith("RAM = " + size, text.displayedText);
			}
			SystemInfo.systemMemorySize = machine;
			SetMusic music = null; GarbageManager garbage = null;
			Host.LoadScene("Main", () =>
			{
				music = Make<SetMusic>("Music");
				music.gameObject.AddComponent<AudioSource>();
				// Two clips; right after load the source should be playing one of them.
				music.music = new[] { new AudioClip(), new AudioClip() };
				garbage = Make<GarbageManager>("Garbage");
				// With frameFreq 2, four frames should bring at least two generation-2
				// collections. The >= also allows collections the runtime makes on its own.
				garbage.frameFreq = 2;
			});
			Assert.True(music.AS.isPlaying);
			Assert.Contains(music.AS.clip, music.music);
			int collections = System.GC.CollectionCount(2);
			Host.Frames(4);
			Assert.True(System.GC.CollectionCount(2) >= collections + 2);
		}
	}
}
