/*
 * Exercises the second part's scripts on a simulated host. Each test builds its own field through
 * SecondPartScene.Load, whose callback places units, zones, factories or bases before anything
 * wakes. The test then sets mouse, key and axis input, advances frames and checks positions,
 * selections, timers and texts. Input is set before a frame so that frame's scripts read it, and
 * Wait turns a span of seconds into frames of a fixed step. Presses land where the field was
 * placed because ground points are projected through the main or radar camera. The one test that
 * changes the global Application.levels restores it in a finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The second part's jobs J32 to J38, each from its own start on the field built by SecondPartScene.</summary>
	public class SecondPartTests : HostTest
	{
		/// <summary>
		/// Leaving left null keeps the button in whatever state it had. That is how Drag's middle
		/// step moves the pointer while the button stays held.
		/// </summary>
		static void Mouse(Vector3 at, bool? left = null)
		{
			Input.mousePosition = at;
			if (left.HasValue) Input.Set(KeyCode.Mouse0, left.Value);
			Host.Frame();
		}

		/// <summary>Left button: pressed at from, moved to to while held, released there.</summary>
		static void Drag(Vector3 from, Vector3 to) { Mouse(from, true); Mouse(to); Mouse(to, false); }
		/// <summary>
		/// A click is a zero-length drag over three frames: press, a held frame on the same pixel,
		/// release.
		/// </summary>
		static void Click(Vector3 at) { Drag(at, at); }
		/// <summary>
		/// The frame count is rounded. Wait(1.5f) runs 15 frames of 0.1 s, and Wait(79.5f) runs
		/// 795.
		/// </summary>
		static void Wait(float seconds, float dt = 0.1f) { Host.Frames(Mathf.RoundToInt(seconds / dt), dt); }
		/// <summary>
		/// lastPath stays null until the unit's Seeker has been asked for a path, so null is read
		/// as "no order given".
		/// </summary>
		static Pathfinding.Path PathOf(Component unit) { return unit.GetComponent<Seeker>().lastPath; }

		/// <summary>
		/// Compares by distance, not per axis, so a tolerance of 0.01 bounds the whole offset; the
		/// message shows both vectors when it fails.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
		{
			Assert.True(Vector3.Distance(expected, actual) < within, "expected " + expected + ", got " + actual);
		}

		// J32: the box and the ground click.
		[Fact]
		public void BoxSelectsMyUnitsInsideItAndAGroundClickMovesThemThroughClicker()
		{
			// a and b lie inside the box from ground (60, 80) to (90, 110); outside lies beyond
			// it; enemy lies inside but carries the wrong tag.
			Vehicle a = null, b = null, outside = null, enemy = null;
			var s = SecondPartScene.Load(f =>
			{
				a = f.Unit("my", 70, 90); b = f.Unit("my", 80, 100);
				outside = f.Unit("my", 110, 130); enemy = f.Unit("enemy", 75, 95);
			});
			// One frame before any input lets the scene's scripts start.
			Host.Frame();
			Drag(s.OnMain(60, 80), s.OnMain(90, 110));
			Assert.True(a.isSelected && b.isSelected && a.SelectedUnits.enabled);
			Assert.False(outside.isSelected || enemy.isSelected);
			Assert.Equal(2, s.manager.GetSelectedUnitsCount());

			Click(s.OnMain(100, 60));
			Near(new Vector3(100, -15, 60), s.clicker.target.position);
			Assert.NotNull(GameObject.Find("TargetMarker(Clone)"));
			// 120 frames give the two units time to reach their places; by then the marker clone
			// is expected to be gone.
			Wait(12);
			// Clicker's row: x from -count/2 in steps of 2.5
			Near(new Vector3(99, 0, 60), a.transform.position);
			// With two units the row starts at 100 - 2/2 = 99, so b stands 2.5 further along at
			// 101.5.
			Near(new Vector3(101.5f, 0, 60), b.transform.position);
			// outside was never selected, so it keeps its placed height of 1 and its position.
			Near(new Vector3(110, 1, 130), outside.transform.position);
			Assert.Null(GameObject.Find("TargetMarker(Clone)"));
		}

		[Fact]
		public void ReleaseWithin35PixelsIsAClickInTheMainViewButOnlyAnExactOneInTheRadar()
		{
			Vehicle a = null;
			var s = SecondPartScene.Load(f => a = f.Unit("my", 70, 90));
			Host.Frame();
			// A box round a, both ends as far from the screen's corner
			Drag(new Vector3(200, 300), new Vector3(300, 200));
			Assert.True(a.isSelected);
			var press = s.OnMain(100, 60);
			// The release lands 40 pixels from the press, past the 35-pixel limit. It is treated
			// as a box, so the clicker's target stays at zero.
			Drag(press, press + new Vector3(40, 0));
			Assert.Equal(Vector3.zero, s.clicker.target.position);
			// At 30 pixels the release still counts as a click, and the target goes to the press
			// point rather than the release point.
			Drag(press, press + new Vector3(0, 30));
			Near(new Vector3(100, -15, 60), s.clicker.target.position);

			var onA = s.OnRadar(70, 90);
			// On the radar a release even one pixel from the press is not a click, and it clears
			// the selection.
			Drag(onA + new Vector3(1, 0), onA + new Vector3(2, 0));
			Assert.False(a.isSelected);
			Click(onA);
			Assert.True(a.isSelected);
			Assert.Equal("0", GameObject.Find("GUI Text").guiText.text);
		}

		[Fact]
		public void ABoxReplacesTheSelectionAndARadarPressOnAnEnemyTargetsIt()
		{
			Vehicle a = null, b = null, enemy = null;
			var s = SecondPartScene.Load(f => { a = f.Unit("my", 70, 90); b = f.Unit("my", 100, 130); enemy = f.Unit("enemy", 150, 150); });
			Host.Frame();
			// A click on a unit selects that unit alone; the box that follows then replaces the
			// selection rather than adding to it.
			Click(s.OnMain(70, 90));
			Assert.True(a.isSelected);
			Drag(s.OnMain(95, 125), s.OnMain(105, 135));
			Assert.False(a.isSelected || a.SelectedUnits.enabled);
			Assert.True(b.isSelected);
			Assert.Equal(1, s.manager.GetSelectedUnitsCount());

			// With b selected, a radar press on the enemy makes it b's target; the ground click
			// after it clears the target again.
			Click(s.OnRadar(150, 150));
			Assert.Same(enemy.gameObject, b.target);
			Click(s.OnMain(90, 60));
			Assert.Null(b.target);
		}

		[Fact]
		public void CameraControllerClicksOnlyOnTheSamePixelAndBoxesOnRelease()
		{
			Vehicle a = null, b = null;
			var s = SecondPartScene.Load(f =>
			{
				a = f.Unit("my", 70, 90); b = f.Unit("my", 80, 100);
				// UnitSelection is disabled here, so only CameraController answers the mouse.
				f.Controller();
			});
			Host.Frame();
			Drag(s.OnMain(60, 80), s.OnMain(90, 110));
			Assert.True(a.isSelected && b.isSelected);

			// The right button is pressed and released over two frames, and that clears the whole
			// selection.
			Input.Set(KeyCode.Mouse1, true); Host.Frame();
			Input.Set(KeyCode.Mouse1, false); Host.Frame();
			Assert.Equal(0, s.manager.GetSelectedUnitsCount());
			Click(s.OnMain(70, 90));
			Assert.True(a.isSelected && !b.isSelected);
			// A one-pixel drag is not a click for CameraController, and its box holds no unit, so
			// a is cleared.
			Drag(s.OnMain(30, 140), s.OnMain(30, 140) + new Vector3(1, 0));
			Assert.False(a.isSelected);
			// A press on a unit starts no box
			Drag(s.OnMain(70, 90), s.OnMain(90, 80));
			// a was already cleared, so a count of zero shows the drag from a's pixel neither
			// selected a nor boxed b.
			Assert.Equal(0, s.manager.GetSelectedUnitsCount());
		}

		// J33: the factory.
		[Fact]
		public void FactoryTimerReachingZeroSpawnsItsUnitAndRestarts()
		{
			CreateUnit f = null;
			// Side 2 starts the factory's timer at once and makes its blue prefab, here named
			// TankBlue, the one it spawns.
			SecondPartScene.Load(b => f = b.Factory(100, 100, 80, side: 2, blue: "TankBlue"));
			var clock = f.GetComponent<timer>();
			Wait(79.5f);
			Assert.Equal(120f, clock.cdTime);
			Assert.Equal("01:59", clock.TimeText.text);
			Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
			Wait(1);
			// The spawned unit's path runs from Spawn, 10 to the east, to TochkaSbora, 30 to the
			// east.
			var path = PathOf(GameObject.Find("TankBlue(Clone)").transform);
			Near(f.Spawn.transform.position, path.startPoint);
			Near(f.TochkaSbora.transform.position, path.endPoint);
			// One more full 120-second cooldown brings a second enemy.
			Wait(120);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("enemy").Length);
		}

		[Fact]
		public void ZoneIsTakenWhenOneSideLeadsTwoPassesAndItsTimerReadsZeroThenItsFactoryRunsForTheNewOwner()
		{
			TrigerStay zone = null, other = null;
			TrigerStayRadar onRadar = null;
			Vehicle mine = null, enemy = null, enemy2 = null;
			var s = SecondPartScene.Load(b =>
			{
				// The first zone has a single red unit 10 away from its centre, and the radar
				// shows the same zone at the same spot.
				zone = b.Zone(100, 100, 5); b.Unit("my", 110, 100); onRadar = b.RadarZone(100, 100);
				// The second zone's factory cooldown is only 2, so its first unit appears soon
				// after the zone is taken.
				other = b.Zone(300, 300, 5, factoryTime: 2); mine = b.Unit("my", 310, 300);
				enemy = b.Unit("enemy", 380, 380); enemy2 = b.Unit("enemy", 380, 20);
			});
			Host.Frame();
			Wait(1.5f);
			// After 1.5 s each zone has one side present, so both timers are shown.
			Assert.True(zone.TimeObject.activeSelf && other.TimeObject.activeSelf);
			Assert.Equal(-1, s.radar.cullingMask);
			// This enemy joins mine at the second zone. The tie there hides that zone's timer and
			// leaves Pobeditel at 0.
			enemy.transform.position = new Vector3(290, 1, 300);
			Wait(3);
			Assert.Equal(0, zone.Territoria);
			Assert.Same(onRadar.Flag[1], onRadar.FlagO.renderer.material);
			Assert.Equal(29952, s.radar.cullingMask);
			Assert.False(other.TimeObject.activeSelf);
			Assert.Equal(0, other.Pobeditel);

			// mine leaves the second zone. The first zone is then taken by side 1, and its flag,
			// border, factory and Comanda switch to that side.
			mine.transform.position = new Vector3(380, 1, 380);
			Wait(3);
			Assert.Equal(1, zone.Territoria);
			Assert.Same(zone.Flag[1], zone.FlagO.renderer.material);
			Assert.Same(zone.Granica[1], zone.GranicaO.renderer.material);
			Assert.False(zone.TimeObject.activeSelf);
			Assert.True(zone.Zavod.activeSelf && zone.Zavod.GetComponent<timer>().isTimerRunning);
			Assert.Equal(1, zone.Zavod.GetComponent<CreateUnit>().Comanda);
			// The lone enemy now leads the second zone, so its timer shows again while Territoria
			// is still 0.
			Assert.True(other.TimeObject.activeSelf);
			Assert.Equal(0, other.Territoria);

			// enemy2 ties the first zone; the zone stays with side 1 while the enemy takes the
			// second zone a few seconds later.
			enemy2.transform.position = new Vector3(90, 1, 100);
			Wait(3);
			Assert.Equal(1, zone.Territoria);
			Assert.Equal(0, other.Territoria);
			Wait(3);
			Assert.Equal(2, other.Territoria);
			Assert.Equal(2, other.Zavod.GetComponent<CreateUnit>().Comanda);
			Wait(3);
			// The factory of the second zone has a 2-second cooldown, so a UnitBlue clone is
			// expected, and the cooldown comes back as 80.
			Assert.NotNull(GameObject.Find("UnitBlue(Clone)"));
			Assert.Equal(80f, other.Zavod.GetComponent<timer>().cdTime);
		}

		[Fact]
		public void FactoryCooldownFollowsItsUnit()
		{
			CreateUnit f = null;
			MenuItemActions_3 menu = null;
			var s = SecondPartScene.Load(b =>
			{
				f = b.Factory(100, 100, 80, side: 2);
				menu = SecondPartScene.Make<MenuItemActions_3>("PieMenu", null, 50, 0, 50);
				menu.UnitRed = SecondPartScene.UnitPrefab("UnitRed", "my");
				menu.TankRed = SecondPartScene.UnitPrefab("TankRed", "my");
				menu.TowerRed = SecondPartScene.UnitPrefab("TowerRedPower", "my");
				menu.Zavod = f.gameObject;
				menu.TochkaSbora = f.TochkaSbora;
			});
			var clock = f.GetComponent<timer>();
			Host.Frame();
			// Each pass swaps the blue prefab, shortens the countdown and waits; cdTime is
			// expected to come back as that prefab's cooldown.
			foreach (var (unit, cooldown) in new[] { ("HyummerBlue", 100f), ("UnitBlue", 80f) })
			{
				f.UnitBlue = SecondPartScene.UnitPrefab(unit, "enemy");
				clock.SetCountdownTime(1.5f);
				Wait(1);
				Assert.Equal(cooldown, clock.cdTime);
			}
			Wait(1);

			// Side 1 makes the factory use UnitRed, which the menu's choices below replace.
			f.Comanda = 1;
			// Each menu command sets both the red prefab and the cooldown, and resets the text to
			// mm:ss. For example, "5" gives 120 and "02:00".
			foreach (var (command, cooldown, unit) in new[] { ("5", 120f, menu.TankRed), ("4", 200f, menu.TowerRed), ("2", 80f, menu.UnitRed) })
			{
				menu.SendMessage("OnSelect", command);
				Assert.Equal(cooldown, clock.cdTime);
				Assert.Same(unit, f.UnitRed);
				Assert.Equal(TimeSpan.FromSeconds(cooldown).ToString(@"mm\:ss"), clock.TimeText.text);
			}
			Assert.Single(GameObject.FindGameObjectsWithTag("my"));
			// Ten seconds into the 80-second cooldown, commands "1" and "TochkaSbora" leave the
			// text at 80 - 10 = 70 s, "01:10". They also hand the rally point to the clicker.
			Wait(10);
			menu.SendMessage("OnSelect", "1");
			menu.SendMessage("OnSelect", "TochkaSbora");
			Assert.Equal("01:10", clock.TimeText.text);
			Assert.Same(f.TochkaSbora, s.clicker.Tochka);
			// 71 more seconds pass zero once, so one more red unit appears and the cooldown
			// returns to 80.
			Wait(71);
			Assert.Equal(80f, clock.cdTime);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("my").Length);
		}

		// J34
		static string Shown(controller panel, string field)
		{
			// The panel keeps its strings in private fields, so they are read by reflection. A
			// wrong field name makes GetField return null and GetValue throw.
			return (string)typeof(controller).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
		}

		[Fact]
		public void ClockPanelCountsDownRingsOnceRunsItsStopwatchAndShowsTheTime()
		{
			controller panel = null;
			Host.LoadScene("Clock", () => panel = SecondPartScene.Make<controller>("Clock"));
			// The countdown starts from 01:10:00, that is 4200 s, so a quarter second in it reads
			// 01:09:59.
			Host.Frame(0.25f);
			Assert.Equal("01:09:59", Shown(panel, "timeString"));
			Assert.Equal("00:00.00", Shown(panel, "timeString2"));
			Assert.Matches(@"^\d\d:\d\d:\d\d$", Shown(panel, "clockString"));

			// The stopwatch counts from the frame after the click: 6 frames × 0.25 = 1.50 s.
			GUI.Click(new Vector2(215, 265)); Host.Frame(0.25f);
			Host.Frames(6, 0.25f);
			Assert.Equal("00:01.50", Shown(panel, "timeString2"));
			GUI.Click(new Vector2(280, 110)); Host.Frame(0.25f);
			var stopped = Shown(panel, "timeString");
			// After the stop press, even a 100-second frame leaves the countdown text unchanged.
			Host.Frame(100);
			Assert.Equal(stopped, Shown(panel, "timeString"));

			// Both presses are handled in one frame, and a quarter second later the countdown
			// reads 01:09:59 again.
			GUI.Click(new Vector2(345, 110)); GUI.Click(new Vector2(215, 110)); Host.Frame();
			Host.Frame(0.25f);
			Assert.Equal("01:09:59", Shown(panel, "timeString"));
			// 0.25 + 4199.5 = 4199.75 s, just short of 4200, so no alarm yet.
			Host.Frame(4199.5f);
			Assert.DoesNotContain("ALARM! ALARM! ALARM!", Debug.lines);
			Host.Frame(1);
			Host.Frame(1);
			// The next two 1-second frames cross zero, but the alarm line is logged only once and
			// the countdown holds at 00:00:00.
			Assert.Single(Debug.lines, l => l == "ALARM! ALARM! ALARM!");
			Assert.Equal("00:00:00", Shown(panel, "timeString"));
		}

		// J35: a shell with its collider and Rigidbody; set on a base, it hits it in the next frame.
		static GunProjectile Shell(string name, Vector3 at)
		{
			var shell = SecondPartScene.Make<GunProjectile>(name, null, at.x, at.y, at.z);
			shell.gameObject.AddComponent<SphereCollider>();
			shell.gameObject.AddComponent<Rigidbody>();
			return shell;
		}

		/// <summary>
		/// The shell is placed on the base's centre, inside its 10-unit box, and the next frame
		/// registers the hit.
		/// </summary>
		static void Hit(LiveBuild target) { Shell("Shell", target.transform.position); Host.Frame(); }

		[Fact]
		public void AShellThatHitsABaseTakesFiveAndTheBarFollows()
		{
			LiveBuild red = null;
			GunProjectile shell = null, stray = null;
			var s = SecondPartScene.Load(b =>
			{
				red = b.Base("BaseRedBuild", 150, 250);
				// The base centre is at y 5 with a 10-unit box, so its top is at 10; the shell
				// starts above it, at 20. The stray has no collider.
				shell = Shell("Shell", new Vector3(150, 20, 250));
				shell.explosion = Host.Prefab("Sparks", g =>
				{
					g.AddComponent<TimedObjectDestructor>().detachChildren = true;
					new GameObject("Smoke").transform.parent = g.transform;
				});
				stray = SecondPartScene.Make<GunProjectile>("Stray", null, 0, 50, 0);
			});
			Host.Frame();
			var bar = GameObject.Find("HealthBar(Clone)");
			Assert.Same(red.transform, bar.transform.parent);
			// The bar is expected 30 above the base's centre, parented to the base, and turned
			// toward the main camera.
			Near(new Vector3(150, 35, 250), bar.transform.position);
			Near(-s.main.transform.forward, bar.transform.forward);

			// A default sphere collider has radius 0.5, so at 10.5 the shell touches the box top
			// at 10, where the sparks appear.
			shell.transform.position = new Vector3(150, 10.5f, 250);
			Host.Frame();
			Assert.Equal(4995, red.Live);
			// One hit takes 5 from 5000, so the bar's x scale becomes 4995/5000 = 0.999.
			Assert.Equal(4995 / 5000f, bar.transform.localScale.x);
			Assert.True(shell == null);
			var sparks = GameObject.Find("Sparks(Clone)");
			Near(new Vector3(150, 10, 250), sparks.transform.position);
			// After 1.1 s the sparks and the stray are gone, and detachChildren has left Smoke
			// without a parent.
			Wait(1.1f);
			Assert.True(sparks == null && stray == null);
			Assert.Null(GameObject.Find("Smoke").transform.parent);
		}

		[Fact]
		public void ABaseFallsOnlyBelowZeroAndOnceThenShowsTheResultAndLoadsTheFirstLevel()
		{
			LiveBuild red = null, blue = null;
			var s = SecondPartScene.Load(b =>
			{
				red = b.Base("BaseRedBuild", 150, 250); red.Live = 5;
				blue = b.Base("BaseBlueBuild", 300, 300); blue.Live = 0;
			});
			// Application.levels is global, so it is saved here and restored in the finally.
			var levels = Application.levels;
			Application.levels = new[] { "Menu", "SecondPart" };
			try
			{
				Host.Frame();
				// Live 5 minus one hit is exactly 0, which does not yet count as a fall, so the
				// fire stays off.
				Hit(red);
				Assert.Equal(0, red.Live);
				Assert.False(red.Fire.activeSelf);
				// red falls at -5 and takes a third hit to -10; blue falls at -5. Two booms mean
				// each base fell only once.
				Hit(red); Hit(red); Hit(blue);
				Assert.Equal(-10, red.Live);
				Assert.True(red.Fire.activeSelf && blue.Fire.activeSelf);
				var booms = GameObject.FindGameObjectsWithTag("Boom");
				Assert.Equal(2, booms.Length);
				Assert.True(booms[0].audio.isPlaying);
				Assert.InRange(booms[0].audio.pitch, 0.7f, 1.3f);
				// A fall moves the main camera over the fallen base, at height 100.
				Near(new Vector3(150, 100, 250), s.main.transform.position);
				Wait(2.5f);
				Assert.Empty(GameObject.FindGameObjectsWithTag("Boom"));
				Assert.False(red.Lost.activeSelf);
				// The booms are gone by 2.5 s; Lost and Win show by 3.5 s; two seconds later the
				// first listed level, "Menu", is loaded.
				Wait(1);
				Assert.True(red.Lost.activeSelf && red.Win.activeSelf);
				Wait(2);
				Assert.Equal("Menu", Application.loadedLevelName);
			}
			finally { Application.levels = levels; }
		}

		// J36
		static GameObject Building(float x, float z)
		{
			var g = new GameObject("Bulding") { tag = "Bulding" };
			g.transform.position = new Vector3(x, 0, z);
			return g;
		}

		[Fact]
		public void DispatcherSendsEnemiesOneByOneToTheNearestBuildingNotJustChosen()
		{
			Vehicle first = null, second = null, busy = null;
			GameObject near = null, far = null;
			SecondPartScene.Load(b =>
			{
				near = Building(100, 100); far = Building(200, 200);
				first = b.Unit("enemy", 90, 90); second = b.Unit("enemy", 110, 110); busy = b.Unit("enemy", 95, 95);
				// commandZahvat marks busy as already engaged, so it never gets a path.
				busy.commandZahvat = true;
				SecondPartScene.Make<MangerBuildAI>("AI");
			});
			Host.Frame();
			// Nothing is sent in the first frame; after 1.5 s first heads to the nearest building.
			Assert.Null(PathOf(first));
			Wait(1.5f);
			Near(near.transform.position, PathOf(first).endPoint);
			Assert.Null(PathOf(second));
			Wait(1);
			// A second later, second is sent to the far building, because near was just chosen.
			Near(far.transform.position, PathOf(second).endPoint);
			Wait(3);
			Assert.Null(PathOf(busy));
		}

		[Fact]
		public void WithMoreThanFiftyEnemiesEveryFreeOneHeadsForTheBaseAtOnce()
		{
			// With 50 enemies nobody is sent in the first frame. With 51, every free one heads for
			// BaseTrasnsform at once, but units[0] is excluded by commandShoot.
			foreach (var count in new[] { 50, 51 })
			{
				var units = new List<Vehicle>();
				var home = Vector3.zero;
				SecondPartScene.Load(b =>
				{
					Building(100, 100);
					for (int i = 0; i < count; i++) units.Add(b.Unit("enemy", 10 + 5 * i, 350));
					units[0].commandShoot = true;
					var ai = SecondPartScene.Make<MangerBuildAI>("AI");
					ai.BaseTrasnsform = new GameObject("BaseRed").transform;
					ai.BaseTrasnsform.position = home = new Vector3(50, 0, 50);
				});
				Host.Frame();
				Assert.Null(PathOf(units[0]));
				if (count == 50) Assert.All(units, u => Assert.Null(PathOf(u)));
				else Assert.All(units.Skip(1), u => Near(home, PathOf(u).endPoint));
			}
		}

		// J37
		[Fact]
		public void CamerasPanWithTheRightButtonZoomWithTheWheelAndJumpToTheRadarPoint()
		{
			PerehodPoKarte map = null;
			var s = SecondPartScene.Load(b =>
			{
				b.Controller();
				map = SecondPartScene.Make<PerehodPoKarte>("Map");
				map.ObjectMove = b.main.gameObject;
				map.target = new GameObject("MapTarget");
			});
			var cam = s.main.transform;
			Host.Frame();
			// With the right button held, the pointer moves 200 pixels left over two frames. The
			// camera shifts 5.1 per frame, from x 100 to 89.8.
			Input.mousePosition = new Vector3(300, 300); Input.Set(KeyCode.Mouse1, true); Host.Frame();
			Input.mousePosition = new Vector3(100, 300); Host.Frames(2);
			Input.Set(KeyCode.Mouse1, false); Host.Frame();
			Near(new Vector3(100 - 2 * 5.1f, 100, 100), cam.position);
			// A wheel step of 0.1 lowers the camera by 0.3 and leaves x and z as they were.
			Input.SetAxis("Mouse ScrollWheel", 0.1f); Host.Frame();
			Input.SetAxis("Mouse ScrollWheel", 0);
			Near(new Vector3(89.8f, 99.7f, 100), cam.position);

			// A radar press moves the camera over that ground point and keeps its height; the map
			// target goes to the same point on the ground.
			Mouse(s.OnRadar(100, 300), true);
			Near(new Vector3(100, 99.7f, 300), cam.position);
			Near(new Vector3(100, 0, 300), map.target.transform.position);
		}

		[Fact]
		public void CameraIsPushedTenBackInsideItsBoundsAndItsHeightStaysBetween20And150()
		{
			var s = SecondPartScene.Load(b =>
			{
				b.Controller();
				var bounds = b.main.gameObject.AddComponent<CameraMovement>();
				bounds.mouseMoveXMin = 50; bounds.mouseMoveXMax = 350; bounds.mouseMoveZMin = 70; bounds.mouseMoveZMax = 700;
				var map = SecondPartScene.Make<PerehodPoKarte>("Map");
				map.ObjectMove = b.main.gameObject;
				map.target = new GameObject("MapTarget");
			});
			var cam = s.main.transform;
			Host.Frame();
			// x 40 is below the minimum of 50 and z 710 above the maximum of 700. Each is pushed
			// 10 inside, to 60 and 690.
			cam.position = new Vector3(40, 100, 710); Host.Frame();
			Near(new Vector3(60, 100, 690), cam.position);
			// Here x 400 goes to 350 - 10 = 340 and z 60 to 70 + 10 = 80.
			cam.position = new Vector3(400, 100, 60); Host.Frame();
			Near(new Vector3(340, 100, 80), cam.position);
			// Any wheel input clamps the height to 20..150, whatever its size.
			Input.SetAxis("Mouse ScrollWheel", -100); Host.Frame();
			Assert.Equal(150f, cam.position.y);
			Input.SetAxis("Mouse ScrollWheel", 100); Host.Frame();
			Assert.Equal(20f, cam.position.y);
			Input.SetAxis("Mouse ScrollWheel", 0);
			// The radar point lies at x 20, outside the bounds, and the camera is expected to stay
			// where it was.
			Mouse(s.OnRadar(20, 300), true);
			Near(new Vector3(340, 20, 80), cam.position);
		}

		[Fact]
		public void WalkerFallsToTheGroundWalksAndJumps()
		{
			FPSWalker walker = null;
			// The walker starts at y 1 over the terrain, whose top is at 0, and lands within 30
			// frames.
			SecondPartScene.Load(b => walker = SecondPartScene.Make<CharacterController>("Walker", null, 150, 1, 150).gameObject.AddComponent<FPSWalker>());
			Host.Frames(30);
			Near(new Vector3(150, 0, 150), walker.transform.position);
			Input.SetAxis("Horizontal", 1); Host.Frames(10);
			Input.SetAxis("Horizontal", 0);
			Near(new Vector3(151.2f, 0, 150), walker.transform.position);
			Input.Set(KeyCode.Space, true); Host.Frame();
			Assert.True(walker.transform.position.y > 0.1f);
		}

		// J38
		[Fact]
		public void TowerButtonArmsOnlyOnceTheFactoryHasCountedATower()
		{
			ControlUnitsMassiv panel = null;
			GUIText count = null;
			SecondPartScene.Load(b =>
			{
				panel = b.main.gameObject.AddComponent<ControlUnitsMassiv>();
				panel.Radar = b.radar.gameObject;
				panel.TexMaterial = new Material("Tower");
				panel.GroundMaterial = new Material("Ground");
				count = SecondPartScene.Make<GUIText>("GUITower");
				b.Factory(100, 100, 2, side: 1).UnitRed = SecondPartScene.UnitPrefab("TowerRedPower", "my");
			});
			var button = new Vector3(530, 150);
			// Before the factory has counted a tower, a press on the button does not arm building
			// and leaves the material cyan.
			Mouse(button, true);
			Assert.Equal("0", count.text);
			Assert.False(panel.TowerBuild);
			Assert.Equal(Color.cyan, panel.TexMaterial.GetColor("_EmisColor"));
			Mouse(button, false);
			// With a 2-second cooldown, 2.5 s count one tower for the panel, but no "my" unit
			// appears on the field.
			Wait(2.5f);
			Assert.Equal(1, panel.TowerCount);
			Assert.Empty(GameObject.FindGameObjectsWithTag("my"));
			// With a tower counted, the press arms building and shows the count; the colour turns
			// red a frame later.
			Mouse(button, true);
			Assert.True(panel.TowerBuild);
			Assert.Equal("1", count.text);
			Host.Frame();
			Assert.Equal(Color.red, panel.TexMaterial.GetColor("_EmisColor"));
		}

		[Fact]
		public void RanksRallyPointTargetsAnimationsLinesAndPanelAnswerTheirStarts()
		{
			NextZnakOtl rank = null;
			PerenosTochki rally = null;
			Vehicle mine = null, enemy = null, other = null;
			TargetChange sensor = null, enemySensor = null;
			UnitAnimation soldier = null;
			Test lines = null;
			RotatePanel panel = null;
			var s = SecondPartScene.Load(b =>
			{
				rank = SecondPartScene.Make<MeshRenderer>("Rank").gameObject.AddComponent<NextZnakOtl>();
				rank.Znaki = SecondPartScene.Materials("Rank", 9);
				rally = SecondPartScene.Make<BoxCollider>("TochkaSbora", null, 60, 0, 140).gameObject.AddComponent<PerenosTochki>();
				rally.tag = "Tochka";
				mine = b.Unit("my", 70, 90); enemy = b.Unit("enemy", 75, 95); other = b.Unit("enemy", 80, 95);
				sensor = SecondPartScene.Make<TargetChange>("TargetChange", mine.transform);
				enemySensor = SecondPartScene.Make<TargetChange>("TargetChange", enemy.transform);
				var ring = sensor.gameObject.AddComponent<SphereCollider>();
				ring.isTrigger = true; ring.radius = 10;
				enemySensor.gameObject.AddComponent<SphereCollider>().radius = 5;
				mine.AutoChangeTarget = enemy.AutoChangeTarget = true;
				var animation = SecondPartScene.Make<Animation>("Soldier");
				foreach (var clip in new[] { "Idle_1Stand", "Run_Idle_1N", "Run_Rifle_1N" }) animation.AddClip(new AnimationClip { name = clip }, clip);
				soldier = animation.gameObject.AddComponent<UnitAnimation>();
				lines = b.main.gameObject.AddComponent<Test>();
				panel = SecondPartScene.Make<RotatePanel>("Panel");
			});
			Host.Frame();
			Assert.Same(rank.Znaki[0], rank.renderer.material);
			// Ten steps through nine materials stop at the last one, index 8, and do not wrap
			// around.
			for (int i = 0; i < 10; i++) rank.SendMessage("NextZvanie");
			Assert.Same(rank.Znaki[8], rank.renderer.material);

			Assert.Null(s.clicker.Tochka);
			// Just moving the pointer over the rally point's collider, with no press, hands it to
			// the clicker.
			Mouse(s.OnMain(60, 140));
			Assert.Same(rally.gameObject, s.clicker.Tochka);

			// Moving each sensor onto its unit's centre puts the enemy inside mine's trigger ring
			// of radius 10. After two frames each unit targets the other.
			sensor.transform.localPosition = enemySensor.transform.localPosition = Vector3.zero;
			Host.Frames(2);
			Assert.Same(enemy.gameObject, mine.target);
			Assert.Same(mine.gameObject, enemy.target);
			// With AutoChangeTarget off, a target cleared by hand stays null.
			mine.AutoChangeTarget = false; mine.target = null;
			Host.Frame();
			Assert.Null(mine.target);

			var animation = soldier.animation;
			animation.Play("Idle_1Stand");
			// From idle, run-fire does not change the clip; run switches from idle to the run
			// clip; run-fire from there still does not start the rifle clip.
			soldier.SendMessage("AnimationRunFire");
			Assert.True(animation.IsPlaying("Idle_1Stand"));
			soldier.SendMessage("AnimationRun");
			Assert.True(animation.IsPlaying("Run_Idle_1N") && !animation.IsPlaying("Idle_1Stand"));
			soldier.SendMessage("AnimationRunFire");
			Assert.False(animation.IsPlaying("Run_Rifle_1N"));

			// The line material is static and made on the first render; the second call reuses it.
			lines.SendMessage("OnPostRender");
			var material = Test.lineMaterial;
			Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
			lines.SendMessage("OnPostRender");
			Assert.Same(material, Test.lineMaterial);

			Near(new Vector3(0, 90, 0), panel.transform.eulerAngles);
		}
	}
}
