/*
 * Holds one faction's level, points, move allowance, resources and army, and stores them in
 * PlayerPrefs under keys built from "ST_ID", the faction ID and the field name. Awake loads the
 * saved values only once the "FirstStart" key reads "false". Start then sets the move count from
 * the level and rechecks the level threshold. Each public mutator (AddPlayer*, SetPoints) changes
 * a field and at once calls SaveGame, which also refreshes the five text meshes, so the on-screen
 * values follow every save and load.
 */
using UnityEngine;

public class FractionSettingsLite : MonoBehaviour 
{
	public GameObject WindowsArmy;
	public string Fraction_Name = "";//имя 
	public int ID;//id
	public int ID_Land;
	
	public int LevelFraction = 1;//1-16
	public int PointFraction;//очки на текущем уровне
	public int PointFractionAll;//всего очков
	public int NextLevelPointFraction;//очки след уровня
	
	public Color fraction_color;//цвет фракции
	public float count_attacks;//количество ходов
	/// <summary>
	/// Private, but still persisted: SaveGame writes it, LoadGame reads it back, and each level-up
	/// in LevelChecking raises it by one.
	/// </summary>
	float MAX_count_attacks=1;//Лимит ходов
	public float remaining_attacks;//количество осташихся ходов
	
	public float food, energy, mineral, technology, money;//общее имеюшееся на счету
	public float food_plus, energy_plus, mineral_plus, technology_plus, money_plus;//Сумма изенений за ход (положительное и отрицательное)
	public int army_plus;//+- армии
	public int Army = 5;//общее количество армии имеющие в наличии (для отбытия)
	public int Strong = 5;//сила армии
	public bool attac_union;//участвует в блоках
	public GameObject FractPictures;
	/// <summary>
	/// Raised once per SetResourcesSum call and never saved, so it starts again from zero with each
	/// new instance.
	/// </summary>
	int counter;//количество ходов со старта игры
	public GameObject TerrytoriOfCapyralFraction;//сумма терр капитала

	public tk2dTextMesh LevelGui;
	public tk2dTextMesh PointGui;
	public tk2dTextMesh MineralsGui;
	public tk2dTextMesh TechnologyGui;
	public tk2dTextMesh GoldGui;
	
	/// <summary>
	/// Serializable so the nested counters show in the Inspector; both nested types carry the same
	/// eight integer fields.
	/// </summary>
	[System.Serializable]	
	public class StatisticForEnemy//Статистика Enemy
	{
		public int Unit;
		public int Car;
		public int Tank;
		public int Robot;
		public int Tower;
		public int Money;// $
		public int Mineral;// m
		public int Tech;// tek
	}
	[System.Serializable]	
	public class StatisticForMy//Статистика My
	{
		public int Unit;
		public int Car;
		public int Tank;
		public int Robot;
		public int Tower;
		public int Money;// $
		public int Mineral;// m
		public int Tech;// tek
	}
	
	public float precentWinMy, precentWinVrag;// %
	
	public Armys ArmyFraction, ArmyFraction_2, ArmyFraction_3, ArmyFraction_4, ArmyFraction_temp;
	public StatisticForEnemy StatEnemy;
	public StatisticForEnemy StatMy;
	// $, m, tk
	void Awake()
	{
		// ID must already hold its serialized value here, since every key includes it; when the
		// flag is missing or not "false", the Inspector values stay as they are.
		if(PlayerPrefs.GetString ("FirstStart") == "false")
		{
			LoadGame ();
		}
	}	
	// Use this for initialization
	void Start ()
	{
		// Runs after Awake, so the move count set here replaces any count_attacks just loaded, and
		// LevelChecking may level up on loaded points; that result is only stored at the next
		// SaveGame.
		SetMoveCount();
		LevelChecking ();
	}
	
	//Добавить деньги (игрок)
	public void AddPlayerGold(int m)
	{
		money += m;
		SaveGame();
	}
	//Добавить минералы (игрок)
	public void AddPlayerMineral(int m)
	{
		mineral += m;
		SaveGame();
	}
	//Добавить технологии (игрок)
	public void AddPlayerTechnology(int m)
	{
		technology += m;
		SaveGame();
	}
	
	public void SaveGame()
	{
		// Every call rewrites all persisted fields, not only the one just changed, and then
		// refreshes the text meshes.
		PlayerPrefs.SetInt("ST_ID"+ID.ToString()+"LevelFraction", LevelFraction);
		PlayerPrefs.SetInt("ST_ID"+ID.ToString()+"PointFraction", PointFraction);
		PlayerPrefs.SetInt("ST_ID"+ID.ToString()+"PointFractionAll", PointFractionAll);
		PlayerPrefs.SetInt("ST_ID"+ID.ToString()+"NextLevelPointFraction", NextLevelPointFraction);
		PlayerPrefs.SetFloat("ST_ID" + ID.ToString() + "count_attacks", count_attacks);
		PlayerPrefs.SetFloat("ST_ID" + ID.ToString() + "MAX_count_attacks", MAX_count_attacks);
		PlayerPrefs.SetInt("ST_ID" + ID.ToString() + "Army", Army);
		
		PlayerPrefs.SetFloat("ST_ID" + ID.ToString() + "remaining_attacks", remaining_attacks);
	
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"food", food);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"energy", energy);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"mineral", mineral);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"technology", technology);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"money", money);
		
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"food_plus", food_plus);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"energy_plus", energy_plus);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"mineral_plus", mineral_plus);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"technology_plus", technology_plus);
		PlayerPrefs.SetFloat("ST_ID"+ID.ToString()+"money_plus", money_plus);
		PlayerPrefs.SetInt("ST_ID" + ID.ToString() + "army_plus", army_plus);
		
		SetGuiElement ();
	}
	
	void LoadGame()
	{		
		// The four level fields fall back to their current values when no key exists; the reads
		// further down use the PlayerPrefs default, 0, so a missing key zeroes those fields.
		PointFractionAll = PlayerPrefs.GetInt("ST_ID"+ID.ToString()+"PointFractionAll", PointFractionAll);
		LevelFraction = PlayerPrefs.GetInt("ST_ID"+ID.ToString()+"LevelFraction", LevelFraction);
		PointFraction = PlayerPrefs.GetInt("ST_ID"+ID.ToString()+"PointFraction", PointFraction);
		NextLevelPointFraction = PlayerPrefs.GetInt("ST_ID"+ID.ToString()+"NextLevelPointFraction", NextLevelPointFraction);
		count_attacks = PlayerPrefs.GetFloat("ST_ID" + ID.ToString()+"count_attacks");
		MAX_count_attacks = PlayerPrefs.GetFloat("ST_ID" + ID.ToString()+"MAX_count_attacks");
		Army = PlayerPrefs.GetInt("ST_ID" + ID.ToString()+"Army");
		
		remaining_attacks = PlayerPrefs.GetFloat ("ST_ID" + ID.ToString()+"remaining_attacks");
		
		food = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"food");
		energy = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"energy");
		mineral = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"mineral");
		technology = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"technology");
		money = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"money");
		
		food_plus = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"food_plus");
		energy_plus = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"energy_plus");
		mineral_plus = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"mineral_plus");
		technology_plus = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"technology_plus");
		money_plus = PlayerPrefs.GetFloat("ST_ID"+ID.ToString()+"money_plus");
		army_plus = PlayerPrefs.GetInt("ST_ID" + ID.ToString()+"army_plus");
		
		SetGuiElement ();
	}
	
	public void SetMoveCount()
	{
		count_attacks = 0;
		// The move allowance grows with level: level 1 gives 4 moves and level 16 gives 19.
		count_attacks = LevelFraction+3;
	}
	
	/// <summary>
	/// Applies one turn of per-turn changes to each resource stock, then rebuilds Army and counts
	/// the turn.
	/// </summary>
	void SetResourcesSum()
	{
		food =  food + food_plus;
		
		energy =  energy + energy_plus;
		
		mineral = mineral + mineral_plus;
		
		technology = technology + technology_plus;
		
		money = money + money_plus;
		
		int sumArmys = 0;
		//sumArmys
		for (int i=0; i<=11; i++)
		{
			sumArmys = sumArmys + ArmyFraction.Unit[i].maintenances.Army * ArmyFraction.Unit[i].CountUnits;
		}		
		Army = army_plus - sumArmys;
		counter++;
	}
	
	public void SetArmySum ()
	{
		
	}
	
	void LevelChecking()
	{
		// The threshold is (L(L+1)(L+2) + 30L) * 100, so level 1 needs 3600 points, level 2 needs
		// 8400 and level 3 needs 15000.
		NextLevelPointFraction = (LevelFraction * (LevelFraction + 1) * (LevelFraction + 2) + 30 * LevelFraction) * 100;
		// Gains at most one level per call and resets points to 0, so any excess is dropped: 4000
		// points at level 1 becomes level 2 with 0 points.
		if(PointFraction >= NextLevelPointFraction)
		{
			PointFraction = 0;
			LevelFraction ++;
			MAX_count_attacks ++;
		}
		
		// Level 16 is the cap; there the threshold and the points both read 0, so the points label
		// shows "0/0".
		if(LevelFraction >= 16)
		{
			LevelFraction = 16;
			NextLevelPointFraction = 0;
			PointFraction = 0;
		}
	}
	
	//Заработок очков на уровни
	public void SetPoints(int point)
	{
		// Points go both into the per-level counter, which LevelChecking resets, and into the
		// lifetime total, which is never reset.
		PointFraction += point;
		PointFractionAll +=point;
		LevelChecking ();
		SaveGame ();
	}
	
	public void ShowWindowsArmy()
	{
		// Toggles the army window between two fixed x positions by testing for exactly 582; any
		// other x moves it back to 582.
		if(WindowsArmy.transform.position.x == 582)
		{	
			WindowsArmy.transform.position = new Vector3(5820f, 665f, 703f);
		}else{
			WindowsArmy.transform.position = new Vector3(582f, 665f, 703f);
		}
	}
	
	public void SetGuiElement()
	{
		LevelGui.text = LevelFraction.ToString ();
		// Points are rounded and resources are rounded up, so 12.2 minerals shows as 13; the
		// Commit calls below apply each new text to its mesh.
		PointGui.text = Mathf.Round(PointFraction).ToString() + "/" +NextLevelPointFraction.ToString();
		MineralsGui.text = Mathf.CeilToInt(mineral).ToString();
		TechnologyGui.text = Mathf.CeilToInt(technology).ToString();
		GoldGui.text = Mathf.CeilToInt(money).ToString();
		LevelGui.Commit();
		PointGui.Commit();
		MineralsGui.Commit();
		TechnologyGui.Commit();
		GoldGui.Commit();
	}
}
