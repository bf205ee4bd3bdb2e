/*
 * Drives the battle scene frame by frame through xUnit tests built on HostTest. Every test builds
 * a scene with BattleScene.Load, adding buildings and units in its more callback. It then advances
 * the scene with Frames or the Until helper and asserts on labels, unit and building lists,
 * fraction stats, PlayerPrefs and Time.timeScale. Press and direct SendMessage calls play the part
 * of taps on tk2d buttons, and Pin holds a unit in place. PathEnd reads where a unit's last path
 * ends, which is how the tests tell which target the AI chose. Several tests seed
 * UnityEngine.Random first so that shots, rolls and spawns repeat between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

namespace Game.Tests
{
	/// <summary>The battle's waves and result (J22), combat (J23), unit AI (J24) and capturing (J25), in the
	/// scene of BattleScene.</summary>
	public class BattleTests : HostTest
	{
		/// <summary>
		/// Passed as the third argument of DamageUnit wherever a test deals damage directly rather
		/// than through a unit's shot.
		/// </summary>
		static readonly Vector3 NoShooter = new Vector3(-1000, -1000, -1000);

		/// <summary>
		/// Builds a throwaway tk2dButton aimed at target and sends it OnMouseUp, so the button
		/// dispatches messageName to the target. The button's GameObject is left in the scene.
		/// </summary>
		static void Press(GameObject target, string message)
		{
			var button = new GameObject("Button").AddComponent<tk2dButton>();
			button.targetObject = target;
			button.messageName = message;
			button.SendMessage("OnMouseUp");
		}

		/// <summary>Runs frames until done (at most max) and gives the texts the game wrote on the label on the way
		/// (the last one too when its building goes in that frame).</summary>
		static List<string> Until(BattleScene s, Func<bool> done, int max = 1500, tk2dTextMesh label = null)
		{
			// Holds the label's text after each frame, but only when it differs from the last
			// entry, so a countdown "5,5,4" is recorded as "5,4".
			var seen = new List<string>();
			// done is checked before each frame, so if it already holds, no frame runs and an
			// empty list comes back.
			for (int i = 0; i < max && !done(); i++)
			{
				s.Frames(1);
				// ReferenceEquals is used instead of Unity's overloaded == because that operator
				// reports a destroyed object as null. If the label's building is destroyed in this
				// frame, the last text is still read rather than skipped.
				if (!ReferenceEquals(label, null) && (seen.Count == 0 || seen[seen.Count - 1] != label.displayedText)) seen.Add(label.displayedText);
			}
			// Fails the test when max frames pass without done becoming true.
			Assert.True(done());
			return seen;
		}

		static Vector3 PathEnd(Component unit) { return unit.GetComponent<Seeker>().lastPath.endPoint; }
		/// <summary>
		/// A move speed of 0 keeps the unit where the test placed it, for example inside a trigger
		/// or within someone's range.
		/// </summary>
		static void Pin(Component unit) { unit.GetComponent<AIFollow>().moveSpeed = 0; }

		[Fact]
		public void AWholeBattleRunsFromItsSceneToTheResultWindow()
		{
			// A fixed seed makes the whole auto-played battle, with its shots and spawns, repeat
			// from run to run.
			Random.InitState(7);
			UnitSettings a = null, b = null;
			var s = BattleScene.Load(more: s =>
			{
				s.Neutral("Mine", new Vector3(10, -15, 0));
				a = s.Unit("A", new Vector3(0, -15, 2), hp: 1000, damage: 20);
				b = s.Unit("B", new Vector3(0, -15, -2), hp: 1000, damage: 20);
				// The attack manager is given the base's transform through BaseTrasnsform.
				s.Targets.gameObject.AddComponent<ManagerAtackBuildAI>().BaseTrasnsform = s.Base.transform;
			});
			s.Units.AutoPlay = true;
			// This waits for the whole battle to finish on its own, with up to 3000 frames for all
			// six waves and their fights.
			Until(s, () => s.Wave.DialogWindowsResalt.activeSelf, 3000);
			Assert.Equal("6/6", s.Wave.TextCountWave.displayedText);
			Assert.Equal("Victory", s.Wave.TextResoult.displayedText);
			Assert.Equal("WinAtack", PlayerPrefs.GetString("PlayerAtackStatus"));
			Assert.Equal("6", s.Wave.StatEnemy.Unit.displayedText);
			Assert.Equal("0", s.Wave.StatFriend.Unit.displayedText);
			// The single neutral Mine ends up in BuildMy as a friendly plant.
			Assert.True(Assert.Single(s.Units.BuildMy).GetComponent<PlantToUnit>().BuildFriend);
			Assert.True(s.Fraction.StatMy.Money > 0);
			Assert.Equal(s.Fraction.StatMy.Money.ToString(), s.Wave.StatFriend.Gold.displayedText);
			// Both friendly units took some damage during the fight.
			Assert.True(a.HP + b.HP < 2000);
			// Once the result window is up, the game is left paused.
			Assert.Equal(0f, Time.timeScale);
		}

		// J22
		[Fact]
		public void WavesComeOneAfterAnotherAndTheCountersFollowTheLists()
		{
			// The only building sits at z 30, away from everything, so nothing captures it and the
			// neutral count stays at 1.
			var s = BattleScene.Load(more: s => s.Neutral("Mine", new Vector3(0, -15, 30)));
			s.Frames(1);
			Assert.Equal("0/6", s.Wave.TextCountWave.displayedText);
			// The wave countdown starts at "2" before any wave has come.
			Assert.Equal("2", s.Wave.TextTime.displayedText);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Assert.Equal("0", s.Wave.TextCountArmyEnemy.displayedText);
			Assert.Equal("1", s.Wave.TextCountBuildNeutral.displayedText);
			Assert.Equal("0", s.Wave.TextCountBuildFriend.displayedText);
			s.Frames(110); // the count reads 2, 1, 0 a second apart: wave 1
			Assert.Equal("1/6", s.Wave.TextCountWave.displayedText);
			var first = Assert.Single(s.Units.allUnitsListEnemySolder);
			Assert.Equal("enemy", first.tag);
			Assert.Equal("1", s.Wave.TextCountArmyEnemy.displayedText);
			// 150 more frames bring the second wave, and its unit joins the enemy army count.
			s.Frames(150);
			Assert.Equal("2/6", s.Wave.TextCountWave.displayedText);
			Assert.Equal("2", s.Wave.TextCountArmyEnemy.displayedText);
			// Destroying a unit takes it out of the enemy list, and the counter follows on the
			// next frame.
			first.GetComponent<UnitSettings>().DestroyUnit();
			s.Frames(1);
			Assert.Equal("1", s.Wave.TextCountArmyEnemy.displayedText);
		}

		[Fact]
		public void TheWinWaitsForTheLastRaiderAndEnemyBuildingThenShowsVictoryOnce()
		{
			PlantToUnit camp = null;
			UnitSettings f = null;
			// timeWave 1 keeps the gap between waves short, so all six waves have arrived within
			// the 300 frames below.
			var s = BattleScene.Load(timeWave: 1, more: s =>
			{
				// The third argument false makes the camp an enemy building, which also has to
				// fall before the win.
				camp = s.Owned("Camp", new Vector3(0, -15, -30), false);
				f = s.Unit("F", new Vector3(20, -15, -30), range: 0);
			});
			s.Fraction.StatMy.Money = 40;
			s.Frames(300);
			Assert.Equal("6/6", s.Wave.TextCountWave.displayedText);
			// ToList copies the list, because each kill removes a raider from it while the loop
			// runs.
			foreach (var raider in s.Units.allUnitsListEnemySolder.ToList())
			{
				// The result window must still be shut before every kill, including the last one,
				// because the enemy camp still stands.
				Assert.False(s.Wave.DialogWindowsResalt.activeSelf);
				// DamageUnit returns true when the hit kills the unit.
				Assert.True(raider.GetComponent<UnitSettings>().DamageUnit(1000, -1, NoShooter));
				s.Frames(1);
			}
			Assert.False(s.Wave.DialogWindowsResalt.activeSelf);
			// Moving F onto the camp starts its capture, and the result waits until the camp is
			// gone.
			f.transform.position = camp.transform.position;
			Until(s, () => s.Wave.DialogWindowsResalt.activeSelf);
			// !camp relies on Unity's destroyed-object check.
			Assert.True(!camp);
			Assert.Equal("WinAtack", PlayerPrefs.GetString("PlayerAtackStatus"));
			Assert.Equal("Victory", s.Wave.TextResoult.displayedText);
			Assert.Equal("6", s.Wave.StatEnemy.Unit.displayedText);
			Assert.Equal("40", s.Wave.StatFriend.Gold.displayedText);
			Assert.False(s.Wave.Joy1.activeSelf || s.Panel.WindowsMerc.activeSelf);
			// Changing the enemy stat after the result window is up leaves the shown "6"
			// unchanged, so the result texts are written once.
			s.Fraction.StatEnemy.Unit = 99;
			s.Frames(5);
			Assert.Equal("6", s.Wave.StatEnemy.Unit.displayedText);
			Assert.Equal(0f, Time.timeScale);

			// LoadMap loads MainMap5, sets the time scale back to 1 and stores the tutorial skip
			// flag.
			Press(s.Wave.gameObject, "LoadMap");
			Assert.Equal(("MainMap5", 1f), (Application.loadedLevelName, Time.timeScale));
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
			// After all prefs are cleared, the LoadMapMain button of a fresh scene also sets the
			// skip flag again.
			PlayerPrefs.DeleteAll();
			Press(BattleScene.Load().Wave.gameObject, "LoadMapMain");
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Equal("Skip", PlayerPrefs.GetString("SkipTutorialBattle"));
		}

		// J23
		[Fact]
		public void AUnitShootsTheEnemiesInRangeAndEachKillCountsOnce()
		{
			// The seed fixes the shooter's random rolls, so both kills land within 300 frames.
			Random.InitState(1);
			UnitSettings a = null, e1 = null, e2 = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				a = s.Unit("A", new Vector3(0, -15, 0), damage: 20);
				e1 = s.Unit("E1", new Vector3(5, -15, 0), friendly: false, hp: 50, damage: 0);
				e2 = s.Unit("E2", new Vector3(5, -15, 3), friendly: false, hp: 95, damage: 0);
				// Both enemies are pinned so they stay in A's range while it fires.
				Pin(e1); Pin(e2);
			});
			var shooter = a.GetComponent<ShotingInTarget>();
			Until(s, () => !e1 && !e2, 300);
			// Each enemy adds exactly one kill and one enemy-unit stat, even though several shots
			// may reach a dying unit.
			Assert.Equal(2, shooter.Kills);
			Assert.Equal(2, s.Fraction.StatEnemy.Unit);
			Assert.Equal(5 + 9, s.Fraction.PointFraction);
			Assert.Empty(s.Units.allUnitsListEnemy);
			Assert.Empty(s.Units.allUnitsListEnemySolder);
			// Two kills move A up to rank 1, which raises its shot damage from 20 to 25, gives it
			// armour 10 and swaps its rank material.
			Assert.Equal(1, shooter.IDRanks);
			Assert.Equal(25, shooter.Damage);
			Assert.Equal(10, a.Armor);
			Assert.Equal("Rank1", a.Ranks.material.name);
			// Damaging a unit that is already dead returns false and leaves the stat and the
			// points as they were.
			Assert.False(e1.DamageUnit(100, -1, NoShooter));
			Assert.Equal(2, s.Fraction.StatEnemy.Unit);
			Assert.Equal(14, s.Fraction.PointFraction);
		}

		[Fact]
		public void RobotDeathsReachTheResultAndAnArmysDeadLeaveItsSave()
		{
			Random.InitState(1);
			UnitSettings e = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				// The army with ID_Fract 1 has 12 unit slots. Only slot 9 holds units: 3 robots.
				var army = new GameObject("Army_1").AddComponent<Armys>();
				army.ID_Fract = 1;
				var robot = BattleScene.UnitPrefab("Robot", s.Effect, type: UnitSettings.TypeUnits.Robot);
				army.Unit = Enumerable.Range(0, 12).Select(i => new Armys.Units { PrefabUnits = robot, CountUnits = i == 9 ? 3 : 0 }).ToArray();
				army.SpawnSolder = army.SpawnCar = army.SpawnTank = new[] { s.Side };
				army.SpawnRobot = new[] { s.Side, new GameObject("Far") { transform = { position = new Vector3(500, 0, 0) } } };
				// E is an enemy robot far off at z 60 with range 0, so it only feeds the enemy
				// robot stat when it is killed.
				e = s.Unit("E", new Vector3(0, -15, 60), friendly: false, range: 0);
				e.TypeUnit = UnitSettings.TypeUnits.Robot;
			});
			s.Frames(1);
			var placed = s.Units.allUnitsListMy.Select(g => g.GetComponent<UnitSettings>()).ToArray();
			Assert.Contains(placed, u => u.transform.position.x > 400);
			// This kills the first placed robot and the enemy robot E.
			Assert.True(placed[0].DamageUnit(1000, -1, NoShooter) && e.DamageUnit(1000, -1, NoShooter));
			// The second robot is removed with DestroyUnit, and the saved count of slot 9 drops
			// from 3 to 1.
			placed[1].DestroyUnit();
			Assert.Equal(1, PlayerPrefs.GetInt("Army_ID1_U_ID9CountUnits"));
			// Resoult is called directly. Each side's robot stat shows the one robot it lost.
			s.Wave.Resoult(1);
			Assert.Equal(("1", "1"), (s.Wave.StatEnemy.Robot.displayedText, s.Wave.StatFriend.Robot.displayedText));
		}

		[Fact]
		public void OnlyLearnedAbilitiesCanBeUsedAndAUseTurnsTheButtonsOff()
		{
			// Only Ability1 is marked learned in PlayerPrefs. Ability2 has no entry.
			PlayerPrefs.SetInt("Abylity_0_Ability1", 1);
			UnitSettings u = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				u = s.Unit("U", Vector3.zero, range: 0);
				u.ability = new GameObject("Ability1").AddComponent<tk2dButton>();
				u.ability2 = new GameObject("Ability2").AddComponent<tk2dButton>();
				(u.ability.targetObject, u.ability.messageName, u.ability.value_1) = (u.gameObject, "SetAbility", 1);
				(u.ability2.targetObject, u.ability2.messageName, u.ability2.value_1) = (u.gameObject, "SetAbility", 2);
				// Both abilities spawn the same Ally prefab, and money starts at 200.
				u.abilitySet = u.abilitySet2 = BattleScene.UnitPrefab("Ally", s.Effect);
				s.Fraction.money = 200;
			});
			s.Frames(1);
			// Pressing the unlearned second ability does nothing, so money stays at 200.
			u.ability2.SendMessage("OnMouseUp");
			Assert.Equal(200f, s.Fraction.money);
			// The learned first ability costs 50, and after one use both buttons are disabled.
			u.ability.SendMessage("OnMouseUp");
			Assert.Equal(150f, s.Fraction.money);
			Assert.False(u.ability.enabled || u.ability2.enabled);
		}

		[Fact]
		public void DamageIsCutByArmourAndTheRicochetRollCanStopIt()
		{
			Random.InitState(3);
			UnitSettings u = null, f = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				u = s.Unit("U", new Vector3(0, -15, 0), friendly: false, range: 0);
				u.Armor = 20;
				f = s.Unit("F", new Vector3(0, -15, 20), hp: 10, range: 0);
			});
			s.Frames(1);
			// A hit of 50 against armour 20 takes HP to 60. The call returns false because the
			// unit lives.
			Assert.False(u.DamageUnit(50, -1, NoShooter));
			Assert.Equal(60, u.HP);
			// With armour -50, the same hit of 50 takes HP from 60 to 10.
			u.Armor = -50;
			u.DamageUnit(50, -1, NoShooter);
			Assert.Equal(10, u.HP);
			// A second argument of 100 stops every one of the 100 hits, so HP stays at 10.
			for (int i = 0; i < 100; i++) u.DamageUnit(50, 100, NoShooter);
			Assert.Equal(10, u.HP);
			u.Armor = 0;
			// Armour 0 and a huge HP let 2000 one-point hits run under an argument of 30. The loss
			// stays between 1250 and 1510, so some but not all hits are stopped.
			u.HP = 1e6f;
			for (int i = 0; i < 2000; i++) u.DamageUnit(1, 30, NoShooter);
			Assert.InRange(1e6f - u.HP, 1250, 1510);

			// Killing a friendly unit with no shooter counts in StatMy.Unit only. It adds no enemy
			// stat and no fraction points.
			Assert.True(f.DamageUnit(20, -1, NoShooter));
			Assert.Equal(1, s.Fraction.StatMy.Unit);
			Assert.Equal(0, s.Fraction.StatEnemy.Unit);
			Assert.Equal(0, s.Fraction.PointFraction);
		}

		[Fact]
		public void ShotsComeInClipsBulletsFlyToWhereTheTargetWasAndBlastsHurtWhoStaysInside()
		{
			Random.InitState(5);
			UnitSettings gunner = null, target = null;
			AIAnimation legs = null;
			BulletOskl blast = null;
			var boom = Host.Prefab("Boom", g => g.tag = "Boom");
			var bullet = Host.Prefab("Bullet", g => g.AddComponent<Bullet>().Explos = boom.transform);
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				// A neutral building sits under the gunner with a capture time of 1000, so its
				// capture does not finish during the test.
				s.Neutral("Post", new Vector3(8, -15, 0)).Acq_Time = 1000;
				gunner = s.Unit("Gunner", new Vector3(8, -15, 0), friendly: false, damage: 1);
				var sit = gunner.GetComponent<ShotingInTarget>();
				// Clips of 2 shots, 2 s of reloading and 0.1 s between shots. The exact HP checks
				// at 285 and 287 show no shot is stopped.
				sit.Cage = 2; sit.RechargeTime = 2; sit.TimeShoot = 0.1f; sit.PercentRicochet = -1;
				sit.Bullet = bullet;
				sit.Muzzle01_Shoot = BattleScene.Child(gunner.gameObject, "Muzzle").transform;
				sit.Muzzle01_Shoot.gameObject.AddComponent<PackedSprite>();
				target = s.Unit("Target", new Vector3(0, -15, 0), hp: 1e6f, range: 0);
				Pin(target);
				var go = new GameObject("Blast");
				go.transform.position = new Vector3(0, -15, -60);
				blast = go.AddComponent<BulletOskl>();
				blast.RadOskl = BattleScene.Trigger(go, 0);
				blast.Distance = 4;
				new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				legs = target.gameObject.AddComponent<AIAnimation>();
				legs.runAudio = target.gameObject.AddComponent<AudioSource>();
				var anim = target.gameObject.AddComponent<Animation>();
				foreach (var clip in new[] { "Idle", "Idle_Shoot", "Run" }) anim.AddClip(new AnimationClip(), clip);
			});
			var move = gunner.GetComponent<AIFollow>();
			Until(s, () => GameObject.Find("Bullet(Clone)") != null, 100);
			var flying = GameObject.Find("Bullet(Clone)").GetComponent<Bullet>();
			var aim = target.transform.position;
			// The bullet keeps the target's position at the moment it was fired.
			Assert.Equal(aim, flying.PositionTarget);
			// While firing, the gunner's move speed is 0.
			Assert.Equal(0, move.moveSpeed);
			// The target is moved away mid-flight, yet the single explosion appears at the old aim
			// point.
			target.transform.position = new Vector3(0, -15, -5);
			Until(s, () => !flying, 50);
			Assert.Equal(aim, Assert.Single(GameObject.FindGameObjectsWithTag("Boom")).transform.position);

			s.Frames(50); // a clip of 2 shots, then 2 s of reloading
			Assert.Equal(1e6f - 2 * 5, target.HP);
			s.Frames(60);
			Assert.Equal(1e6f - 4 * 5, target.HP);
			// Once the target is moved out of range at z -30, the gunner's speed returns to
			// moveSpeedBase.
			target.transform.position = new Vector3(0, -15, -30);
			s.Frames(100);
			Assert.Equal(move.moveSpeedBase, move.moveSpeed);

			Assert.Equal(4, blast.RadOskl.radius);
			// The target is placed 2 units from the blast centre, inside radius 4. Over the next 3
			// frames it loses 30 HP.
			target.transform.position = new Vector3(0, -15, -62);
			s.Frames(1);
			float hp = target.HP;
			s.Frames(3);
			Assert.Equal(hp - 30, target.HP);

			// At speed 3 the Run clip and the run audio play.
			legs.SendMessage("SetSpeed", 3f);
			Assert.True(target.animation.IsPlaying("Run"));
			Assert.True(legs.runAudio.isPlaying);
			// With shoot set and speed 0, Idle_Shoot plays instead.
			legs.shoot = true;
			legs.SendMessage("SetSpeed", 0f);
			Assert.True(target.animation.IsPlaying("Idle_Shoot"));
			// Placed far off at z 500, the target plays neither animation nor audio at speed 3.
			target.transform.position = new Vector3(0, -15, 500);
			legs.SendMessage("SetSpeed", 3f);
			Assert.False(target.animation.isPlaying || legs.runAudio.isPlaying);
		}

		// J24
		[Fact]
		public void AutoPlayedUnitsTakeTheNearestNeutralBuildingsThenTheEnemys()
		{
			NeutralBuildToWar near = null, far = null;
			PlantToUnit camp = null;
			UnitSettings a = null, tower = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				near = s.Neutral("Near", new Vector3(10, -15, 0));
				far = s.Neutral("Far", new Vector3(10, -15, 20));
				// A capture time of 1 lets A finish each neutral building quickly and move on.
				near.Acq_Time = far.Acq_Time = 1;
				camp = s.Owned("Camp", new Vector3(-20, -15, 20), false);
				a = s.Unit("A", new Vector3(0, -15, 0), range: 0);
				tower = s.Unit("Tower", new Vector3(0, -15, -5), range: 0);
				tower.TypeUnit = UnitSettings.TypeUnits.Tower;
			});
			// No target is chosen before AutoPlay is switched on.
			s.Frames(2);
			Assert.Null(a.lastObject);
			s.Units.AutoPlay = true;
			s.Frames(1);
			// With AutoPlay on, A picks the nearer neutral building, and its path ends there.
			Assert.Same(near.gameObject, a.lastObject);
			Assert.Equal(near.transform.position, PathEnd(a));
			// The tower picks the same target but gets no path.
			Assert.Same(near.gameObject, tower.lastObject);
			Assert.Null(tower.GetComponent<Seeker>().lastPath);
			// Once Near is taken, A turns to Far, and then to the enemy camp.
			Until(s, () => a.lastObject == far.gameObject);
			Assert.Equal(far.transform.position, PathEnd(a));
			Until(s, () => a.lastObject == camp.gameObject);
			Assert.Equal(camp.transform.position, PathEnd(a));
		}

		[Fact]
		public void EnemiesTakeNeutralThenPlayerBuildingsAndRushTheBaseAfterTheLastWave()
		{
			NeutralBuildToWar post = null;
			PlantToUnit farm = null;
			UnitSettings e = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				post = s.Neutral("Post", new Vector3(20, -15, 0));
				post.Acq_Time = 1;
				farm = s.Owned("Farm", new Vector3(0, -15, 20), true);
				e = s.Unit("E", new Vector3(30, -15, 0), friendly: false, range: 0);
			});
			s.Frames(1);
			// The enemy goes to the neutral post first. After capturing it, it turns to the
			// player's farm.
			Assert.Same(post.gameObject, e.lastObject);
			Assert.Equal(post.transform.position, PathEnd(e));
			Until(s, () => e.lastObject == farm.gameObject);
			Assert.Equal(farm.transform.position, PathEnd(e));

			// With no buildings at all, the enemy is set to ZahvatBase and its path ends at the
			// player's base.
			s = BattleScene.Load(timeWave: 100, more: s => e = s.Unit("E", new Vector3(30, -15, 0), friendly: false, range: 0));
			s.Frames(1);
			Assert.True(e.ZahvatBase);
			Assert.Equal(s.Base.transform.position, PathEnd(e));

			// levelMap -4 gives a single wave, and its raider heads for the base even though a
			// neutral post exists.
			s = BattleScene.Load(levelMap: -4, timeWave: 1, more: s => s.Neutral("Post", new Vector3(30, -15, 0)));
			s.Frames(2);
			Assert.Equal("1/1", s.Wave.TextCountWave.displayedText);
			var raider = Assert.Single(s.Units.allUnitsListEnemy);
			Assert.Equal(s.Base.transform.position, PathEnd(raider.transform));

			s = BattleScene.Load(timeWave: 100, more: s =>
			{
				// In this battle type, the enemy's path end stays within 30 units of the hero's
				// spot at the origin on each of the 20 frames.
				s.Wave.ClearBatlleGameType = true;
				s.Hero.transform.position = new Vector3(0, -15, 0);
				e = s.Unit("E", new Vector3(100, -15, 0), friendly: false, range: 0);
			});
			for (int i = 0; i < 20; i++)
			{
				s.Frames(1);
				Assert.InRange(PathEnd(e).x, -30, 30);
				Assert.InRange(PathEnd(e).z, -30, 30);
			}
		}

		[Fact]
		public void TheAttackManagerSendsNeighboursToDifferentNeutralBuildings()
		{
			NeutralBuildToWar n1 = null, n2 = null;
			UnitSettings e1 = null, e2 = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				n1 = s.Neutral("N1", new Vector3(0, -15, 0));
				n2 = s.Neutral("N2", new Vector3(0, -15, 20));
				e1 = s.Unit("E1", new Vector3(60, -15, 5), friendly: false, range: 0);
				e2 = s.Unit("E2", new Vector3(60, -15, 6), friendly: false, range: 0);
				// Both enemies start next to each other, far from the two neutral buildings.
				s.Targets.gameObject.AddComponent<ManagerAtackBuildAI>().LevelStrong = 0.5f;
			});
			s.Frames(2);
			// Two frames in, E2 is also sent to N1.
			Assert.Equal(n1.transform.position, PathEnd(e2));
			// After 80 frames the manager has split them, with E1 on N1 and E2 on N2.
			s.Frames(80);
			Assert.Equal(n1.transform.position, PathEnd(e1));
			Assert.Equal(n2.transform.position, PathEnd(e2));
			var paths = new HashSet<Pathfinding.Path>();
			// Counts the distinct path objects E1 holds across 150 frames.
			for (int i = 0; i < 150; i++, s.Frames(1)) paths.Add(e1.GetComponent<Seeker>().lastPath);
			Assert.Equal(1 + 3, paths.Count); // its path, then one send a run: a run over both units takes a second
		}

		// J25
		[Fact]
		public void ANeutralBuildingHeldByOneUnitCountsDownAndBecomesItsPlant()
		{
			NeutralBuildToWar mine = null;
			UnitSettings a = null, e = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				mine = s.Neutral("Mine", new Vector3(0, -15, 0), resources: 700);
				mine.ID_Build = 4;
				a = s.Unit("A", new Vector3(0, -15, 1), range: 0);
				a.ZahvatBuild = true;
				// A is set up as already capturing the mine.
				a.lastObject = mine.gameObject;
				e = s.Unit("E", new Vector3(1, -15, 0), friendly: false, range: 0);
			});
			var label = mine.Acq_Time_Text;
			s.Frames(1);
			var seen = new List<string> { label.displayedText };
			// A is the invader, and the enemy E inside is not capturing.
			Assert.Same(a.gameObject, mine.Invader);
			Assert.False(e.ZahvatBuild);
			seen.AddRange(Until(s, () => label.displayedText == "3", label: label));
			// Moving A out ends its capture. The countdown restarts from 5, and the building ends
			// up with the enemy side.
			a.transform.position = new Vector3(0, -15, -10);
			s.Frames(1);
			seen.Add(label.displayedText);
			Assert.False(a.ZahvatBuild);
			seen.AddRange(Until(s, () => !mine, label: label));
			// Repeats are collapsed, keeping the first entry, so the two countdowns read 5 to 3
			// and then 5 to 0.
			Assert.Equal(new[] { "5", "4", "3", "5", "4", "3", "2", "1", "0" }, seen.Where((t, i) => i == 0 || seen[i - 1] != t));
			Assert.Equal(-1, mine.Acq_Time_Show);
			Assert.Equal(Color.red, label.color);
			Assert.Empty(s.Units.BuildNeutral);
			// The new plant belongs to the enemy, so only its enemy plane is active.
			var plant = Assert.Single(s.Units.BuildEnemy).GetComponent<PlantToUnit>();
			Assert.False(plant.BuildFriend);
			Assert.Equal((700, 700, 4), (plant.ResourceCountWas, plant.ResourceCountNow, plant.ID_Build));
			Assert.False(plant.PlaneMy.activeSelf);
			Assert.True(plant.PlaneEnemy.activeSelf);
		}

		[Fact]
		public void AUnitStillInsideTakesOverTheCaptureWhenTheInvaderDies()
		{
			NeutralBuildToWar mine = null; UnitSettings a = null, b = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				mine = s.Neutral("Mine", new Vector3(0, -15, 0));
				a = s.Unit("A", new Vector3(0, -15, 1), range: 0);
				b = s.Unit("B", new Vector3(1, -15, 0), range: 0);
			});
			// A becomes the invader. When it dies, B, still inside, takes over within 5 frames.
			s.Frames(5);
			Assert.Same(a.gameObject, mine.Invader);
			a.DamageUnit(1000, -1, NoShooter);
			s.Frames(5);
			Assert.Same(b.gameObject, mine.Invader);
			// Once B leaves, only the crate remains inside. After 320 frames the mine still stands
			// and shows "5".
			Crate(mine);
			b.transform.position = new Vector3(0, -15, -10);
			s.Frames(320);
			Assert.True(mine && mine.Acq_Time_Text.displayedText == "5");
		}

		/// <summary>An object with a body but off layer 9, left inside the building's trigger.</summary>
		static void Crate(Component at)
		{
			var go = new GameObject("Crate");
			go.transform.position = at.transform.position;
			go.AddComponent<SphereCollider>();
			go.AddComponent<Rigidbody>();
		}

		[Fact]
		public void APlantTakenByTheOtherSideTurnsNeutralAndAUnitPostGivesAUnit()
		{
			PlantToUnit farm = null;
			UnitSettings guard = null, e = null, r = null;
			NeutralToWarUnit depot = null;
			var recruit = BattleScene.UnitPrefab("Recruit", null);
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				farm = s.Owned("Farm", new Vector3(0, -15, 0), true);
				farm.ResourceCountNow = 300;
				farm.ID_Build = 2;
				guard = s.Unit("Guard", new Vector3(0, -15, 1), range: 0);
				guard.ZahvatBuild = true;
				guard.lastObject = farm.gameObject;
				e = s.Unit("E", new Vector3(1, -15, 0), friendly: false, range: 0);
				// The pinned enemy E inside the farm starts taking it over.
				Pin(e);
				var go = new GameObject("Depot");
				go.transform.position = new Vector3(0, -15, 40);
				BattleScene.Trigger(go, 3);
				depot = go.AddComponent<NeutralToWarUnit>();
				depot.Acq_Time = 2;
				depot.Acq_Time_Text = BattleScene.Text("CaptureTime", go);
				depot.Rot = BattleScene.Child(go, "Plane").AddComponent<RotatePlane>();
				depot.EffectBuild = s.Effect;
				depot.NeutralToWar = recruit;
				r = s.Unit("R", go.transform.position, range: 0);
			});
			// Two frames in, the guard has stopped capturing and the farm is disabled.
			s.Frames(2);
			Assert.False(guard.ZahvatBuild);
			Assert.False(farm.enabled);
			// With only a crate inside and R moved out, the depot stays up and shows "2" after 120
			// frames.
			Crate(depot);
			r.transform.position = new Vector3(20, -15, 40);
			s.Frames(120);
			Assert.True(depot && depot.Acq_Time_Text.displayedText == "2");
			// R returns, the count runs 2, 1 and the depot goes.
			r.transform.position = depot.transform.position;
			var seen = Until(s, () => !depot, label: depot.Acq_Time_Text);
			Assert.Equal(new[] { "2", "1" }, seen.Distinct());
			// The depot produces a friendly Recruit that is listed with the player's units. The
			// depot leaves the neutral list.
			var unit = s.Units.allUnitsList.Select(g => g.GetComponent<UnitSettings>()).Single(u => u.name == "Recruit(Clone)");
			Assert.True(unit.FriendlyUnit && !unit.DestroyInfoToArmy);
			Assert.Contains(unit.gameObject, s.Units.allUnitsListMy);
			Assert.DoesNotContain(depot.gameObject, s.Units.BuildNeutral);

			var label = farm.GetComponent<WorkBuildToNeutral>().Acq_Time_Text;
			var inside = e.transform.position;
			// With E moved out, the farm is enabled again and its label reads "5".
			e.transform.position = new Vector3(20, -15, 0);
			s.Frames(160);
			Assert.True(farm.enabled);
			Assert.Equal("5", label.displayedText);
			// E returns, and within 400 frames the farm is gone and a neutral building has
			// replaced it.
			e.transform.position = inside;
			Until(s, () => !farm, 400);
			Assert.Empty(s.Units.BuildMy);
			var back = Assert.Single(s.Units.BuildNeutral).GetComponent<NeutralBuildToWar>();
			Assert.Equal((300, 2), (back.ResourceCountNow, back.ID_Build));
		}

		[Fact]
		public void ControlledBuildingsChangeOwnerByTheirCaptureScore()
		{
			ControllerBuild factory = null;
			Capture_Build outpost = null;
			UnitSettings a = null, e = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				factory = s.Factory("Factory", new Vector3(0, -15, 0));
				var go = new GameObject("Outpost");
				go.transform.position = factory.transform.position;
				BattleScene.Trigger(go, 3);
				outpost = go.AddComponent<Capture_Build>();
				// The outpost is linked to the factory and shares its rotating plane.
				outpost.CB = factory;
				outpost.Rot = factory.Capture.Rot;
				outpost.EffectBuild = s.Effect;
				a = s.Unit("A", new Vector3(0, -15, 0), range: 0);
				e = s.Unit("E", new Vector3(0, -15, 40), friendly: false, range: 0);
				Pin(e);
			});
			var built = new[] { "Factory", "Outpost" };
			// A alone inside makes both buildings Friend, and both move to BuildMy.
			Until(s, () => factory.proprietresses == "Friend" && outpost.OffBuild == "Friend", 400);
			Assert.Equal(built, s.Units.BuildMy.Select(g => g.name).OrderBy(n => n));
			Assert.Empty(s.Units.BuildNeutral);
			Assert.True(factory.PSFirend.activeSelf && factory.ReleaseProduct.Time_Text.gameObject.activeSelf);
			Assert.False(factory.PSNeutral.activeSelf);

			// A leaves and E enters. Both buildings first turn Neutral, then Enemy.
			a.transform.position = new Vector3(0, -15, -40);
			e.transform.position = factory.transform.position;
			Until(s, () => factory.proprietresses == "Neutral" && outpost.OffBuild == "Neutral", 600);
			Assert.Empty(s.Units.BuildMy);
			Assert.Equal(built, s.Units.BuildNeutral.Select(g => g.name).OrderBy(n => n));
			Until(s, () => factory.proprietresses == "Enemy" && outpost.OffBuild == "Enemy", 400);
			Assert.Equal(built, s.Units.BuildEnemy.Select(g => g.name).OrderBy(n => n));
			Assert.True(factory.PSEnemy.activeSelf);
		}

		[Fact]
		public void AnEnemyHoldingThePlayersBaseEndsTheBattleInDefeat()
		{
			UnitSettings e = null, g = null;
			BuildCreateUnits hangar = null;
			var s = BattleScene.Load(timeWave: 100, more: s =>
			{
				var at = s.Base.transform.position;
				// E sits 1 unit from the base and is pinned there.
				e = s.Unit("E", at + new Vector3(0, 0, -1), friendly: false, range: 0);
				Pin(e);
				g = s.Unit("G", at + new Vector3(0, 0, 2.5f), range: 0);
				g.ZahvatBuild = true;
				g.lastObject = s.Base;
				new GameObject("UnitCreateManager").AddComponent<UnitCreateManager>();
				var go = new GameObject("Hangar");
				go.transform.position = at + new Vector3(0, 0, 5);
				BattleScene.Trigger(go, 3);
				var timer = BattleScene.Child(go, "Timer");
				timer.AddComponent<TextMesh>();
				timer.AddComponent<MeshRenderer>();
				hangar = go.AddComponent<BuildCreateUnits>();
			});
			var capture = s.Base.GetComponent<BaseBuildToEnemy>();
			s.Frames(1);
			Assert.False(g.ZahvatBuild);
			Assert.Same(e.gameObject, capture.Invader);
			// E leaves at "3", and 160 frames later the base's count is back at "5".
			Until(s, () => capture.Acq_Time_Text.displayedText == "3");
			var inside = e.transform.position;
			e.transform.position = new Vector3(0, -15, 40);
			s.Frames(160);
			Assert.Equal("5", capture.Acq_Time_Text.displayedText);
			// By then the hangar counts for Red. Its timer shows CapturingRed, which is above 150
			// with Blue at 0, and is coloured red.
			Assert.Equal("Red", hangar.WhoBuild);
			Assert.Equal(hangar.CapturingRed.ToString(), hangar.TimerBuild.text);
			Assert.True(hangar.CapturingRed > 150 && hangar.CapturingBlue == 0);
			Assert.Equal(Color.red, hangar.TimerBuild.renderer.material.color);

			e.transform.position = inside;
			// With E back inside, the count runs from 5 to 0 without a gap and the result window
			// opens.
			var seen = Until(s, () => s.Wave.DialogWindowsResalt.activeSelf, 400, capture.Acq_Time_Text);
			Assert.Equal(new[] { "5", "4", "3", "2", "1", "0" }, seen);
			Assert.Equal("LostAtack", PlayerPrefs.GetString("PlayerAtackStatus"));
			Assert.Equal("Defeat", s.Wave.TextResoult.displayedText);
			// The base is destroyed one frame after the defeat is shown.
			s.Frames(1);
			Assert.True(!s.Base);
		}
	}
}
