/*
 * Checks the campaign map and battle-scene faction rules on maps described with MapScene. Each
 * test lists factions and lands and calls Load to build the scene and run its first frame. It then
 * presses buttons, clicks lands or reloads levels, and reads fields, PlayerPrefs and text meshes.
 * Faction 1 is the player, saved under ST_ID1 keys, and battle tests use the FractionSettingsLite
 * that Battle makes. Seeding UnityEngine.Random makes the rolls repeatable. Application.LoadLevel
 * rebuilds the map from the same description, and Build refills Lands and Fractions, so after
 * every load they point at the newest objects.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests : HostTest
	{
		// A battle scene's "Fraction_1": FractionSettingsLite with its labels and army window.
		static FractionSettingsLite Battle()
		{
			// Named Fraction_1 with ID 1 so it reads the player's save. FillTexts gives each label
			// a mesh, and WindowsArmy is a bare object whose x position the tests read.
			var lite = Make<FractionSettingsLite>("Fraction_1");
			lite.ID = 1;
			FillTexts(lite);
			lite.WindowsArmy = new GameObject("WindowsArmy");
			return lite;
		}

		/// <summary>
		/// The portrait button was wired by MapScene to send SetFractDialog to its faction.
		/// </summary>
		static void Portrait(FractionSettings f) { f.FractPictures.GetComponent<tk2dButton>().SendMessage("OnMouseUp"); }

		[Fact]
		public void FactionLoadsItsSaveScansItsLandsAndShowsTheTopBar()
		{
			// The save holds level 2 and 300 money but no mineral. The faction is expected to
			// start at 100 mineral and write that value back.
			PlayerPrefs.SetInt("ST_ID1LevelFraction", 2);
			PlayerPrefs.SetFloat("ST_ID1money", 300);
			// Land 1 is the player's capital, land 3 belongs to faction 2, and faction 3 owns no
			// land.
			var map = new MapScene().Faction(1).Faction(2).Faction(3)
				.Land(1, 1, set: l => l.capital = true).Land(2, 1).Land(3, 2).Load();
			var p = map.Player;
			// The player's land list holds exactly lands 1 and 2, in that order.
			Assert.Equal(new[] { map.Lands[1], map.Lands[2] }, p._LandParts);
			Assert.Equal(5f, p.count_attacks);
			Assert.Equal(100f, p.mineral);
			Assert.Equal(100f, PlayerPrefs.GetFloat("ST_ID1mineral"));
			Assert.Equal("300", p.TextMoney.displayedText);
			Assert.Equal("100", p.TextMineral.displayedText);
			Assert.Equal("2", p.TextLevel.displayedText);
			// A faction with no land has its portrait blackened and its button disabled. Faction 2
			// still holds land 3, so it stays white.
			var lost = map.Fractions[3].FractPictures;
			Assert.Equal(Color.black, lost.GetComponent<tk2dSprite>().color);
			Assert.False(lost.GetComponent<tk2dButton>().enabled);
			Assert.Equal(Color.white, map.Fractions[2].FractPictures.GetComponent<tk2dSprite>().color);
		}

		[Fact]
		public void FreeMoneyFreeMineralsAndTheVoteAwardAreAddedAndSaved()
		{
			var map = new MapScene().Faction(1).Land(1, 1).Load();
			var p = map.Player;
			float money = p.money, mineral = p.mineral;
			// FreeMoney adds 500 and FreeMinerals adds 3000. The two SetAwardVoid presses then add
			// 1000 money and 5000 mineral in total and set Voited.
			MapScene.Press(p, "FreeMoney");
			MapScene.Press(p, "FreeMinerals");
			Assert.Equal(money + 500, p.money);
			Assert.Equal(mineral + 3000, p.mineral);
			MapScene.Press(p, "SetAwardVoid");
			MapScene.Press(p, "SetAwardVoid");
			Assert.Equal(money + 1500, p.money);
			Assert.Equal(mineral + 8000, PlayerPrefs.GetFloat("ST_ID1mineral"));
			Assert.Equal("YES", PlayerPrefs.GetString("Voited"));
			// The top-bar money text shows the new total.
			Assert.Equal((money + 1500).ToString(), p.TextMoney.displayedText);
		}

		[Fact]
		public void BattleFactionLevelsUpAtItsThresholdAndStopsAt16()
		{
			FractionSettingsLite lite = null;
			Host.LoadScene("Battle_1", () => lite = Battle());
			Host.Frame();
			// A fresh level-1 battle faction has 4 attacks and needs 3600 points for its next
			// level.
			Assert.Equal(4f, lite.count_attacks);
			Assert.Equal(3600, lite.NextLevelPointFraction);
			// 3599 points stays one short (1, 3599/3600). One more point reaches the threshold, so
			// level 2 starts at 0 points.
			lite.SetPoints(3599);
			Assert.Equal("1", lite.LevelGui.displayedText);
			Assert.Equal("3599/3600", lite.PointGui.displayedText);
			lite.SetPoints(1);
			Assert.Equal(2, lite.LevelFraction);
			Assert.Equal(0, lite.PointFraction);
			// Level 2 needs 8400, so its last point brings level 3. PointFractionAll counts every
			// point: 3600 + 8400 = 12000.
			lite.SetPoints(8399);
			Assert.Equal("8399/8400", lite.PointGui.displayedText);
			lite.SetPoints(1);
			Assert.Equal(3, lite.LevelFraction);
			Assert.Equal(12000, lite.PointFractionAll);

			// FirstStart "false" makes the scene read the save: level 15, and money 12.1, which is
			// shown as 13.
			PlayerPrefs.SetString("FirstStart", "false");
			PlayerPrefs.SetInt("ST_ID1LevelFraction", 15);
			PlayerPrefs.SetFloat("ST_ID1money", 12.1f);
			Host.LoadScene("Battle_1", () => lite = Battle());
			Host.Frame();
			Assert.Equal("13", lite.GoldGui.displayedText);
			// A large award takes level 15 to 16, where the bar reads 0/0. Further points leave
			// both the field and the saved level at 16.
			lite.SetPoints(453000);
			Assert.Equal("16", lite.LevelGui.displayedText);
			Assert.Equal("0/0", lite.PointGui.displayedText);
			lite.SetPoints(10000000);
			Assert.Equal(16, lite.LevelFraction);
			Assert.Equal(16, PlayerPrefs.GetInt("ST_ID1LevelFraction"));

			// Successive presses move the army window between x 582 and x 5820.
			MapScene.Press(lite, "ShowWindowsArmy");
			Assert.Equal(582f, lite.WindowsArmy.transform.position.x);
			MapScene.Press(lite, "ShowWindowsArmy");
			Assert.Equal(5820f, lite.WindowsArmy.transform.position.x);
		}

		[Fact]
		public void LandStartsFromItsBaseWithItsIconColourAndAttackCountdown()
		{
			// Declared first so the land setters can use map.Fractions[1]. Build runs them only
			// after the factions exist.
			var map = new MapScene();
			map.Faction(1).Faction(2)
				.Land(1, 1, set: l => l.Base_MoneyNalog = 30)
				.Land(2, 2)
				.Land(3, 2, set: l => l.Base_food_b = l.Base_energy_b = l.Base_mineral_b = l.Base_technology_b = true)
				.Land(4, 2, set: l => { l.AtackEnemy = true; l.FractAtack = map.Fractions[1]; })
				.Land(5, 2, set: l => { l.AtackEnemy = true; l.FractAtack = map.Fractions[1]; l.NumberMovesDelivery = 1; })
				.Load();
			LandPartSettings player = map.Lands[1], plain = map.Lands[2], attacked = map.Lands[4];
			// Land 1's Now_Money comes from its Base_MoneyNalog of 30, and land 2's food from its
			// base.
			Assert.Equal(30f, player.Now_Money);
			Assert.Equal(plain.Base_food, plain.Now_food);
			// A land without base flags shows the money icon. Land 3, with four base flags, shows
			// the rich icon, and no food icon is made.
			Assert.Equal("Icon_money(Clone)", plain.IconThisResource.name);
			Assert.Equal("Icon_rich(Clone)", map.Lands[3].IconThisResource.name);
			Assert.Null(GameObject.Find("Icon_food(Clone)"));
			// The player's lands are drawn red; other lands take their owner's colour, Colours[2]
			// for faction 2.
			Assert.Equal(Color.red, player.GetComponent<tk2dSprite>().color);
			Assert.Equal(MapScene.Colours[2], plain.GetComponent<tk2dSprite>().color);

			// Loading the map with an attack on uses one move of its countdown, then the land pulses.
			Assert.Equal(2, attacked.NumberMovesDelivery);
			// Land 4's countdown shows 2. Land 5 started at 1, so it ran out on load: the land
			// went to faction 1 and its counter is hidden.
			Assert.True(attacked.OAtackCount.activeSelf);
			Assert.Equal("2", attacked.TAtackCount.displayedText);
			Assert.Same(map.Player, map.Lands[5].Fract);
			Assert.False(map.Lands[5].OAtackCount.activeSelf);
			// After 20 frames the attacked land's colour lies between its owner's and the
			// attacker's colours, at the land's own timelerp.
			Host.Frames(20);
			var colour = attacked.GetComponent<tk2dSprite>().color;
			Assert.NotEqual(MapScene.Colours[2], colour);
			Assert.Equal(Color.Lerp(MapScene.Colours[2], MapScene.Colours[1], attacked.timelerp), colour);
			Assert.False(plain.OAtackCount.activeSelf);
		}

		[Fact]
		public void ClickingALandFillsItsPanelAndTheAttackButtonStartsItsBattle()
		{
			// Player level 2 against level-4 faction 2 is expected to give 25% to 75%; against
			// level-2 faction 3 it gives 50/50.
			var map = new MapScene().Faction(1, f => f.LevelFraction = 2).Faction(2, f => f.LevelFraction = 4).Faction(3, f => f.LevelFraction = 2)
				.Land(1, 1, new[] { 2 }).Land(2, 2, new[] { 1 }).Land(3, 3).Load();
			var panel = map.Panel;
			// Click maps the land's world position to the screen, then presses and releases the
			// mouse over two frames.
			map.Click(map.Lands[2]);
			Assert.Same(map.Lands[2], map.Select.SelectedLandSettings);
			Assert.True(panel.Panel_Info.activeSelf);
			Assert.Equal("Land 2", panel.DWLandInfo.Panel_Land_Name.displayedText);
			Assert.Equal(2, panel.DWLandInfo.Panel_Land_Texture.spriteId);
			Assert.Equal("25%", panel.DWLandAtack.land_attack_my_precent.displayedText);
			Assert.Equal("75%", panel.DWLandAtack.land_attack_vrag_precent.displayedText);
			// Land 2 borders the player's land, so Attack shows; the tax button is for the
			// player's own lands.
			Assert.True(panel.DWLandInfo.Button_Attack.gameObject.activeSelf);
			Assert.False(panel.DWLandInfo.Button_Up_Nalog.gameObject.activeSelf);

			// Land 3 has no border with the player: Attack is hidden and the player's share is
			// drawn red.
			map.Click(map.Lands[3]);
			Assert.Equal("50%", panel.DWLandAtack.land_attack_my_precent.displayedText);
			Assert.Equal("50%", panel.DWLandAtack.land_attack_vrag_precent.displayedText);
			Assert.Equal(Color.red, panel.DWLandAtack.land_attack_my_precent.color);
			Assert.False(panel.DWLandInfo.Button_Attack.gameObject.activeSelf);

			// On the player's own land the tax button shows and targets that land.
			map.Click(map.Lands[1]);
			Assert.True(panel.DWLandInfo.Button_Up_Nalog.gameObject.activeSelf);
			Assert.Same(map.Lands[1].gameObject, panel.DWLandInfo.Button_Up_Nalog.targetObject);

			map.Click(map.Lands[2]);
			// The attack stores faction 2 and land 2 in PlayerPrefs and loads the land's
			// SceneName, Battle_2.
			MapScene.Press(map.Select, "AtackLand");
			Assert.Equal(2, PlayerPrefs.GetInt("PlayerAtackFaction"));
			Assert.Equal(2, PlayerPrefs.GetInt("PlayerAtackLand"));
			Assert.Equal("Battle_2", Application.loadedLevelName);
		}

		[Fact]
		public void CaptureRollWithoutMovesOpensTheMoveDialogElseMayTakeTheLand()
		{
			var map = new MapScene().Faction(1, f => f.LevelFraction = 16).Faction(2)
				.Land(1, 1, new[] { 2 }).Land(2, 2, new[] { 1 }).Load();
			var p = map.Player;
			var land = map.Lands[2];
			// With no moves left, the capture press opens the move dialog and the land stays with
			// faction 2.
			map.Click(land);
			MapScene.Press(p, "capture_this_territory");
			Assert.True(map.Panel.DialogToMove.activeSelf);
			Assert.Same(map.Fractions[2], land.Fract);

			// With three moves and seed 5, the roll wins against a 96.875% chance and one move is
			// spent (3 to 2). The land joins the player in the player's colour, and the capture
			// dialog closes.
			p.remaining_attacks = 3;
			map.Panel.DialogCapture_Info.SetActive(true);
			UnityEngine.Random.InitState(5);
			MapScene.Press(p, "capture_this_territory"); // the roll is 0 to 99 against the shown chance
			Assert.Equal(96.875f, p.precentWinMy);
			Assert.Equal("2", p.TextActionPoint.displayedText);
			Assert.Contains(land, p._LandParts);
			Assert.Equal(p.fraction_color, land.GetComponent<tk2dSprite>().color);
			Assert.False(map.Panel.DialogCapture_Info.activeSelf);
		}

		[Fact]
		public void AiTurnMarksBorderLandsAttackedAndTheCountdownHandsThemOver()
		{
			// Faction 2, with Strong 10, borders the player's capital and land 3, while faction 3
			// owns nothing.
			var map = new MapScene().Faction(1).Faction(2, f => f.Strong = 10).Faction(3)
				.Land(1, 1, new[] { 2 }, l => l.capital = true).Land(2, 2, new[] { 1, 3 }).Land(3, 1, new[] { 2 }).Load();
			FractionSettings p = map.Player, ai = map.Fractions[2], landless = map.Fractions[3];
			// A faction without lands does nothing on its turn, so its 7 moves stay.
			landless.remaining_attacks = 7;
			MapScene.Press(landless, "capture_territory");
			Assert.Equal(7f, landless.remaining_attacks);

			// Faction 2's turn marks land 3 as attacked by it but spares the capital, leaving it 1
			// move.
			MapScene.Press(ai, "capture_territory");
			var land = map.Lands[3];
			Assert.False(map.Lands[1].AtackEnemy);
			Assert.True(land.AtackEnemy);
			Assert.Same(ai, land.FractAtack);
			Assert.Equal(1f, ai.remaining_attacks);

			// Each press counts the countdown down. After two, one move remains and the player
			// still owns land 3. The third hands the land to faction 2, ends the attack, resets
			// the count to 3 and repaints the land.
			MapScene.Press(p, "AtackLandMinusHod");
			MapScene.Press(p, "AtackLandMinusHod");
			Assert.Equal(1, land.NumberMovesDelivery);
			Assert.Same(p, land.Fract);
			MapScene.Press(p, "AtackLandMinusHod");
			Assert.Same(ai, land.Fract);
			Assert.False(land.AtackEnemy);
			Assert.Equal(3, land.NumberMovesDelivery);
			Assert.Equal(ai.fraction_color, land.GetComponent<tk2dSprite>().color);
		}

		[Fact]
		public void AiOffersUnionsAndTradeThatBothSidesCount()
		{
			var map = new MapScene().Faction(1).Faction(2).Faction(3)
				.Land(1, 1).Land(2, 1).Land(3, 2).Land(4, 3).Load();
			// For faction 2 the status list is faction 1 then faction 3; for faction 3 it is
			// faction 1 then faction 2. So index 1 on both sides is their mutual entry.
			FractionSettings a = map.Fractions[2], b = map.Fractions[3];
			a.remaining_attacks = 2;
			UnityEngine.Random.InitState(7);
			// UnionsBot is retried up to 100 times until the union forms.
			for (int i = 0; i < 100 && !a.StatusFractions[1].union; i++) MapScene.Press(a, "UnionsBot");
			int moves = a.StatusFractions[1].number_moves_union;
			// The union lasts 2 to 9 moves and is recorded alike on both sides. No union forms
			// with the player, and one move is spent.
			Assert.InRange(moves, 2, 9);
			Assert.True(b.StatusFractions[1].union);
			Assert.Equal(moves, b.StatusFractions[1].number_moves_union);
			Assert.False(a.StatusFractions[0].union);
			Assert.Equal(1f, a.remaining_attacks);

			// Trade likewise forms with the same length on both sides, and it spends the last
			// move.
			for (int i = 0; i < 100 && !a.StatusFractions[1].trade; i++) MapScene.Press(a, "TradeBot");
			Assert.True(b.StatusFractions[1].trade);
			Assert.Equal(a.StatusFractions[1].number_moves_trade, b.StatusFractions[1].number_moves_trade);
			Assert.Equal(0f, a.remaining_attacks);
		}

		[Fact]
		public void UnionAndTradeCountersRunOut()
		{
			var map = new MapScene().Faction(1).Faction(2).Faction(3).Faction(4).Land(1, 1).Load();
			// The player's list holds factions 2, 3 and 4 at indexes 0 to 2.
			var s = map.Player.StatusFractions;
			void Set(int i, int union, int trade)
			{
				s[i].union = s[i].trade = true;
				s[i].number_moves_union = union;
				s[i].number_moves_trade = trade;
			}
			// Index 0 uses -1 for both counters, index 1 uses 2 for both, and index 2 has union 1
			// with trade -1.
			Set(0, -1, -1); Set(1, 2, 2); Set(2, 1, -1);
			MapScene.Press(map.Player, "UnionsTradeCalc");
			Assert.True(s[1].union && s[1].trade);
			Assert.True(s[2].union && s[2].trade);
			// On the second pass index 1's trade ends but its union lasts one pass more. Index 2's
			// union ends and takes its trade along, leaving the trade counter at 0.
			MapScene.Press(map.Player, "UnionsTradeCalc");
			Assert.False(s[1].trade);
			Assert.True(s[1].union);
			Assert.False(s[2].union || s[2].trade);
			Assert.Equal(0, s[2].number_moves_trade);
			MapScene.Press(map.Player, "UnionsTradeCalc");
			Assert.False(s[1].union);
			// Counters at -1 never run out: after twenty more passes index 0 is unchanged.
			for (int i = 0; i < 20; i++) MapScene.Press(map.Player, "UnionsTradeCalc");
			Assert.True(s[0].union && s[0].trade);
			Assert.Equal(-1, s[0].number_moves_union);
		}

		[Fact]
		public void TalkDialogOpensForAFactionAndItsOffersBindBothSides()
		{
			var map = new MapScene().Faction(1).Faction(2).Land(1, 1).Land(2, 2).Load();
			FractionSettings p = map.Player, ai = map.Fractions[2];
			var talk = map.Panel.DWTalkFractions;
			map.Panel.Panel_Info.SetActive(true);
			// Opening faction 2's portrait replaces the info panel with the talk window. Free
			// trading stays hidden while there is no union.
			Portrait(ai);
			Assert.True(map.Panel.Talk_Fraction.activeSelf);
			Assert.False(map.Panel.Panel_Info.activeSelf);
			Assert.Equal("Faction 2", talk.Fraction_Name.displayedText);
			Assert.Same(ai, talk.FractTalk);
			Assert.False(talk.ButtonTradingFree.activeSelf);

			// With no moves the offer only opens the move dialog. UnionsMove10 with three moves
			// forms no union.
			MapScene.Press(p, "UnionsMove5");
			Assert.True(map.Panel.DialogToMove.activeSelf);
			p.remaining_attacks = 3;
			MapScene.Press(p, "UnionsMove10");
			Assert.Equal(0, p.StatusFractions[0].number_moves_union);

			// Equal levels: 50 percent, doubled by the 5-move offer, so it always holds. Each deal takes a move.
			MapScene.Press(p, "UnionsMove5");
			Assert.True(ai.StatusFractions[0].union && p.StatusFractions[0].union);
			Assert.Equal(5, ai.StatusFractions[0].number_moves_union);
			Assert.Equal(5, p.StatusFractions[0].number_moves_union);
			// Once the union holds, free trading is offered.
			Assert.True(talk.ButtonTradingFree.activeSelf);
			MapScene.Press(p, "TradeMove5");
			Assert.True(ai.StatusFractions[0].trade && p.StatusFractions[0].trade);
			Assert.Equal(5, p.StatusFractions[0].number_moves_trade);
			Assert.Equal(5, ai.StatusFractions[0].number_moves_trade);

			p.money = 600;
			UnityEngine.Random.InitState(3);
			// With 600 money and seed 3, TradeMove10 is retried until the trade length changes
			// from 5 to 10, which leaves no moves.
			for (int i = 0; i < 100 && p.StatusFractions[0].number_moves_trade == 5; i++) MapScene.Press(p, "TradeMove10");
			Assert.Equal(10, ai.StatusFractions[0].number_moves_trade);
			Assert.Equal(0f, p.remaining_attacks);
		}

		[Fact]
		public void RecruitingAddsAUnitOrOpensTheNoArmyOrBankDialog()
		{
			var map = new MapScene().Faction(1).Land(1, 1).Load();
			var p = map.Player;
			var unit = p.ArmyFraction_temp.Unit[4];
			Assert.Equal(5, p.Army); // a first run keeps the scene's value
			// With no army room, recruiting unit 4 opens the no-army dialog and adds nothing.
			p.Army = 0;
			MapScene.Press(p, "SetSolder1Info", 4);
			Assert.True(map.Panel.DialogNotArmy.activeSelf);
			Assert.Equal(0, unit.CountUnits);

			// With room and 10 money one unit is bought and saved under that unit's key. With 9
			// the same press adds none and opens the bank dialog.
			p.Army = 5; p.money = 10;
			MapScene.Press(p, "SetSolder1Info", 4);
			Assert.Equal(1, unit.CountUnits);
			Assert.Equal(1, PlayerPrefs.GetInt("Army_ID1_U_ID4CountUnits"));
			p.money = 9;
			MapScene.Press(p, "SetSolder1Info", 4);
			Assert.Equal(1, unit.CountUnits);
			Assert.True(map.Panel.DialogToBank.activeSelf);
		}

		[Fact]
		public void AFactionsTurnAddsItsIncomeAndTheFinancePanelShowsIt()
		{
			var map = new MapScene().Faction(1, f => f.ArmyFraction.Unit[0].CountUnits = 2)
				.Land(1, 1, set: l => { l.capital = true; l.MoneyNalog = 55; l.army = 9; })
				.Land(2, 1, set: l => { l.Base_energy_b = true; l.energy = 7; l.food = 3; }).Load();
			var p = map.Player;
			// One player turn is expected to give money 55, energy 7 and army 7 and to raise land
			// 2's energy stock to 500. The finance panel shows the same figures, with energy
			// signed "+".
			MapScene.Press(p, "capture_territory");
			Assert.Equal((55f, 7f, 7, 500f), (p.money, p.energy, p.Army, map.Lands[2].Now_energy));
			var panel = map.Panel.DWFinanceText;
			Assert.Equal(("55", "+7", "7"), (panel.FinanceText_money.displayedText, panel.FinanceText_energy_plus.displayedText, panel.FinanceText_army.displayedText));
		}

		[Fact]
		public void CaptureRollsEarnPointsAndAThresholdCrossedRaisesTheLevel()
		{
			// The player starts 3 points below 3600. With seed 2 the first roll fails and earns 2
			// points. The second crosses the threshold: level 2 at 0 points, saved.
			var map = new MapScene().Faction(1, f => f.PointFraction = 3597).Faction(2).Land(1, 1, new[] { 2 }).Land(2, 2, new[] { 1 }).Load();
			var p = map.Player;
			p.remaining_attacks = 2;
			map.Click(map.Lands[2]);
			UnityEngine.Random.InitState(2);
			MapScene.Press(p, "capture_this_territory"); // this roll fails: 2 points
			Assert.Equal(3599, p.PointFraction);
			MapScene.Press(p, "capture_this_territory");
			Assert.Equal((2, 0, 3600), (p.LevelFraction, p.PointFraction, p.NextLevelPointFraction));
			Assert.Equal(2, PlayerPrefs.GetInt("ST_ID1LevelFraction"));
		}

		[Fact]
		public void LeavingTheMapSavesItAndItLoadsAgainTheSame()
		{
			var map = new MapScene();
			map.Faction(1).Faction(2).Land(1, 1).Land(2, 2)
				.Land(3, 2, set: l => { l.AtackEnemy = true; l.FractAtack = map.Fractions[1]; }).Load();
			// These in-memory changes must survive leaving for Main, which also writes FirstStart
			// "false", and must be read back into the rebuilt objects.
			map.Lands[2].Fract = map.Player;
			map.Lands[2].Now_food = 123;
			map.Player.money = 777;
			Application.LoadLevel("Main");
			Assert.Equal("false", PlayerPrefs.GetString("FirstStart"));

			Application.LoadLevel(MapScene.Level);
			Host.Frame();
			Assert.Same(map.Player, map.Lands[2].Fract);
			Assert.Same(map.Fractions[2], map.Lands[3].Fract);
			Assert.Equal(123f, map.Lands[2].Now_food);
			Assert.Equal(777f, map.Player.money);
			Assert.Equal(2, map.Player._LandParts.Count);
			Assert.Same(map.Player, map.Lands[3].FractAtack);
			Assert.Equal("1", map.Lands[3].TAtackCount.displayedText);
		}

		[Fact]
		public void ABattleResultIsAppliedWhenTheMapLoadsAgain()
		{
			FractionSettingsLite lite = null;
			var map = new MapScene();
			// Both battle levels build a FractionSettingsLite, so after each attack lite is that
			// battle scene's faction.
			map.Scenes["Battle_2"] = map.Scenes["Battle_3"] = () => lite = Battle();
			map.Faction(1).Faction(2).Land(1, 1, new[] { 2, 3 }).Land(2, 2, new[] { 1 }).Land(3, 2, new[] { 1 }).Load();
			PlayerPrefs.SetInt("WinnerCount", 4);
			float money = map.Player.money, technology = map.Player.technology, mineral = map.Player.mineral;

			map.Click(map.Lands[2]);
			MapScene.Press(map.Select, "AtackLand");
			Host.Frame();
			// The battle faction starts with the map player's mineral.
			Assert.Equal(mineral, lite.mineral);
			// A reported win gives land 2 and its awards to the player, with another 2 × 50
			// mineral. WinnerCount rises to 5, and the attack keys reset to -100 and "Neutral".
			PlayerPrefs.SetString("PlayerAtackStatus", "WinAtack");
			Application.LoadLevel(MapScene.Level);
			Host.Frame();
			var land = map.Lands[2];
			Assert.Same(map.Player, land.Fract);
			Assert.Equal(money + land.Award_Money, map.Player.money);
			Assert.Equal(technology + land.Award_technology, map.Player.technology);
			Assert.Equal(mineral + land.Award_mineral + 2 * 50, map.Player.mineral);
			Assert.Equal(5, PlayerPrefs.GetInt("WinnerCount"));
			Assert.Equal(-100, PlayerPrefs.GetInt("PlayerAtackLand"));
			Assert.Equal("Neutral", PlayerPrefs.GetString("PlayerAtackStatus"));

			money = map.Player.money;
			// Now faction 2 attacks land 1. A lost defence keeps the land and the attack going,
			// leaves money unchanged and counts no win.
			map.Lands[1].AtackEnemy = true; map.Lands[1].FractAtack = map.Fractions[2];
			map.Click(map.Lands[1]);
			MapScene.Press(map.Select, "AtackLand");
			PlayerPrefs.SetString("PlayerAtackStatus", "LostAtack");
			Application.LoadLevel(MapScene.Level);
			Host.Frame();
			Assert.Same(map.Player, map.Lands[1].Fract);
			Assert.True(map.Lands[1].AtackEnemy); // a lost defence leaves the attack going on
			Assert.Equal(money, map.Player.money);
			Assert.Equal(5, PlayerPrefs.GetInt("WinnerCount"));
		}

		[Fact]
		public void SavedMoneyTaxAndTheCapitalsLevelFollowTheirRules()
		{
			// A negative saved money is expected to load as 200. With these tax and base settings
			// money_plus is expected at 18.
			PlayerPrefs.SetFloat("ST_ID1money", -100);
			var map = new MapScene().Faction(1).Faction(2)
				.Land(1, 1, set: l => { l.capital = l.Base_mineral_b = true; l.MoneyNalog = 7; })
				.Land(2, 1, set: l => l.MoneyNalog = 11)
				.Land(3, 1, set: l => { l.Base_mineral_b = true; l.MoneyNalog = 13; })
				.Land(4, 1, set: l => { l.Base_MoneyNalog = 0; l.MoneyNalog = 17; })
				.Land(5, 2, set: l => l.capital = true).Load();
			Assert.Equal(200f, map.Player.money);
			Assert.Equal(18f, map.Player.money_plus);

			// The player's capital takes its level from the faction's; another faction's capital keeps its saved one.
			foreach (var (level, territory) in new[] { (1, 1), (2, 2), (6, 2), (7, 3), (12, 3), (13, 4), (16, 4), (17, 5) })
			{
				// Loading Main first lets map.Load rebuild the map from the new saved levels. The
				// pairs mark the boundaries: faction levels 2 to 6 give territory 2, 7 to 12 give
				// 3, 13 to 16 give 4, and 17 gives 5.
				Host.LoadScene("Main", null);
				PlayerPrefs.SetInt("ST_ID1LevelFraction", level);
				PlayerPrefs.SetInt("ST_ID2LevelFraction", level);
				PlayerPrefs.SetInt("LPS_ID5Level_Terrytory", 3);
				map.Load();
				Assert.Equal(territory, map.Lands[1].Level_Terrytory);
				Assert.Equal(3, map.Lands[5].Level_Terrytory);
				// There is no rang_0, so at territory 1 the || short-circuits before rank is used.
				var rank = map.Lands[1].IconThisResource.transform.Find("rang_" + (territory - 1));
				Assert.True(territory == 1 || rank.gameObject.activeSelf);
			}
		}
	}
}
