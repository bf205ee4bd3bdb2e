/*
 * Holds one faction's economy, level, action budget and diplomatic ties, and stores them in
 * PlayerPrefs under keys prefixed with "ST_ID" plus the faction ID. Awake loads the saved state.
 * Start then collects the territories this faction owns, sets its move count, recomputes per-turn
 * income and refreshes the display, in that order, because income is summed over the collected
 * territories. The player captures territory one click at a time, while capture_territory runs a
 * whole AI turn. Union and trade deals are written on both sides: into this faction's
 * StatusFractions and into the partner's entry for this ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FractionSettings : MonoBehaviour 
{
	[System.Serializable]
	public class StatisticForEnemy
	{
		public int Unit;
		public int Car;
		public int Tank;
		public int Robot;
		public int Tower;
		public int Money;
		public int Mineral;
		public int Tech;
	}
	
	[System.Serializable]
	public class StatisticForMy
	{
		public int Unit;
		public int Car;
		public int Tank;
		public int Robot;
		public int Tower;
		public int Money;
		public int Mineral;
		public int Tech;
	}
	
	public StatisticForEnemy StatEnemy;
	public StatisticForEnemy StatMy;
	[System.Serializable]
	public class StatusFraction
	{
		/// <summary>
		/// One entry per other faction. The flags come from the move counters, which
		/// UnionsTradeCalc counts down each turn; a counter of -1 is skipped by that countdown.
		/// </summary>
		public FractionSettings fract = null;
		public bool union = false;
		public int number_moves_union = 0;
		public bool trade = false;
		public int number_moves_trade = 0;
	}
	
	/// <summary>
	/// Saved and loaded by array position under "_F_ID" plus the index, so the order must stay the
	/// same between sessions.
	/// </summary>
	public StatusFraction[] StatusFractions;
	public string Fraction_Name = string.Empty;
	public int ID = 0;
	public int LevelFraction = 1;
	public int PointFraction = 0;
	public int NextLevelPointFraction = 0;
	public bool PlayerControl = false;
	public Color fraction_color;
	/// <summary>
	/// Raised by one at each level-up in LevelChecking.
	/// </summary>
	public float MAX_count_attacks = 1;
	/// <summary>
	/// Set by SetMoveCount to LevelFraction + 3, so a level 2 faction gets 5.
	/// </summary>
	public float count_attacks;
	
	public int Army = 5;// Сумма всех военных с учетом ART,PPO,Armored
	public int Strong = 5;
	/// <summary>
	/// Actions left in the current turn. Captures, union deals and trade deals each spend one.
	/// </summary>
	public float remaining_attacks;
	public List<LandPartSettings> _LandParts = new List<LandPartSettings>();
	public SelectMapPart GlobalMapParts;
	
	public float food = 0;
	public float energy = 0;
	public float mineral = 0;
	public float technology = 0;
	public float money = 0; 
	
	public float food_plus = 0;
	public float energy_plus = 0;
	public float mineral_plus = 0;
	public float technology_plus = 0;
	public float money_plus = 0; 
	
	/// <summary>
	/// Sum of the rounded army values of the owned territories, rebuilt by SearchLandParts.
	/// </summary>
	public int army_plus = 0;
	
	public bool attac_union = false;
	
	public GameObject FractPictures;
	private int counter = 0;
	public GameObject TerrytoriOfCapyralFraction;
	
	public GUIControlPanel GUIControlPanel;
	public GUIControl GUIControl;
	
	/// <summary>
	/// Written by precent_atack or precent_union and read by the roll that follows, so nothing else
	/// should run between the calculation and the roll.
	/// </summary>
	public float precentWinMy = 0;
	public float precentWinVrag = 0;
	
	public Armys ArmyFraction;
	public Armys ArmyFraction_2;
	public Armys ArmyFraction_3;
	public Armys ArmyFraction_4;
	
	public Armys ArmyFraction_temp;
	
	public TutorialManager TU;
	
	//----------------------GUI
	public tk2dTextMesh TextActionPoint;
	public tk2dTextMesh TextMoney;
	public tk2dTextMesh TextMineral;
	public tk2dTextMesh TextTechnology;
	public tk2dTextMesh TextLevel;
	public tk2dTextMesh TextName;
	public tk2dTextMesh TextPoint;
	
	void Awake() 
	{
		// Both components are looked up on the object named "GUIControlPanel", which must exist in
		// the scene before this Awake runs.
		GUIControlPanel = GameObject.Find("GUIControlPanel").GetComponent<GUIControlPanel>();
		GUIControl = GameObject.Find("GUIControlPanel").GetComponent<GUIControl>();
		
		// Reads ID and StatusFractions, so both must already be set in the inspector; for a player
		// faction it also writes to the text meshes.
		LoadGame();
	}
	
	// Use this for initialization
	void Start () 
	{
		// SearchLandParts fills _LandParts, which treasury_account iterates, so these calls must
		// stay in this order.
		SearchLandParts();
		SetMoveCount();
		treasury_account();
		InfoView();
	}
	
	void FreeMoney()
	{
		AddPlayerGold(500);
	}
	
	void FreeMinerals()
	{
		AddPlayerMineral(3000);
	}
	
	public void SetAwardVoid()
	{
		// One-time reward. The key "Voited" reads as "nos" until it is granted; once it is set to
		// "YES", later calls do nothing.
		if(PlayerPrefs.GetString("Voited", "nos") == "nos")
		{
			PlayerPrefs.SetString("Voited", "YES");
			AddPlayerGold(1000);
			AddPlayerMineral(5000);
		}
	}
	
	public void AddPlayerGold(int m)
	{
		// Each Add method saves at once, and SaveGame also redraws the player's resource texts.
		money += m;
		SaveGame();
	} 
	
	public void AddPlayerMineral(int m)
	{
		mineral += m;
		SaveGame();
	}
	
	public void AddPlayerTechnology(int m)
	{
		technology += m;
		SaveGame();
	}
	
	void OnDestroy()
	{	
	print ("Script was destroyed");
	SaveGame();
	}
	
	
	public void SaveGame()
	{	
	
		// The key for faction ID 3 and index 1 is "ST_ID3_F_ID1_NumberMoveUnion". Only the
		// counters are stored; LoadGame rebuilds the flags from them.
		for (int i = 0;i <= StatusFractions.Length-1;i++)
		{		
			PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "_F_ID" + i.ToString()+"_NumberMoveUnion",StatusFractions[i].number_moves_union);
			PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "_F_ID" + i.ToString()+"_NumberMoveTrade",StatusFractions[i].number_moves_trade);
		}
		
		PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "LevelFraction", LevelFraction);
		PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "PointFraction",PointFraction);
		PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "NextLevelPointFraction",NextLevelPointFraction);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "count_attacks",count_attacks);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "MAX_count_attacks",MAX_count_attacks);
		PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "Army",Army);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "remaining_attacks",remaining_attacks);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "food",food);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "energy",energy);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "mineral",mineral);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "technology",technology);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "money",money);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "food_plus",food_plus);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "energy_plus",energy_plus);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "mineral_plus",mineral_plus);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "technology_plus",technology_plus);
		PlayerPrefs.SetFloat("ST_ID"+ ID.ToString() + "money_plus",money_plus);
		PlayerPrefs.SetInt("ST_ID"+ ID.ToString() + "army_plus",army_plus);
		
		if(PlayerControl)
		{
			TextActionPoint.text = remaining_attacks.ToString();
			TextMoney.text = money.ToString();
			TextMineral.text = mineral.ToString();
			TextTechnology.text = technology.ToString();
			TextLevel.text = LevelFraction.ToString();
			// Levels stop at 16, where LevelChecking zeroes the points, so the points text is
			// hidden instead of showing 0/0.
			if(LevelFraction <= 15)
			{
				TextPoint.text = PointFraction.ToString()+"/"+NextLevelPointFraction.ToString();	
			}
			else
			{
				TextPoint.gameObject.SetActive(false);
			}
			TextActionPoint.Commit();
			TextMoney.Commit();
			TextMineral.Commit();
			TextTechnology.Commit();
			TextLevel.Commit();
			TextPoint.Commit();
		}
	}
	
	private void LoadGame()
	{
	 	print ("-----------LOADING");
		for (int i = 0;i <= StatusFractions.Length-1;i++)
		{
			// A missing key reads as 0, which turns into no union or trade below.
			StatusFractions[i].number_moves_union = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "_F_ID" + i.ToString()+"_NumberMoveUnion");
			StatusFractions[i].number_moves_trade = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "_F_ID" + i.ToString()+"_NumberMoveTrade");
		
			if(StatusFractions[i].number_moves_union > 0)
			{
				StatusFractions[i].union = true;
			}
			else
			{
				StatusFractions[i].union = false;
			}
			
			if(StatusFractions[i].number_moves_trade > 0)
			{
				StatusFractions[i].trade = true;
			}
			else
			{
				StatusFractions[i].trade = false;
			}
		}
		
		// The current field is passed as the default, so on first run the inspector value is kept.
		LevelFraction = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "LevelFraction",LevelFraction);
		PointFraction = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "PointFraction",PointFraction);
		NextLevelPointFraction =PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "NextLevelPointFraction",NextLevelPointFraction);
		count_attacks = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "count_attacks",count_attacks);
		MAX_count_attacks = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "MAX_count_attacks",MAX_count_attacks);
		Army = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "Army",Army);
		remaining_attacks = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "remaining_attacks",remaining_attacks);
		food=PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "food",food);
		energy = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "energy",energy);
		mineral =PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "mineral",mineral);
		technology = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "technology",technology);
		money = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "money",money);
		
		// A negative saved balance turns into twice its size as a positive value: -150 loads as
		// 300.
		if(money < 0)
		{
			money = money * -1 * 2;
		}
		
		food_plus = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "food_plus",food_plus);
		energy_plus = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "energy_plus",energy_plus);
		mineral_plus = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "mineral_plus",mineral_plus);
		technology_plus = PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "technology_plus",technology_plus);
		money_plus =PlayerPrefs.GetFloat("ST_ID"+ ID.ToString() + "money_plus",money_plus);
		army_plus = PlayerPrefs.GetInt("ST_ID"+ ID.ToString() + "army_plus",army_plus);
		
		if(PlayerControl)
		{
			TextActionPoint.text = remaining_attacks.ToString();
			TextMoney.text = money.ToString();
			TextMineral.text = mineral.ToString();
			TextTechnology.text = technology.ToString();
			TextLevel.text = LevelFraction.ToString();
			TextPoint.text = PointFraction.ToString()+"/"+NextLevelPointFraction.ToString();
			TextActionPoint.Commit();
			TextMoney.Commit();
			TextMineral.Commit();
			TextTechnology.Commit();
			TextLevel.Commit();
			TextPoint.Commit();
		}
	}
	
	/// <summary>
	/// Rebuilds the owned list from scratch by matching each map territory's faction ID. For the
	/// player each call also grants 50 minerals per owned territory (4 territories give 200), and
	/// capture_this_territory calls it after every attempt.
	/// </summary>
	public void SearchLandParts() // Сбор всех территорий
	{
		army_plus = 0;
		_LandParts.Clear();
		
		foreach(LandPartSettings VP in GlobalMapParts.LandParts)
		{
			if(VP.Fract.ID == ID)
			{
				_LandParts.Add(VP);								
				army_plus += Mathf.RoundToInt(VP.army);
			}
		}
		
		if(PlayerControl)
		{
			AddPlayerMineral(_LandParts.Count*50);
			print("--------ADDDDDDDDD MONEY");
		}
		
	}
	
	/// <summary>
	/// Resets the per-turn action count from the current level.
	/// </summary>
	public void SetMoveCount() // Количество действий
	{
		count_attacks = 0;
		count_attacks = LevelFraction+3;
	
	}
	
	/// <summary>
	/// Player click on the selected territory. With no actions left it shows the move dialog and
	/// stops; otherwise the attempt costs one action whether it succeeds or not.
	/// </summary>
	public void capture_this_territory() // Захват своей территории на котороую тыкнул
	{
		if(PlayerControl)
		{
			if(remaining_attacks <= 0)
			{
				GUIControlPanel.ShowMove();	
				return;
			}
			
			LandPartSettings go_LPS = Camera.main.gameObject.GetComponent<SelectMapPart>().SelectedLandSettings;
			
			remaining_attacks-=1;
			precent_atack(go_LPS);												
	
			// The roll is 0 to 99 against a 0 to 100 percentage. For example, 50 percent succeeds
			// on 51 of 100 rolls.
			if(UnityEngine.Random.Range(0,100) <= precentWinMy)
			{	
				// Success hands the territory to this faction and recolours it. Points are 1 on
				// success and 2 on failure.
				go_LPS.Fract = gameObject.GetComponent<FractionSettings>();
				go_LPS.SetColors();
				SetPoints(1);
			}
			else
			{
				SetPoints(2);
			}
			
			// Rescanning must come before treasury_account so income counts the territory just
			// taken.
			SearchLandParts();
			treasury_account();
			SetArmySum();
			InfoView();
			GUIControlPanel.Close_DialogCapture_Info();
		}
		
		SaveGame();
	}
	
	/// <summary>
	/// A faction with no territories does nothing. For the player it refills the actions to
	/// LevelFraction * 3 (6 at level 2) and books income; for the AI it also makes two attack
	/// attempts.
	/// </summary>
	public void capture_territory() // Захват вражеской территории
	{
		if(_LandParts.Count <= 0)
			return;
		
		SearchLandParts();
		remaining_attacks = LevelFraction * 3;		
		if(!PlayerControl)
		{	
			// The AI gets two attempts, taken from the neighbours of its own territories that
			// belong to another faction and are not capitals.
			remaining_attacks = 2;
			foreach(LandPartSettings item in _LandParts)
			{	
				if(remaining_attacks <= 0)
					break;
				foreach(LandPartSettings go_LPS in item.border_area_LPS)
				{
					if(remaining_attacks <= 0)
						break;
					attac_union = false;
					
					if(go_LPS.Fract.ID != ID && !go_LPS.capital)
					{
						attac_union = true;
					}
					
					if(attac_union)
					{	
						remaining_attacks-=1;
						precent_atack(go_LPS);
						// Range(0,300) yields 0 to 299, so with Strong 5 the limit is 150 and 151
						// of 300 rolls succeed. Success only marks the territory as attacked by
						// this faction; ownership is not changed here.
						if(UnityEngine.Random.Range(0,300) <= 30*Strong)
						{
							go_LPS.AtackEnemy = true;
							go_LPS.FractAtack = gameObject.GetComponent<FractionSettings>();
							SetPoints(1);
						}
						else
						{
							SetPoints(2);
						}
					}
				}
			}
				
			SearchLandParts();
			
			SetMoveCount();
		}
		
		treasury_account();
		// Income is added to the stock only here, after treasury_account has recomputed it.
		SetResourcesSum();
		InfoView();
		SaveGame();
	}
	
	
	/// <summary>
	/// Splits 100 percent by level ratio, with the higher level always getting at least 50.
	/// </summary>
	public void precent_atack(LandPartSettings go_LPS)
	{
		precentWinMy = 0;
		precentWinVrag = 0;
		
		if(go_LPS.Fract.LevelFraction > LevelFraction)
		{
			// My level 2 against enemy level 4: 2/4/2*100 = 25, so the enemy gets 75 and this
			// faction 25.
			precentWinVrag = 100-((((float)LevelFraction)/((float)go_LPS.Fract.LevelFraction)/2)*100); 
			precentWinMy = 100 - precentWinVrag;
		}
		else
		{
			// My level 4 against enemy level 2: 100 - 25 = 75 for this faction. Equal levels give
			// 50 each.
			precentWinMy = 100-((((float)go_LPS.Fract.LevelFraction)/((float)LevelFraction)/2)*100); 
			precentWinVrag = 100 - precentWinMy;				
		}
	}
	
	/// <summary>
	/// Same formula as precent_atack, applied to another faction's level for union and trade rolls.
	/// </summary>
	public void precent_union(FractionSettings other)
	{
		precentWinMy = 0;
		precentWinVrag = 0;
		
		if(other.LevelFraction > LevelFraction)
		{
			precentWinVrag = 100-((((float)LevelFraction)/((float)other.LevelFraction)/2)*100); 
			precentWinMy = 100 - precentWinVrag;
		}
		else
		{
			precentWinMy = 100-((((float)other.LevelFraction)/((float)LevelFraction)/2)*100); 
			precentWinVrag = 100 - precentWinMy;				
		}
	}
		
	public void update_terrytory()
	{
	}
	
	/// <summary>
	/// Asks every owned territory to run its own per-turn countdown.
	/// </summary>
	public void AtackLandMinusHod() // -1 ход территории
	{
		foreach(LandPartSettings item in _LandParts)
		{	
			item.NumberMovesDeliveryMinus();
		}	
	}

		
	/// <summary>
	/// Rebuilds per-turn income from zero. Each territory's Nalog_Change runs before its values are
	/// read.
	/// </summary>
	public void treasury_account() // Казначейство
	{
		food_plus = 0;
		energy_plus = 0;
		mineral_plus = 0;
		technology_plus = 0;
		money_plus = 0; 
		
		foreach(LandPartSettings item in _LandParts)
		{	

			item.Nalog_Change();
			
			if(item.Fract.ID == ID)
			{
				// A resource counts only if the territory has that base and its current stock is
				// above 0.
				if(item.Base_food_b == true && item.Now_food > 0)
				{
				food_plus += item.food;
				}
				if(item.Base_energy_b == true && item.Now_energy > 0)
				{
				energy_plus += item.energy;
				}
				if(item.Base_mineral_b == true && item.Now_mineral > 0)
				{
				mineral_plus += item.mineral;
				}
				if(item.Base_technology_b == true && item.Now_technology > 0)
				{
				technology_plus += item.technology;
				}
				// Tax money comes from the capital or from territories with no resource base at
				// all, and only while their current money is above 0.
				if(item.capital == true 
					|| (item.capital == false 
						&& item.Base_technology_b == false 
						&& item.Base_mineral_b == false 
						&& item.Base_energy_b == false 
						&& item.Base_food_b == false))
				{
					if(item.Now_Money > 0)
					{
					money_plus += item.MoneyNalog;
					}
				}
			}
		}
		SaveGame();
	}
	
	private void SetResourcesSum()
	{
		food += food_plus;
		energy += energy_plus;
		mineral += mineral_plus;
		technology += technology_plus;
		money += money_plus;
		// Army becomes territory army minus unit upkeep. With army_plus 20 and 3 units of upkeep 2
		// it is 14.
		Army = army_plus;
		for (int i = 0;i <= ArmyFraction.Unit.Length-1;i++)
		{
			Army -= ArmyFraction.Unit[i].maintenances.Army * ArmyFraction.Unit[i].CountUnits;
		}
	}
	
	
	public void SetArmySum()
	{
		if(PlayerControl)
		{

		}
	}
	
	

	/// <summary>
	/// Trade ends when its counter reaches 0. A union ends only when its counter drops below 0,
	/// which also ends any trade. A union at 2 lasts through two more turns and is cleared on the
	/// third.
	/// </summary>
	private void UnionsTradeCalc() // Посчитать все союзы и торговые договоры
	{
		for(int i=0;i <= StatusFractions.Length-1;i++)
		{	
			if(StatusFractions[i].number_moves_trade != -1)
			{
			StatusFractions[i].number_moves_trade --;
				if(StatusFractions[i].number_moves_trade <= 0)
				{
					StatusFractions[i].number_moves_trade = 0;
					StatusFractions[i].trade = false;
				}
			}
			if(StatusFractions[i].number_moves_union != -1)
			{
			StatusFractions[i].number_moves_union --;
			
				if(StatusFractions[i].number_moves_union < 0)
				{
					StatusFractions[i].number_moves_union = 0;
					StatusFractions[i].union = false;
					StatusFractions[i].number_moves_trade = 0;
					StatusFractions[i].trade = false;
				}
			}
		}
	}
	
	private void TradeBot() // Торговля
	{
		if(UnityEngine.Random.Range(1,3) == 2)
		{
			if(remaining_attacks >= 1)
			{				
				for(int i=0;i <= StatusFractions.Length-1;i++)
				{
					// When actions run out the loop keeps going but skips every entry.
					if(remaining_attacks <= 0)							
						continue;

					if(StatusFractions[i].union == true)
					{
						if(StatusFractions[i].fract._LandParts.Count > 0)
						{
							precent_union(StatusFractions[i].fract);		
							
							if(UnityEngine.Random.Range(0,100) <= precentWinMy)
							{
								// A deal also needs at least as many territories as the partner.
								if(_LandParts.Count >= StatusFractions[i].fract._LandParts.Count)
								{ 
									remaining_attacks -= 1;
									// Integer Range(2,10) gives a length of 2 to 9 moves, copied
									// to the partner's entry for this ID.
									int number_moves = UnityEngine.Random.Range(2,10);
									
									StatusFractions[i].trade = true;
									StatusFractions[i].number_moves_trade = number_moves;
														
									for(int g = 0; g <= StatusFractions[i].fract.StatusFractions.Length-1; g++)
									{
										if(StatusFractions[i].fract.StatusFractions[g].fract.ID == ID)
										{
										StatusFractions[i].fract.StatusFractions[g].trade = true;
										StatusFractions[i].fract.StatusFractions[g].number_moves_trade = number_moves;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	SaveGame();
	}
	
	/// <summary>
	/// Same flow as TradeBot, but it offers unions to factions that are not yet allies.
	/// </summary>
	private void UnionsBot()
	{
		if(UnityEngine.Random.Range(1,3) == 2)
		{
			if(remaining_attacks >= 1)
			{				
				for(int i=0;i <= StatusFractions.Length-1;i++)
				{
					if(remaining_attacks <= 0)							
						continue;

					if(StatusFractions[i].union == false)
					{
						if(StatusFractions[i].fract._LandParts.Count > 0)
						{
							precent_union(StatusFractions[i].fract);		
							
							if(UnityEngine.Random.Range(0,100) <= precentWinMy)
							{
								if(_LandParts.Count >= StatusFractions[i].fract._LandParts.Count)
								{ 
									remaining_attacks -= 1;
									int number_moves = UnityEngine.Random.Range(2,10);
									
									StatusFractions[i].union = true;
									StatusFractions[i].number_moves_union = number_moves;
														
									for(int g = 0; g <= StatusFractions[i].fract.StatusFractions.Length-1; g++)
									{
										if(StatusFractions[i].fract.StatusFractions[g].fract.ID == ID)
										{
										StatusFractions[i].fract.StatusFractions[g].union = true;
										StatusFractions[i].fract.StatusFractions[g].number_moves_union = number_moves;
										}
									}
								}
							}
						}
					}
				}
			}
		}		
		SaveGame();
	}
	
	/// <summary>
	/// Fixed-length presets for the player's union and trade offers.
	/// </summary>
	private void UnionsMove5()
	{
		UnionsPlayer(5);
	}
	
	private void UnionsMove10()
	{
		UnionsPlayer(10);
	}	
	
	private void TradeMove5()
	{
		TradePlayer(5);
	}
	
	private void TradeMove10()
	{
		TradePlayer(10);
	}
	
	/// <summary>
	/// Acts only on the faction open in the talk dialog and needs an existing union. The 10-move
	/// offer is skipped while money is under 500.
	/// </summary>
	private void TradePlayer(int UnionMove) // Торговля
	{
		if(remaining_attacks >= 1)
		{					
			for(int i=0;i <= StatusFractions.Length-1;i++)
			{
				if(remaining_attacks <= 0)							
					continue;
				
				if(UnionMove == 10 && (money-500) < 0)
				{
					continue;
				}
				
				if(StatusFractions[i].union == true && StatusFractions[i].fract == GUIControlPanel.DWTalkFractions.FractTalk)
				{
					precent_union(StatusFractions[i].fract);		
					
					if(UnionMove == 5)	
					{
						// The 5-move offer doubles the chance: 40 becomes 80, and anything at 50
						// or more becomes a sure success.
						precentWinMy = precentWinMy*2;
					}
					
					if(UnityEngine.Random.Range(0,100) <= precentWinMy)
					{
						if(_LandParts.Count >= StatusFractions[i].fract._LandParts.Count)
						{ 
							remaining_attacks -= 1;
							StatusFractions[i].trade = true;	
						
							StatusFractions[i].number_moves_trade = UnionMove;
												
							for(int g = 0; g <= StatusFractions[i].fract.StatusFractions.Length-1; g++)
							{
								if(StatusFractions[i].fract.StatusFractions[g].fract.ID == ID)
								{
									StatusFractions[i].fract.StatusFractions[g].trade = true;
									StatusFractions[i].fract.StatusFractions[g].number_moves_trade = UnionMove;
									GUIControlPanel.Open_TalkFract(StatusFractions[i].fract, true, true);
								}
							}
						}
					}
				}
			}
		}
		else
		{
			GUIControlPanel.ShowMove();
		}
		SaveGame();
		InfoView();
	}
	
	/// <summary>
	/// Same checks as TradePlayer, for proposing a union to a faction that is not yet allied.
	/// </summary>
	private void UnionsPlayer(int UnionMove)
	{
		if(remaining_attacks >= 1)
		{					
			for(int i=0;i <= StatusFractions.Length-1;i++)
			{
				if(remaining_attacks <= 0)							
					continue;
				
				if(UnionMove == 10 && (money-500) < 0)
				{
					continue;
				}
				
				if(StatusFractions[i].union == false && StatusFractions[i].fract == GUIControlPanel.DWTalkFractions.FractTalk)
				{
					precent_union(StatusFractions[i].fract);		
					
					if(UnionMove == 5)	
					{
						precentWinMy = precentWinMy*2;
					}
					
					if(UnityEngine.Random.Range(0,100) <= precentWinMy)
					{
						if(_LandParts.Count >= StatusFractions[i].fract._LandParts.Count)
						{ 
							remaining_attacks -= 1;
							StatusFractions[i].union = true;	
						
							StatusFractions[i].number_moves_union = UnionMove;
												
							for(int g = 0; g <= StatusFractions[i].fract.StatusFractions.Length-1; g++)
							{
								if(StatusFractions[i].fract.StatusFractions[g].fract.ID == ID)
								{
									StatusFractions[i].fract.StatusFractions[g].union = true;
									StatusFractions[i].fract.StatusFractions[g].number_moves_union = UnionMove;
									GUIControlPanel.Open_TalkFract(StatusFractions[i].fract, true, true);
								}
							}
						}
					}
				}
				else if(StatusFractions[i].union == true && StatusFractions[i].fract == GUIControlPanel.DWTalkFractions.FractTalk) 
				{
					print("Union will be Open");
				}
			}
		}
		else
		{
			GUIControlPanel.ShowMove();
		}
		SaveGame();
		InfoView();
	}
	
	/// <summary>
	/// The shop button is hidden if any player-controlled faction in the list has no union with
	/// this faction. Other panels are closed before the talk dialog opens.
	/// </summary>
	private void SetFractDialog()
	{
		bool shop_button = true;
		
		for(int i =0;i <= StatusFractions.Length-1;i++)
		{
			if(StatusFractions[i].fract.PlayerControl == true && StatusFractions[i].union == false)
			{
				shop_button = false;
			}
		}

		GUIControlPanel.Close_DialogCapture_Info();
		GUIControlPanel.Close_DialogUpdate_Info();
		GUIControlPanel.Close_Panel_Info();
		GUIControlPanel.Open_TalkFract(this, true, shop_button);
	}
	
	public void SetPoints(int point)
	{
		PointFraction += point;
		LevelChecking();
		SaveGame();
	}
	
	private void LevelChecking()
	{
		// Level 1 needs (1*2*3 + 30) * 100 = 3600 points and level 2 needs (2*3*4 + 60) * 100 =
		// 8400. A level-up resets points to 0, so any excess is dropped, and each call raises the
		// level by at most one.
		NextLevelPointFraction = (LevelFraction * (LevelFraction + 1) * (LevelFraction + 2) + 30 * LevelFraction) * 100;
		if(PointFraction >= NextLevelPointFraction)
		{
			PointFraction = 0;
			LevelFraction ++;
			MAX_count_attacks ++;
		}
		if(LevelFraction >= 16)
		{
			LevelFraction = 16;
			NextLevelPointFraction = 0;
			PointFraction = 0;
		}
	}
	
	public void InfoView() // Показать информацию
	{
		// Faction ID 0 gets no display at all.
		if(ID == 0)
		{
		return;
		}
		
		if(_LandParts.Count <= 0 && ID != 0)
		{
			// An AI faction with no territories has its portrait and label blackened and its
			// button disabled.
			if(!PlayerControl)
			{
				FractPictures.GetComponent<tk2dSprite>().color = Color.black;
				FractPictures.GetComponent<tk2dButton>().enabled = false;
				FractPictures.GetComponentInChildren<tk2dTextMesh>().color = Color.black;	
				FractPictures.GetComponentInChildren<tk2dTextMesh>().Commit();
			}
		} 
		
		if(PlayerControl)
		{
			GUIControlPanel.DWFinanceText_SetArmy_SetInfo("Info", food, energy, mineral, technology, money, Army, count_attacks, remaining_attacks, LevelFraction, food_plus, energy_plus, mineral_plus, technology_plus, money_plus, PointFraction, NextLevelPointFraction, army_plus);
		}
	}
	
	
	
	// ----------------------------------ДАЛЕЕ ИДУТ ФУНКЦИИ КНОПКИ БУМАЖЕК!!!!!!!
	private void SetSolder1Info(int ID_Unit) // Если нажал на плюс
	{
		// Adds one unit to ArmyFraction_temp only if Army is positive and every resource, minus
		// the unit's upkeep, stays at 0 or more. A failed check opens the bank dialog or the
		// no-army dialog for the player.
		if(Army > 0)
		{
			if(food-ArmyFraction_temp.Unit[ID_Unit].maintenances.Food >= 0 
				&& energy-ArmyFraction_temp.Unit[ID_Unit].maintenances.Energy >= 0
				&& mineral-ArmyFraction_temp.Unit[ID_Unit].maintenances.Minerals >= 0
				&& technology-ArmyFraction_temp.Unit[ID_Unit].maintenances.Technology >= 0
				&& money-ArmyFraction_temp.Unit[ID_Unit].maintenances.Money >= 0
				&& Army-ArmyFraction_temp.Unit[ID_Unit].maintenances.Army >= 0)
			{
				ArmyFraction_temp.Unit[ID_Unit].CountUnits += 1;
				InfoView();
			}
			else// Если на территории нет энергии, денег, еды, рудника, технологий
			{
				if(PlayerControl)
				{
					GUIControlPanel.CloseToBank();
				}
			}
		}
		else//Индикация недостачты военных
		{
			if(PlayerControl)
			{
				GUIControlPanel.NotArmyDialog();
			}
		}
		SaveGame();
		ArmyFraction_temp.SaveGame();
	}
}
