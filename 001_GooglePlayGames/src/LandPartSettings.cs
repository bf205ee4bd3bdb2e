/*
 * Models one map territory: its owner faction, resource figures, level, neighbour list and a
 * pending capture countdown, all stored in PlayerPrefs under keys built from "LPS_ID" and the land
 * ID. SaveGame also writes "FirstStart" as "false", the flag both this class and the faction
 * settings check at startup to choose loading over Inspector defaults. Awake hides the attack
 * counter, and Start loads or seeds state and advances any capture. While a capture runs, Update
 * pulses the sprite between owner and attacker colours. LoadGame also consumes the player's last
 * attack result from shared keys, hands over ownership and clears those keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandPartSettings : MonoBehaviour 
{
	public int ID_Land;
	public string Name_Land = "";// имя
	public bool capital;//есть ли на этой террритории капитал
	public bool water;//вода
	public int Award_food = 1000;//ренты за захват земли single
	public int Award_energy = 500;
	public int Award_mineral = 200;
	public int Award_technology = 200;
	public int Award_Money = 100;

	public float MoneyNalog = 50;//ддоход

	public float Base_food = 1000;// цифра на старте не меняеться
	public float Base_energy = 500;// цифра на старте не меняеться
	public float Base_mineral = 200;// цифра на старте не меняеться
	public float Base_technology = 200;// цифра на старте не меняеться
	public float Base_MoneyNalog = 100;// цифра на старте не меняеться
	public float Base_Army = 2;// цифра на старте не меняеться

	public float Now_food = 1000;//общие накопления еды
	public float Now_energy = 500;//общие накоплени энергии
	public float Now_mineral = 200;//общие накопления минералов
	public float Now_technology = 200;//общие накопления технологий
	public float Now_Money = 200;//общие накопления монеты
	public float Now_Army = 100;//учавствуют только в нападениях

	public bool Base_food_b;// есть ли еда на этой территории
	public bool Base_energy_b;// есть ли энергия на этой территории
	public bool Base_mineral_b;// есть ли минералы на этой территории
	public bool Base_technology_b;// есть ли технологии на этой территории

	public float food;//add
	public float energy;//add
	public float mineral;//add
	public float technology;//add
	public float army;//add
	public int Level_Terrytory;//уровень терриотории
	
	public GameObject[] border_area;//добавить список граней
	public FractionSettings Fract;//бот, хозяин

	public GameObject rich_territory_em;//есть всё
	public GameObject capital_em;//столица
	public GameObject food_em;//еда
	public GameObject money_em;//казна
	public GameObject mineral_em;//минералы
	public GameObject energy_em;//энергия
	public GameObject technology_em;//технология
	public GameObject IconThisResource;//иконка этого ресурса
	
	public List<LandPartSettings> border_area_LPS = new List<LandPartSettings>();
	public string SceneName = "";
	
	public float TradePrecent = 1.0f;//процент дохода(с которого имеем), стабильность страны

	public float TPAllowanceTerritory = 0.1f;//поправочный коэф. размера территории

	/// <summary>
	/// These fields are loaded from shared keys, not per-land ones, so every territory reads the
	/// same player attack result; LoadGame acts on it only in the territory whose ID_Land matches
	/// PlayerAtackLand.
	/// </summary>
	public int PlayerAtackFaction;//до чьей терриитории допущен атакующий
	public int PlayerAtackLand;
	public string PlayerAtackStatus;
	public FractionSettings FractAtack;//фракция атакующего
	/// <summary>
	/// Moves left before a pending capture completes; 3 is the value restored after a capture and
	/// whenever no attack is active.
	/// </summary>
	public int NumberMovesDelivery = 3;
	public bool AtackEnemy;

	/// <summary>
	/// Colour pulse state for Update: timelerp moves by 0.01 per frame, and lerpUp flips direction
	/// at each end.
	/// </summary>
	public Color lerpedColor = Color.white;
	public float timelerp = 0.01f;
	public bool lerpUp = true;
	public tk2dSprite Abbility1, Abbility2, Abbility3, Abbility4;
	public tk2dSprite Abbility5, Abbility6, Abbility7, Abbility8;
	public tk2dSprite Abbility9, Abbility10, Abbility11, Abbility12;
	public tk2dSprite Abbility13, Abbility14, Abbility15, Abbility16;
	public tk2dSprite Abbility17, Abbility18,Abbility19, Abbility20;
	public int LevelDifficulty = 1;//уровень сложности
	public tk2dTextMesh TAtackCount;
	public GameObject OAtackCount;

	void Awake()
	{
		// Find with a path looks up these children by hierarchy path under this object's name, so
		// each territory needs a unique name and both child objects must exist.
		OAtackCount = GameObject.Find (this.gameObject.name+"/ArmyLandAttack");
		TAtackCount = GameObject.Find (this.gameObject.name+"/ArmyLandAttack/TextMesh").GetComponent<tk2dTextMesh>();		
		OAtackCount.gameObject.SetActive(false);
	}
	/// <summary>
	/// Leaving the scene destroys the territory and so saves it, which also writes "FirstStart" and
	/// makes the next Start load saved state.
	/// </summary>
	void OnDestroy() 
	{  
		Debug.Log("Script was destroyed");
		SaveGame();         
	}
	// Use this for initialization
	void Start ()
	{
		// SaveGame below writes "FirstStart" as "false". Only that value loads saved state; any
		// other value resets Now_* to the Base_* values.
		if(PlayerPrefs.GetString ("FirstStart") == "false")
		{
			LoadGame ();
		}else{
			SetBaseSumResources();//базовая сумма ресурса
			
			SumLevelUp ();
		}
		// Starting scene load with an active attack uses up one move of the countdown. That can
		// finish the capture, and then the counter stays hidden.
		if(AtackEnemy == true)
		{
			NumberMovesDeliveryMinus();
			OAtackCount.gameObject.SetActive(AtackEnemy);
			TAtackCount.text = NumberMovesDelivery.ToString();
			TAtackCount.Commit();
		}else{			
			OAtackCount.gameObject.SetActive(false);
		}
		
		// Resolves neighbour objects to their components; each entry in border_area is expected to
		// carry a LandPartSettings.
		foreach(GameObject border in border_area)
		{
			border_area_LPS.Add(border.GetComponent<LandPartSettings >());		
		}
		SetIconsDependingResource ();
		SetColors();
		// Fract must be set by now, either from the Inspector or by LoadGame. The player's own
		// territories turn red after SetColors, so red replaces the faction colour until Update or
		// a capture recolours the sprite.
		if(Fract.PlayerControl == true)
		{
			gameObject.GetComponent<tk2dSprite>().color = Color.red;
		}
	}
	
	void Update()
	{
		if(AtackEnemy == false)
		{
			
			return;
		}
		if(AtackEnemy == true)
		{
			OAtackCount.gameObject.SetActive(true);
			TAtackCount.text = NumberMovesDelivery.ToString();
			TAtackCount.Commit();
		}
		// At 0.01 per frame, a full sweep from the owner colour to the attacker colour takes about
		// 100 frames, so the pulse speed depends on frame rate; Color.Lerp clamps t to 0..1, so a
		// small overshoot past either end is clamped.
		if(lerpUp == true)
		{
			timelerp += 0.01f;
		}else{
			timelerp -= 0.01f;
		}
		if(timelerp >= 1)
		{
			lerpUp = false;
		}
		if(timelerp <= 0)
		{
			lerpUp = true;
		}
		
        lerpedColor = Color.Lerp(Fract.fraction_color, FractAtack.fraction_color, timelerp);
		gameObject.GetComponent<tk2dSprite>().color = lerpedColor;
	}
	
	/// <summary>
	/// Counts down one move of a pending capture and does nothing when no attack is active. From
	/// the default 3, the third call reaches 0: ownership passes to FractAtack, the sprite takes
	/// its colour and the counter goes back to 3 for the next attack.
	/// </summary>
	public void NumberMovesDeliveryMinus()
	{
		if(AtackEnemy == true)
		{
			Debug.Log("NumberMovesDelivery*********************************************************************");
			NumberMovesDelivery --;
			
			if(NumberMovesDelivery <= 0)
			{
				AtackEnemy = false;
				Fract = FractAtack;//возвращаем бывшего хозяина
				gameObject.GetComponent<tk2dSprite>().color = Fract.fraction_color;
				NumberMovesDelivery = 3;//возвращаем к норме
			}
		}
	}
	
	
	
	public void SaveGame()
	{
		// The owner is stored under the bare land key as a faction ID; LoadGame turns it back into
		// the scene object named "Fraction_" plus that ID.
		PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString(), Fract.ID);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"food", food);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"energy", energy);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"mineral", mineral);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"technology",technology);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"MoneyNalog", MoneyNalog);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"army", army);
		
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_food", Base_food);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_energy", Base_energy);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_mineral", Base_mineral);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_technology",Base_technology);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_MoneyNalog", Base_MoneyNalog);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Base_Army", Base_Army);
		
		//last
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_food", Now_food);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_energy", Now_energy);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_mineral", Now_mineral);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_technology", Now_technology);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_Army", Now_Army);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"Now_Money", Now_Money);
		PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString()+"Level_Terrytory", Level_Terrytory);
		
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"TradePrecent", TradePrecent);
		PlayerPrefs.SetFloat ("LPS_ID"+ID_Land.ToString()+"TPAllowanceTerritory", TPAllowanceTerritory);
		
		// The counter is written before the reset below, but LoadGame restores 3 anyway whenever
		// the saved attack flag is 0.
		PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString()+"NumberMovesDelivery", NumberMovesDelivery);
		if(AtackEnemy == true)
		{
			// The attacker's ID is written only while an attack is active, and LoadGame reads it
			// only when this flag is 1.
			PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString()+"FractAtack", FractAtack.ID);
			PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString()+"AtackEnemy", 1);
		}else{
			NumberMovesDelivery = 3;
			PlayerPrefs.SetInt ("LPS_ID"+ID_Land.ToString()+"AtackEnemy", 0);
		}
		
		PlayerPrefs.SetString ("FirstStart", "false");
	}
	
	void LoadGame()
	{
		int FractID = PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString());
		// Requires a scene object named "Fraction_" plus the saved ID that carries a
		// FractionSettings component.
		Fract = GameObject.Find ("Fraction_"+FractID.ToString()).GetComponent<FractionSettings>();
		food = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"food",0);
		energy = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"energy",0);
		mineral = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"mineral",0);
		technology = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"technology",0);
		MoneyNalog = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"MoneyNalog",0);
		army = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"army",0);
		
		Base_food = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_food",0);
		Base_energy = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_energy",0);
		Base_mineral = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_mineral",0);
		Base_technology = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_technology",0);
		Base_MoneyNalog = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_MoneyNalog",0);
		Base_Army = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Base_Army");
		
		Now_food = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_food",0);
		Now_energy = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_energy",0);
		Now_mineral = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_mineral",0);
		Now_technology = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_technology",0);		
		Now_Army = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_Army",0);
		Now_Money = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"Now_Money",0);
		
		Level_Terrytory = PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString()+"Level_Terrytory");
		// For a capital owned by faction 1, the territory level follows the faction level instead
		// of the saved value: 1 gives 1, 2 to 6 give 2, 7 to 12 give 3, 13 to 16 give 4, and 17 or
		// more give 5. For example, faction level 8 gives territory level 3. This uses the saved
		// owner, before any attack result below changes Fract.
		if(capital == true && Fract.ID == 1)
		{//Регулируем Terrytory
			
			if(Fract.LevelFraction == 1)
			{
				Level_Terrytory = 1;
			}
			if(Fract.LevelFraction >= 2 && Fract.LevelFraction <= 6)
			{
				Level_Terrytory = 2;
			}
			if(Fract.LevelFraction >= 7 && Fract.LevelFraction <= 12)
			{
				Level_Terrytory = 3;
			}
			if(Fract.LevelFraction >= 13 && Fract.LevelFraction <= 16)
			{
				Level_Terrytory = 4;
			}
			if(Fract.LevelFraction >= 17)
			{
				Level_Terrytory = 5;
			}
		}
		
		TradePrecent = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"TradePrecent");
		TPAllowanceTerritory = PlayerPrefs.GetFloat ("LPS_ID"+ID_Land.ToString()+"TPAllowanceTerritory");
		// These three keys are global and describe the land the player last attacked.
		PlayerAtackFaction = PlayerPrefs.GetInt ("PlayerAtackFaction");
		PlayerAtackLand = PlayerPrefs.GetInt ("PlayerAtackLand");
		PlayerAtackStatus = PlayerPrefs.GetString("PlayerAtackStatus");
		NumberMovesDelivery = PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString()+"NumberMovesDelivery");
		
		// A saved attack comes back in every other territory; in the territory the player
		// attacked, it comes back only when the player lost.
		if(PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString()+"AtackEnemy") == 1)
		{			
				if(PlayerAtackLand != ID_Land)
				{
					AtackEnemy = true;
					int FractAtackID = PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString()+"FractAtack");
					FractAtack = GameObject.Find ("Fraction_"+FractAtackID.ToString()).GetComponent<FractionSettings>();
				}
				
				if(PlayerAtackLand == ID_Land && PlayerAtackStatus == "LostAtack")
				{
					AtackEnemy = true;
					int FractAtackID = PlayerPrefs.GetInt ("LPS_ID"+ID_Land.ToString()+"FractAtack");
					FractAtack = GameObject.Find ("Fraction_"+FractAtackID.ToString()).GetComponent<FractionSettings>();
				}
		}else{			
			// With no saved attack, the counter returns to 3 and its object is hidden.
			NumberMovesDelivery = 3;
			AtackEnemy = false;
			OAtackCount.gameObject.SetActive(false);
		}	
		
		
		//Победа игрока
		if(PlayerAtackLand == ID_Land)
		{
			// The window appears only while "Voited" is absent or equal to "nos", and only for the
			// listed land IDs.
			if(PlayerPrefs.GetString ("Voited", "nos") == "nos")
			{
				if(ID_Land == 22 || ID_Land == 32 || ID_Land == 24)
				{
					Fract.GUIControl.ShowWindowsVoited();
				}
			}
			
			// The attack ends here unless the player lost it, so an attack restored above goes on.
			AtackEnemy = AtackEnemy && PlayerAtackStatus == "LostAtack";
			if(PlayerAtackStatus == "WinAtack")
			{
				// On a win, the territory passes to the scene object "Fraction_1", which also
				// receives this land's money, mineral and technology awards; WinnerCount keeps a
				// running total of wins across loads.
				Fract = GameObject.Find ("Fraction_1").GetComponent<FractionSettings>();
				Fract.AddPlayerGold(Award_Money);
				Fract.AddPlayerMineral(Award_mineral);
				Fract.AddPlayerTechnology(Award_technology);
				int winnerCount = PlayerPrefs.GetInt("WinnerCount",0);
				winnerCount++;
				PlayerPrefs.SetInt("WinnerCount", winnerCount);
				Fract.SaveGame ();
			}
			
			if(PlayerAtackStatus == "LostAtack")
			{
				// On a loss, the territory goes to the faction whose ID PlayerAtackFaction holds,
				// and any restored attack stays active.
				Fract = GameObject.Find ("Fraction_"+PlayerAtackFaction.ToString()).GetComponent<FractionSettings>();
			}
			//reseting
			PlayerPrefs.SetInt ("PlayerAtackFaction",-100);
			PlayerPrefs.SetInt ("PlayerAtackLand",-100);
			PlayerPrefs.SetString ("PlayerAtackStatus","Neutral");
		}
	}

	//Установка базовой суммы ресурса
	public void SetBaseSumResources()
	{
		// Seeds current stocks from the base figures on a fresh start; Now_Army keeps its field
		// value, and Now_Money comes from Base_MoneyNalog.
		Now_food = Base_food;
		Now_energy = Base_energy;
		Now_mineral = Base_mineral;
		Now_technology = Base_technology;
		Now_Money = Base_MoneyNalog;
	}

	public void SumLevelUp()
	{	
		Nalog_Change();
	}
	
	public void Nalog_DN()
	{
	}
	
	public void Nalog_UP()
	{
	}
	
	public void TradePrecentCalc()
	{
	}
	
	public void Nalog_Change()
	{	
		TradePrecentCalc();
		SetCaptureSum();
	}
	
	//Установка цвета
	public void SetColors()
	{
		gameObject.GetComponent<tk2dSprite>().color = Fract.fraction_color;
	}
	
	public void SetCaptureSum()
	{		
	}
	
	//иконки зависимые от ресурса
	private void SetIconsDependingResource()//внешний вид иконок
	{
		// Icons are created in order and each match replaces the one before, so the last match is
		// the one kept. A capital that also has resources ends up showing its last resource icon.
		if (capital == false && Base_food_b == false && Base_energy_b == false && Base_mineral_b == false && Base_technology_b == false)
		{
			// The money icon is the fallback for a non-capital with no resource flags, so each
			// combination of flags leaves exactly one icon. Every icon is placed at the
			// territory's position, shifted 0.1 along negative z.
			IconThisResource = Instantiate(money_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		if (capital == true)
		{
			IconThisResource = Instantiate(capital_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		if (Base_food_b == true)
		{
			Destroy(IconThisResource);
			IconThisResource = Instantiate(food_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		if (Base_energy_b == true)
		{
			Destroy(IconThisResource);
			IconThisResource = Instantiate(energy_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		if (Base_mineral_b == true)
		{
			Destroy(IconThisResource);
			IconThisResource = Instantiate(mineral_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		if (Base_technology_b == true)
		{
			Destroy(IconThisResource);
			IconThisResource = Instantiate(technology_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		// A non-capital with all four resources gets the rich icon in place of the technology icon
		// set just above.
		if (capital == false && Base_food_b == true &&  Base_energy_b == true &&  Base_mineral_b == true && Base_technology_b == true)
		{
			Destroy(IconThisResource);
			IconThisResource = Instantiate(rich_territory_em, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity) as GameObject;
		}
		// Levels 2 to 5 switch on the icon's child "rang_1" to "rang_4", so level 3 enables
		// "rang_2"; levels 0 and 1 show no badge. Level_Terrytory is already loaded here because
		// Start runs LoadGame first.
		if(Level_Terrytory > 1 && Level_Terrytory <= 5)
		{
			if(IconThisResource != null)
			{
				IconThisResource.transform.FindChild("rang_"+ (Level_Terrytory-1).ToString()).active = true;
			}
		}
	}

	void OnDrawGizmosSelected()
	{
		// Editor-only marker drawn while the territory is selected: a sphere of radius 20, green
		// when the mineral flag is set and yellow otherwise.
		if (Base_mineral_b == false)
		{
			Gizmos.color = Color.yellow;
		}
		if (Base_mineral_b == true)
		{
			Gizmos.color = Color.green;
		}
		
		Gizmos.DrawSphere(transform.position, 20);
	}
}
