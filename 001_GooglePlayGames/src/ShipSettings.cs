/*
 * Keeps the hero's five upgradable stats (HP, attack range, damage, recharge time, speed) and
 * their levels in PlayerPrefs, and works in one of two modes set by Game. In the menu (Game
 * false), LoadGame reads the saved values, then SetGUIElement works out each stat's upgrade step
 * and coin price and writes them into the text meshes. Each Buy method spends fract.money. Each
 * Buy…Free method sets Award and goes through ShowAds to RewardAward. Every upgrade calls
 * SaveGame, which saves and refreshes the display, then fract.SaveGame. In battle (Game true),
 * LoadGame only pushes the stored stats into the unit, shooting and movement components.
 */
using UnityEngine;

public class ShipSettings : MonoBehaviour
{
	public bool Game;
	/// <summary>
	/// Name of the stat that RewardAward grants: "HP", "Range", "Damage", "Time" or "Speed". Any
	/// other value, "null" included, grants nothing but still saves.
	/// </summary>
	public string Award = "null";
	public UnitSettings US;
	public AIFollow AI;
	public ShotingInTarget SIT;

	/// <summary>
	/// Current stat values. LoadGame overwrites them from PlayerPrefs on Start with its own
	/// defaults, so these inspector values are not used as starting stats.
	/// </summary>
	public float HP = 100;
	public float AtackRange = 100;
	public float Damage = 100;
	public float TimeRech = 100;
	public float Speed = 100;

	/// <summary>
	/// Coin price of the next upgrade of each stat, recomputed in SetGUIElement.
	/// </summary>
	public float CHP;
	public float CAtackRange;
	public float CDamage;
	public float CTimeRech;
	public float CSpeed;

	public FractionSettings fract;

	/// <summary>
	/// One upgrade level per stat; each purchase or reward adds 1. Their inspector values serve as
	/// the load defaults when no level is saved.
	/// </summary>
	public int LHP = 1;
	public int LAtackRange = 1;
	public int LDamage = 1;
	public int LTimeRech = 1;
	public int LSpeed = 1;

	/// <summary>
	/// Step added to each stat per upgrade (subtracted, for TimeRech). Only SetGUIElement
	/// recalculates them, so in battle mode they keep these inspector values.
	/// </summary>
	public float PHP = 10;
	public float PAtackRange = 1;
	public float PDamage = 1;
	public float PTimeRech = 0.1f;
	public float PSpeed = 0.1f;

	/// <summary>
	/// Ad-upgrade buttons, which SetFreeButton shows only at even levels from 2 through 10.
	/// </summary>
	public GameObject BHP_FREE;
	public GameObject BRange_FREE;
	public GameObject BDamage_FREE;
	public GameObject BTime_FREE;
	public GameObject BSpeed_FREE;

	public tk2dTextMesh THP;
	public tk2dTextMesh TAtackRange;
	public tk2dTextMesh TDamage; 
	public tk2dTextMesh TTimeRech;
	public tk2dTextMesh TSpeed;

	public tk2dTextMesh TPHP;
	public tk2dTextMesh TPAtackRange;
	public tk2dTextMesh TPDamage;
	public tk2dTextMesh TPTimeRech;
	public tk2dTextMesh TPSpeed;

	public tk2dTextMesh TCHP;
	public tk2dTextMesh TCAtackRange;
	public tk2dTextMesh TCDamage;
	public tk2dTextMesh TCTimeRech;
	public tk2dTextMesh TCSpeed;

	void Start ()
	{
		// In the menu the faction is found by object name; in battle fract keeps whatever the
		// inspector assigned.
		if (!Game) {
			fract = GameObject.Find ("Fraction_1").GetComponent<FractionSettings> ();
		}
		LoadGame ();
	}

	public void ShowAds ()
	{
		RewardAward ();
		Award = "null";
	}

	public void SaveGame ()
	{ 
		// Saved under fixed keys that LoadGame reads back.
		PlayerPrefs.SetFloat ("HP_Hero", HP);
		PlayerPrefs.SetFloat ("AtackRange_Hero", AtackRange);
		PlayerPrefs.SetFloat ("Damage_Hero", Damage);
		PlayerPrefs.SetFloat ("TimeRech_Hero", TimeRech);
		PlayerPrefs.SetFloat ("Speed_Hero", Speed);
		PlayerPrefs.SetInt ("HP_Hero_level", LHP);
		PlayerPrefs.SetInt ("AtackRange_Hero_level", LAtackRange);
		PlayerPrefs.SetInt ("Damage_Hero_level", LDamage);
		PlayerPrefs.SetInt ("TimeRech_Hero_level", LTimeRech);
		PlayerPrefs.SetInt ("Speed_Hero_level", LSpeed);
		// Recomputes steps, prices and labels from the new values, so the next purchase uses the
		// raised price.
		if (!Game) {
			SetGUIElement ();
		}
	}

	private void LoadGame ()
	{
		// The second arguments are the starting stats for a fresh save: 3800 HP, 70 range, 15
		// damage, 6 recharge time, 10 speed.
		HP = PlayerPrefs.GetFloat ("HP_Hero", 3800);
		AtackRange = PlayerPrefs.GetFloat ("AtackRange_Hero", 70);
		Damage = PlayerPrefs.GetFloat ("Damage_Hero", 15);
		TimeRech = PlayerPrefs.GetFloat ("TimeRech_Hero", 6);
		Speed = PlayerPrefs.GetFloat ("Speed_Hero", 10);

		LHP = PlayerPrefs.GetInt ("HP_Hero_level", LHP);
		LAtackRange = PlayerPrefs.GetInt ("AtackRange_Hero_level", LAtackRange);
		LDamage = PlayerPrefs.GetInt ("Damage_Hero_level", LDamage);
		LTimeRech = PlayerPrefs.GetInt ("TimeRech_Hero_level", LTimeRech);
		LSpeed = PlayerPrefs.GetInt ("Speed_Hero_level", LSpeed);

		if (!Game) {
			SetGUIElement ();
			SetFreeButton ();
		}

		// Battle mode copies the stored stats onto the live unit: HP to UnitSettings, range,
		// damage and recharge to the shooter, speed to the follower AI.
		if (Game) {
			US.HP = HP;
			SIT.DistanceToTarget = AtackRange;
			SIT.Damage = Damage;
			SIT.RechargeTime = TimeRech;
			AI.moveSpeed = Speed;
		}
	}

	private void SetFreeButton ()
	{
		// Levels 2, 4, 6, 8 and 10 enable the free button; odd levels and levels above 10 hide it.
		// Example: a purchase taking LHP from 1 to 2 shows the HP ad button.
		if (LHP == 2 || LHP == 4 || LHP == 6 || LHP == 8 || LHP == 10) {
			BHP_FREE.SetActive (true);
		} else {
			BHP_FREE.SetActive (false);
		}
        
		if (LAtackRange == 2 || LAtackRange == 4 || LAtackRange == 6 || LAtackRange == 8 || LAtackRange == 10) {
			BRange_FREE.SetActive (true);
		} else {
			BRange_FREE.SetActive (false);
		}
        
		if (LDamage == 2 || LDamage == 4 || LDamage == 6 || LDamage == 8 || LDamage == 10) {
			BDamage_FREE.SetActive (true);
		} else {
			BDamage_FREE.SetActive (false);
		}
        
		if (LTimeRech == 2 || LTimeRech == 4 || LTimeRech == 6 || LTimeRech == 8 || LTimeRech == 10) {
			BTime_FREE.SetActive (true);
		} else {
			BTime_FREE.SetActive (false);
		}
        
		if (LSpeed == 2 || LSpeed == 4 || LSpeed == 6 || LSpeed == 8 || LSpeed == 10) {
			BSpeed_FREE.SetActive (true);
		} else {
			BSpeed_FREE.SetActive (false);
		}
	}

	private void SetGUIElement ()
	{
		SetFreeButton ();
		// Each step is a fixed fraction of the current stat and each price a multiple of the step,
		// so both grow as the stat grows. Example with 3800 HP: PHP = 38, CHP = ceil(38 * 12) =
		// 456.
		PHP = HP * 0.01f;
		PAtackRange = AtackRange * 0.076f;
		PDamage = Damage * 0.086f;
		PTimeRech = TimeRech * 0.056f;
		PSpeed = Speed * 0.096f;
		CHP = Mathf.CeilToInt (PHP * 12);
		CAtackRange = Mathf.CeilToInt (PAtackRange * 1200);
		CDamage = Mathf.CeilToInt (PDamage * 1680);
		// The recharge price also scales with its level: with TimeRech 6, PTimeRech = 0.336, so
		// level 1 costs ceil(638.4) = 639 and level 2 costs ceil(1276.8) = 1277.
		CTimeRech = Mathf.CeilToInt (LTimeRech * PTimeRech * 1900);
		CSpeed = Mathf.CeilToInt (PSpeed * 1600);
        
		THP.text = Mathf.CeilToInt (HP).ToString ();
		TAtackRange.text = Mathf.CeilToInt (AtackRange).ToString ();
		// Damage and its step are shown multiplied by 30; the stored Damage stays unscaled.
		TDamage.text = Mathf.CeilToInt (Damage * 30).ToString ();
		TTimeRech.text = TimeRech.ToString ();
		TSpeed.text = Mathf.CeilToInt (Speed).ToString ();
        
		TPHP.text = "+" + PHP.ToString ();
		TPAtackRange.text = "+"+PAtackRange.ToString ();
		TPDamage.text = "+"+(PDamage*30).ToString ();
		// The minus sign is there because the recharge upgrade lowers TimeRech.
		TPTimeRech.text = "-"+PTimeRech.ToString ();
		TPSpeed.text = "+"+PSpeed.ToString ();
        
		TCHP.text = CHP.ToString ();
		TCAtackRange.text = CAtackRange.ToString ();
		TCDamage.text = CDamage.ToString ();
		TCTimeRech.text = CTimeRech.ToString ();
		TCSpeed.text = CSpeed.ToString ();
        
		// tk2d text meshes rebuild only on Commit, so the new text does not appear until these
		// calls run.
		THP.Commit ();
		TAtackRange.Commit ();
		TDamage.Commit ();
		TTimeRech.Commit ();
		TSpeed.Commit ();
        
		TPHP.Commit ();
		TPAtackRange.Commit ();
		TPDamage.Commit ();
		TPTimeRech.Commit ();
		TPSpeed.Commit ();
        
		TCHP.Commit ();
		TCAtackRange.Commit ();
		TCDamage.Commit ();
		TCTimeRech.Commit ();
		TCSpeed.Commit ();
	}

	private void RewardAward ()
	{
		// Uses the step from the last SetGUIElement call; SaveGame below then recomputes the steps
		// for the next upgrade.
		if (Award == "HP") {
			HP += PHP;
			LHP++;
		}
		if (Award == "Range") {
			AtackRange += PAtackRange;
			LAtackRange++;
		}
		if (Award == "Damage") {
			Damage += PDamage;
			LDamage++;
		}
		if (Award == "Time") {
			TimeRech -= PTimeRech;
			LTimeRech++;
		}
		if (Award == "Speed") {
			Speed += PSpeed;
			LSpeed++;
		}
        
		SaveGame ();
		// Saves the faction data too, as the paid Buy methods do.
		fract.SaveGame ();
		Award = "null";
	}

	private void BuyHP ()
	{
		// A purchase goes through when money equals or exceeds the price. Otherwise the buy-quest
		// window opens with a fixed id and no stat changes.
		if ((fract.money - CHP) >= 0) {
			fract.money -= CHP;
			HP += PHP;
			LHP++;
			SaveGame ();
			fract.SaveGame ();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest (95);
		}
	}
	//Кнопка_Купить_за_рекламу_жизнь_танка
	private void BuyHPFree ()
	{    
		// Free upgrade: records which stat to raise, then ShowAds applies it without charging
		// money.
		Award = "HP";
		ShowAds ();
	}

	private void BuyAtackRange ()
	{ 
		if ((fract.money - CAtackRange) >= 0) {
			fract.money -= CAtackRange;
			AtackRange += PAtackRange;
			LAtackRange++;
			SaveGame ();
			fract.SaveGame ();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest (100);
		}
	}
	//Кнопка_Купить_за_рекламу_дистанция_спелла
	private void BuyRangeFree ()
	{
		Award = "Range";
		ShowAds ();
	}

	private void BuyDamage ()
	{ 
		if ((fract.money - CDamage) >= 0) {
			fract.money -= CDamage;
			Damage += PDamage;
			LDamage++;
			SaveGame ();
			fract.SaveGame ();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest (94);
		}
	}

	private void BuyDamageFree ()
	{    
		Award = "Damage";
		ShowAds ();
	}

	private void BuyTimeRech ()
	{
		// Recharge can be bought only while TimeRech is above 0.1. At or below that, the call does
		// nothing and no window opens.
		if (TimeRech > 0.1) {
			if ((fract.money - CTimeRech) >= 0) {
				fract.money -= CTimeRech;
				TimeRech -= PTimeRech;
				LTimeRech++;
				SaveGame ();
				fract.SaveGame ();
			} else {
				fract.GUIControl.ShowWindowsBuyQuest (94);
			}
		}
	}
	//Кнопка_Купить_за_рекламу_интервал
	private void BuyTimeFree ()
	{
		Award = "Time";
		ShowAds ();
	}

	private void BuySpeed ()
	{
    
		if ((fract.money - CSpeed) >= 0) {
			fract.money -= CSpeed;
			Speed += PSpeed;
			LSpeed++;
			SaveGame ();
			fract.SaveGame ();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest (94);
		}
	}

	private void BuySpeedFree ()
	{
		Award = "Speed";
		ShowAds ();
	}
}
