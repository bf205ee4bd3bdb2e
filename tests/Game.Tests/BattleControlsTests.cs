/*
 * Drives the battle's control scripts with simulated input: key presses and mouse clicks through
 * Input advanced by Host frames, tk2dButton messages sent by Press, GUI clicks at screen points,
 * and lists of touches. Each test builds the standing battle with the inherited Battle, adds the
 * scripts under test in its callback, then checks time scale, camera size and position, which
 * windows are shown, saved PlayerPrefs and unit lists. The main camera sits over (5, y, 7) looking
 * straight down on a 1280x720 screen, so the screen centre points at objects placed at x 5, z 7.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleControlsTests : BattleParts
	{
		/// <summary>
		/// Holds the key down for one frame and up for the next, so a script sees the press and the
		/// release in separate frames.
		/// </summary>
		static void Key(KeyCode key) { Input.Set(key, true); Host.Frame(); Input.Set(key, false); Host.Frame(); }

		/// <summary>
		/// The mouse moves first, so both the press and the release of the left button happen at
		/// (x, y).
		/// </summary>
		static void Click(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Key(KeyCode.Mouse0); }

		/// <summary>
		/// A tolerance of 0.001 absorbs float error in positions and directions that the scripts
		/// compute.
		/// </summary>
		static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-3f; }

		[Fact]
		public void EscapePausesAndResumesAndThePanelButtonsSetLayoutAndWindows()
		{
			// Set before the battle loads, so the panel starts with Joy2 shown and Joy1 hidden, as
			// the first assertion expects.
			PlayerPrefs.SetInt("JoisticContorl", 1);
			var soldier = Unit("Soldier", u => u.SIT.PercentRicochet = -1);
			Battle();
			var unit = ((GameObject)Object.Instantiate(soldier)).GetComponent<UnitSettings>();
			// Unit and foe are copies of one prefab; only the foe is switched to the enemy side.
			var foe = ((GameObject)Object.Instantiate(soldier, new Vector3(0, 0, 50), Quaternion.identity)).GetComponent<UnitSettings>();
			foe.FriendlyUnit = false;
			Host.Frames(50);
			Assert.True(Panel.Joy2.activeSelf && !Panel.Joy1.activeSelf);
			// Escape is expected to open the exit window, stop time and hide the joystick.
			Key(KeyCode.Escape);
			Assert.True(Panel.WindowsExit.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Panel.Joy2.activeSelf);
			// While the exit window is open, a unit neither moves nor fires.
			foe.transform.position = unit.transform.position + new Vector3(0, 0, 5);
			var at = unit.transform.position;
			Host.Frames(50);
			// Positions are compared exactly, so neither unit may drift at all while time is
			// stopped.
			Assert.True(unit.transform.position == at && foe.transform.position == at + new Vector3(0, 0, 5));
			Assert.True(unit.HP == 100 && foe.HP == 100);
			// A second Escape undoes all three effects of the first.
			Key(KeyCode.Escape);
			Assert.True(!Panel.WindowsExit.activeSelf && Panel.Joy2.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Host.Frames(50);
			// With time running again, the foe five units away is expected to hurt the unit within
			// 50 frames.
			Assert.True(unit.HP < 100);

			// The button route differs from Escape: time stops, but Joy2 stays visible.
			Press(Panel, "ShowWindowsExit");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Panel.Joy2.activeSelf);
			// SetJoy 0 swaps the joysticks, closes the exit window, restarts time and stores 0
			// under the same key that was read at load.
			Press(Panel, "SetJoy", 0);
			Assert.True(Panel.Joy1.activeSelf && !Panel.Joy2.activeSelf && !Panel.WindowsExit.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, PlayerPrefs.GetInt("JoisticContorl"));
			// After ShowQuest, the first ShowWindowsMerc is expected to leave both windows closed,
			// and the second opens the merc window.
			Press(Panel, "ShowQuest");
			Press(Panel, "ShowWindowsMerc");
			Assert.False(Panel.WindowsQuest.activeSelf || Panel.WindowsMerc.activeSelf);
			Press(Panel, "ShowWindowsMerc");
			Assert.True(Panel.WindowsMerc.activeSelf);
			// Quitting is expected to write SkipTutorialBattle, and reloading PlayerPrefs shows
			// that the value was saved.
			Application.Quit();
			PlayerPrefs.Load();
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
		}

		[Fact]
		public void SpeedFifteenMeansHalfSpeedAndZoomStaysBetween25And80()
		{
			TimeControls speed = null;
			Battle(() =>
			{
				speed = Make<TimeControls>("TimeControls");
				speed.SpeedText = Make<tk2dTextMesh>("Speed", speed.transform);
				speed.MC = Cam;
				// Starting from 78, the zoom steps show the clamp: 78 + 5 = 83 becomes 80, 80 - 60
				// = 20 becomes 25, and 25 + 10 = 35 stays.
				Cam.orthographicSize = 78;
			});
			Host.Frame();
			// The label changes only on Commit, so displayedText shows that the script committed
			// its text.
			Assert.Equal("speed of the game 1x", speed.SpeedText.displayedText);
			// SetTime 15 is expected to give half speed, while 2 gives a time scale of 2 directly.
			Press(speed, "SetTime", 15);
			Assert.Equal("speed of the game 0.5x", speed.SpeedText.displayedText);
			Assert.Equal(0.5f, Time.timeScale);
			Press(speed, "SetTime", 2);
			Assert.Equal(2f, Time.timeScale);
			var sizes = new List<float>();
			foreach (var step in new[] { 5, -60, 10 }) { Press(speed, "SetZoom", step); sizes.Add(Cam.orthographicSize); }
			Assert.Equal(new[] { 80f, 25f, 35f }, sizes);
			// Destroying the controls is expected to set the time scale back to 1.
			Object.Destroy(speed.gameObject);
			Host.Frame();
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheRallyPointGoesWhereTheGroundIsClickedAndTwoFingersZoom()
		{
			Clicker clicker = null; GameObject rally = null;
			Battle(() =>
			{
				clicker = Cam.gameObject.AddComponent<Clicker>();
				clicker.target = Make<ParticleEmitter>("Target").transform;
				clicker.targets = Effect;
				clicker.units = new Seeker[0];
				// The mask selects layer 8, which is the layer the ground is put on.
				clicker.mask = 1 << 8;
				clicker.selectedCamera = Cam;
				clicker.arm = Host.Prefab("Army").AddComponent<Armys>();
				clicker.arm.Unit = new[] { new Armys.Units { PrefabUnits = Effect } };
				var ground = Make<BoxCollider>("Ground");
				ground.gameObject.layer = 8;
				ground.size = new Vector3(200, 1, 200);
				// The box is 1 high and centred at y -15.5, so its top face lies at y -15.
				ground.transform.position = new Vector3(0, -15.5f, 0);
				rally = new GameObject("TochkaSbora") { transform = { position = new Vector3(50, 0, 50) } };
			});
			Host.Frame();
			Cam.SendMessage("SetTochka", rally);
			Input.Set(KeyCode.Mouse0, true);
			Input.mousePosition = new Vector3(1200, 700, 0);
			// While the button is held over (1200, 700), the rally point stays at (50, 0, 50); it
			// moves only when the mouse reaches the screen centre, ending under the camera near
			// (5, 0, 7).
			Host.Frame();
			Assert.Equal(new Vector3(50, 0, 50), rally.transform.position);
			Input.mousePosition = new Vector3(640, 360, 0);
			Host.Frame();
			Input.Set(KeyCode.Mouse0, false);
			Assert.True(Near(new Vector3(5, 0, 7), rally.transform.position));
			Assert.Null(clicker.Tochka);

			// SetUnitBuild 0 is expected to pick PrefabUnits of the army's first entry, which is
			// the Effect prefab.
			Press(Cam, "SetUnitBuild", 0);
			Assert.Equal(Effect, clicker.building);
			Cam.orthographicSize = 50;
			Touch Finger(float x, float dx) => new Touch { phase = TouchPhase.Moved, position = new Vector2(x, 100), deltaPosition = new Vector2(dx, 0), deltaTime = 0.02f };
			// The fingers were at 110 and 290 before this frame (180 apart) and are now 200 apart;
			// spreading them is expected to take the size from 50 to 46.
			Input.touches = new[] { Finger(100, -10), Finger(300, 10) };
			Host.Frame();
			Assert.Equal(46f, Cam.orthographicSize);
			// Pinching in reverses the change; at 4 per frame, 20 frames would pass 90, so 90 is
			// where the size is expected to stop.
			Input.touches = new[] { Finger(100, 10), Finger(300, -10) };
			Host.Frames(20);
			Assert.Equal(90f, Cam.orthographicSize);
		}

		[Fact]
		public void ChoosingAPieMenuCommandChangesTheFactorysUnitAndCooldown()
		{
			PieMenu menu = null; timer clock = null; CreateUnit factory = null;
			var hummer = Unit("HummerRed");
			Battle(() =>
			{
				Make<PieMenuManager>("PieMenuManager");
				// The timer and the factory share the Zavod object, which is also the object
				// MenuItemActions_3 is given.
				clock = Make<timer>("Zavod");
				clock.cdTime = 80;
				factory = clock.gameObject.AddComponent<CreateUnit>();
				factory.Comanda = 1;
				factory.UnitRed = Unit("UnitRed");
				menu = Make<PieMenu>("Factory");
				// The menu sits directly under the camera, so the click at the screen centre below
				// is expected to open it.
				menu.transform.position = new Vector3(5, -15, 7);
				menu.gameObject.AddComponent<BoxCollider>();
				menu.commands = new List<string> { "1", "3", "4" };
				menu.spacing = 100; menu.iconSize = 40;
				menu.Panels = new GameObject("Panels");
				menu.Panels.SetActive(false);
				menu.UIB = Make<UnitsUIBuild>("UnitsUIBuild");
				var actions = menu.gameObject.AddComponent<MenuItemActions_3>();
				actions.Zavod = clock.gameObject;
				actions.HummerRed = hummer;
			});
			Host.Frame();
			Input.mousePosition = new Vector3(640, 360, 0);
			Key(KeyCode.Mouse0);
			Assert.True(menu.Panels.activeSelf);
			Assert.Equal(menu.transform, menu.UIB.target);
			Host.Frames(10);
			// The offset (-50, -86.6) from the centre has length 100, the menu's spacing, at 60
			// degrees from the horizontal.
			GUI.Click(new Vector2(640 - 50, 360 - 86.6f));
			Host.Frame();
			// The chosen command sets a cooldown of 100 and the hummer prefab; GetFormattedTime(2)
			// shows 100 seconds as 01:40.
			Assert.Equal(100f, clock.cdTime);
			Assert.Equal(hummer, factory.UnitRed);
			Assert.Equal("01:40", clock.GetFormattedTime(2));
			// The mirrored point below the centre is expected to leave the cooldown at 100.
			GUI.Click(new Vector2(640 - 50, 360 + 86.6f));
			Host.Frame();
			Assert.Equal(100f, clock.cdTime);
		}

		[Fact]
		public void ClickedBarracksOpensItsPanelBuildsThereAndAClickOnNothingClosesTheBoostButton()
		{
			UnitsUIBuild builder = null; PanelShow barracks = null; GameObject captain = null; ManagerBuildGUI gui = null; BoostBuild boost = null;
			Battle(() =>
			{
				builder = Make<UnitsUIBuild>("UnitsUIBuild");
				builder.UnitRed = Unit("Trooper");
				barracks = Make<PanelShow>("Barracks");
				barracks.transform.position = new Vector3(5, -15, 7);
				barracks.gameObject.AddComponent<BoxCollider>();
				// Layer 10 matches the ManagerBuildGUI mask of 1 << 10.
				barracks.gameObject.layer = 10;
				captain = new GameObject("PanelForCapitan");
				gui = Make<ManagerBuildGUI>("ManagerBuildGUI");
				gui.Menu = Make<Camera>("MenuCamera");
				// The menu camera covers a tenth of each side, 128 by 72 pixels at the bottom left
				// of the 1280x720 screen.
				gui.Menu.rect = new Rect(0, 0, 0.1f, 0.1f);
				gui.mask = 1 << 10;
				gui.NeutralBuildBoostButton = Make<tk2dButton>("BoostButton");
				gui.firstSelect = boost = Make<BoostBuild>("Boost");
				boost.select = new GameObject("Select");
			});
			Host.Frame();
			Assert.False(captain.activeSelf);
			Click(640, 360);
			Assert.True(captain.activeSelf);
			Assert.Equal(barracks.transform, builder.target);
			Assert.False(boost.select.activeSelf);
			Assert.True(gui.NeutralBuildBoostButton.gameObject.activeSelf);
			Press(builder, "CreateUnit");
			Host.Frame();
			// The built unit appears at the barracks' position, which is the builder's target.
			Assert.Equal(new Vector3(5, -15, 7), Units.allUnitsListMy.Single().transform.position);
			// (60, 30) lies inside the 128x72 menu camera area, so the boost button stays.
			Click(60, 30);
			Assert.True(gui.NeutralBuildBoostButton.gameObject.activeSelf);
			// (100, 100) is above the 72-pixel-high menu area and hits no layer-10 object, which
			// is expected to hide the boost button.
			Click(100, 100);
			Assert.False(gui.NeutralBuildBoostButton.gameObject.activeSelf);
		}

		[Fact]
		public void OpacitySliderSetsTheAlphaThatTransparencyShowsAndTheToggleShowsRoboGui()
		{
			transparency glass = null; roboGui robo = null;
			// opacity and roboGui are static, so they are reset before and after the test so that
			// other tests start from the same values.
			sliders.opacity = 1; sliders.roboGui = false;
			try
			{
				Battle(() =>
				{
					Make<sliders>("Sliders");
					glass = Make<transparency>("Glass");
					glass.gameObject.AddComponent<MeshRenderer>();
					robo = Make<roboGui>("Robo");
					robo.gameObject.AddComponent<MeshRenderer>();
				});
				Host.Frame();
				// At opacity 1 the glass shows alpha 0.65, and with roboGui off the robo renderer
				// shows alpha 0.
				Assert.Equal(0.65f, glass.renderer.material.color.a, 4);
				Assert.Equal(0f, robo.renderer.material.color.a);
				GUI.Click(new Vector2(80, 40));
				Host.Frames(2);
				// The slider click sets opacity to 0.5, and the glass alpha scales with it: 0.65 ×
				// 0.5 = 0.325.
				Assert.Equal(0.5f, sliders.opacity, 4);
				Assert.Equal(0.325f, glass.renderer.material.color.a, 4);
				Assert.Equal(0f, robo.renderer.material.color.a);
				GUI.Click(new Vector2(10, 10));
				Host.Frames(2);
				// The toggle at (10, 10) turns roboGui on, and the robo alpha then follows the
				// opacity of 0.5.
				Assert.Equal(0.5f, robo.renderer.material.color.a, 4);
			}
			finally { sliders.opacity = 1; sliders.roboGui = false; }
		}

		[Fact]
		public void CamerasFollowTheFingerTheHeroAndTheMouseAndSignsFaceTheCamera()
		{
			Camera drag = null; CameraMoveTohero follow = null; MouseLook look = null; BillBord sign = null; RotatePlane plane = null; pulse_rotation pulse = null;
			Battle(() =>
			{
				drag = Make<Camera>("DragCamera");
				drag.gameObject.AddComponent<CameraDrag>();
				follow = Make<CameraMoveTohero>("Follow");
				follow.transform.position = new Vector3(0, 20, 0);
				follow.Hero = new GameObject("Hero") { transform = { position = new Vector3(3, -15, 4) } }.transform;
				look = Make<MouseLook>("Look");
				look.gameObject.AddComponent<Rigidbody>();
				sign = Make<BillBord>("Sign");
				plane = Make<RotatePlane>("Plane");
				plane.Speed = 90;
				var arm = new GameObject("Arm");
				arm.transform.parent = new GameObject("Ring").transform;
				pulse = Make<pulse_rotation>("Pulse", arm.transform);
				pulse.transform.rotation = Quaternion.Euler(0, 60, 0);
			});
			// The axis values last exactly one frame and are then cleared, so later frames see no
			// mouse movement.
			Input.SetAxis("Mouse X", 1);
			Input.SetAxis("Mouse Y", 10);
			Host.Frame();
			Input.SetAxis("Mouse X", 0);
			Input.SetAxis("Mouse Y", 0);
			// The follower takes the hero's x and z and keeps its own height of 20.
			Assert.Equal(new Vector3(3, 20, 4), follow.transform.position);
			Assert.True(look.GetComponent<Rigidbody>().freezeRotation);
			// A Mouse X of 1 and a Mouse Y of 10 are expected to end at a yaw of 15 degrees and an
			// upward pitch of 60 degrees.
			Assert.True(Near(Quaternion.Euler(-60, 15, 0) * Vector3.forward, look.transform.forward));
			// The main camera looks straight down, so a sign turned opposite to its view direction
			// points straight up.
			Assert.True(Near(Vector3.up, sign.transform.forward));
			Assert.Equal(5f, pulse.transform.localEulerAngles.z, 1);

			Touch Finger(TouchPhase phase, float dx) => new Touch { phase = phase, deltaPosition = new Vector2(dx, 0) };
			Input.touches = new[] { Finger(TouchPhase.Began, 0) };
			Host.Frame();
			Input.touches = new[] { Finger(TouchPhase.Moved, 10) };
			Host.Frames(2);
			// Two moved frames of 10 pixels each give -0.4, so each pixel moves the camera by
			// -0.02.
			Assert.Equal(-0.4f, drag.transform.position.x, 4);
			Input.touches = new[] { Finger(TouchPhase.Ended, 0) };
			Host.Frame();
			Input.touches = new[] { Finger(TouchPhase.Began, 0) };
			Host.Frame();
			Input.touches = new[] { Finger(TouchPhase.Moved, -10) };
			Host.Frame();
			// After the finger lifts and touches again, one frame of -10 moves the camera back by
			// 0.2, from -0.4 to -0.2.
			Assert.Equal(-0.2f, drag.transform.position.x, 4);
			Input.touches = new Touch[0];

			// A Speed of 90 turns the plane 90 degrees per second of game time.
			Assert.Equal(90 * Time.time, plane.transform.eulerAngles.y, 2);
		}

		[Fact]
		public void PowerUpButtonsReachTheEnabledListenersAndTheSceneHelpersDoTheirPart()
		{
			MeshRenderer lamp = null, off = null, hidden = null; GameObject block = null, smoke = null;
			Battle(() =>
			{
				Make<SendMesager>("SendMesager");
				lamp = Make<MeshRenderer>("Lamp");
				lamp.gameObject.AddComponent<EventListern>();
				off = Make<MeshRenderer>("Off");
				off.gameObject.AddComponent<EventListern>();
				hidden = Make<MeshRenderer>("Hidden");
				hidden.gameObject.AddComponent<DeactivateOnStart>();
				block = Make<BlockSTart>("Block").gameObject;
				smoke = Make<destroy>("Smoke").gameObject;
				var spawner = Make<NewBehaviourScript>("Spawner");
				spawner.Solders = Unit("Raider");
			});
			// Disabled after the battle starts, so this listener should receive no power-up
			// message.
			off.GetComponent<EventListern>().enabled = false;
			Assert.False(hidden.enabled);
			GUI.Click(new Vector2(80, 25));
			Host.Frame();
			// The first button turns the enabled listener red, and the disabled one stays white.
			Assert.Equal(Color.red, lamp.material.color);
			Assert.Equal(Color.white, off.material.color);
			GUI.Click(new Vector2(80, 70));
			Host.Frame();
			Assert.Equal(Color.gray, lamp.material.color);
			// The second button turns the lamp gray; with FirstStart unset, the block is inactive
			// by now.
			Assert.False(block.activeSelf);
			// After 53 frames the spawner is expected to have made two enemy units.
			Host.Frames(53);
			Assert.Equal(2, Units.allUnitsListEnemy.Count);
			// Seven frames, passed with 1 as the frame time, are expected to have destroyed the
			// smoke object.
			Host.Frames(7, 1f);
			Assert.True(smoke == null);

			// With FirstStart saved as "false", a fresh battle leaves the block active.
			PlayerPrefs.SetString("FirstStart", "false");
			Battle(() => block = Make<BlockSTart>("Block").gameObject);
			Host.Frame();
			Assert.True(block.activeSelf);
		}
	}
}
