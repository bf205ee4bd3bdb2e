/*
 * Holds the hero's five stats, their upgrade levels, and upgrade purchases paid with faction money
 * or granted as free awards. Stats persist in PlayerPrefs, and LoadGame reads them in Start. With
 * Game set, the stats are copied into US, SIT and AI; otherwise the faction object is looked up
 * and the value and price labels are refreshed. Each purchase changes a stat, raises its level and
 * saves both the hero and the faction, and in menu mode that save recomputes the next step and
 * price from the new value.
 */
using UnityEngine;

public class HeroSettings : MonoBehaviour {
	/// <summary>
	/// Chooses the mode: true copies stats into US, SIT and AI, while false drives the menu labels
	/// and free buttons.
	/// </summary>
	public bool Game;
	public UnitSettings US;
	public AIFollow AI;
	public ShotingInTarget SIT;
	public float HP = 100;
	public float AtackRange = 100;
	public float Damage = 100;
	public float TimeRech = 100;
	public float Speed = 100;
	public int LHP = 1;
	public int LAtackRange = 1;
	public int LDamage = 1;
	public int LTimeRech = 1;
	public int LSpeed = 1;
	/// <summary>
	/// The P fields hold the step each upgrade adds, which SetGUIElement recomputes as a share of
	/// the current stat.
	/// </summary>
	public float PHP = 10f;
	public float PAtackRange = 1f;
	public float PDamage = 1f;
	public float PTimeRech = 0.1f;
	public float PSpeed = 0.1f;
	/// <summary>
	/// The C fields are the money prices of the next upgrade, rounded up to whole numbers.
	/// </summary>
	public float CHP;
	public float CAtackRange;
	public float CDamage;
	public float CTimeRech;
	public float CSpeed;
	
	public FractionSettings fract;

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

	/// <summary>
	/// Names the stat a free upgrade targets ("HP", "Range", "Damage", "Time" or "Speed"); "null"
	/// means none is pending.
	/// </summary>
	public string Award="null";

	// Use this for initialization
	void Start () {

		if(!Game) {
			fract = GameObject.Find("Fraction_1").GetComponent<FractionSettings>();
		}

		LoadGame();
	}
	/// <summary>
	/// Applies the pending award at once and clears it; RewardAward has already reset Award, so the
	/// second reset changes nothing.
	/// </summary>
	public void ShowAds()
	{   
		RewardAward();
		Award = "null";
	}

	public void SaveGame()
	{
		PlayerPrefs.SetFloat("HP_Hero", this.HP);
		PlayerPrefs.SetFloat("AtackRange_Hero", this.AtackRange);
		PlayerPrefs.SetFloat("Damage_Hero", this.Damage);
		PlayerPrefs.SetFloat("TimeRech_Hero", this.TimeRech);
		PlayerPrefs.SetFloat("Speed_Hero", this.Speed);
		PlayerPrefs.SetInt("HP_Hero_level", this.LHP);
		PlayerPrefs.SetInt("AtackRange_Hero_level", this.LAtackRange);
		PlayerPrefs.SetInt("Damage_Hero_level", this.LDamage);
		PlayerPrefs.SetInt("TimeRech_Hero_level", this.LTimeRech);
		PlayerPrefs.SetInt("Speed_Hero_level", this.LSpeed);

		if(!Game) {
			SetGUIElement();
		}
	}
	private void LoadGame()
	{
		// First-run defaults are 1500 HP, range 30, damage 10.1, recharge 4.6 and speed 3; levels
		// fall back to their field values, which are 1 by default.
		this.HP = PlayerPrefs.GetFloat("HP_Hero", 1500f);
		this.AtackRange = PlayerPrefs.GetFloat("AtackRange_Hero", 30f);
		this.Damage = PlayerPrefs.GetFloat("Damage_Hero", 10.1f);
		this.TimeRech = PlayerPrefs.GetFloat("TimeRech_Hero", 4.6f);
		this.Speed = PlayerPrefs.GetFloat("Speed_Hero", 3f);
		LHP = PlayerPrefs.GetInt("HP_Hero_level", LHP);
		LAtackRange = PlayerPrefs.GetInt("AtackRange_Hero_level", LAtackRange);
		LDamage = PlayerPrefs.GetInt("Damage_Hero_level", LDamage);
		LTimeRech = PlayerPrefs.GetInt("TimeRech_Hero_level", LTimeRech);
		LSpeed = PlayerPrefs.GetInt("Speed_Hero_level", LSpeed);

		if(!Game) {
			SetGUIElement();
			SetFreeButton();
		}

		if(Game) {
			US.HP = HP;
			SIT.DistanceToTarget = AtackRange;
			SIT.Damage = Damage;
			SIT.RechargeTime = TimeRech;
			AI.moveSpeed = Speed;
		}
	}
	//сделать кнопки бесплатных вещей видимыми или невидимыми
	private void SetFreeButton()
	{
		// A free upgrade is offered only at even levels from 2 to 10, so level 1 or 12 hides the
		// button.
		if(LHP == 2 || LHP == 4 || LHP == 6 || LHP == 8 || LHP == 10 ) {
            BHP_FREE.SetActive(true);
        }
        else 
        {
            BHP_FREE.SetActive(false); 
        }
   		if(LAtackRange == 2 || LAtackRange == 4 || LAtackRange == 6 || LAtackRange == 8 || LAtackRange == 10 ) {
            BRange_FREE.SetActive(true);
        }
        else 
        { 
            BRange_FREE.SetActive(false); 
        }
        if(LDamage == 2 || LDamage == 4 || LDamage == 6 || LDamage == 8 || LDamage == 10 ) {
            BDamage_FREE.SetActive(true);
        }
        else 
        { 
            BDamage_FREE.SetActive(false); 
        } 
        if(LTimeRech == 2 || LTimeRech == 4 || LTimeRech == 6 || LTimeRech == 8 || LTimeRech == 10 ) {
            BTime_FREE.SetActive(true);
        }
        else 
        { 
            BTime_FREE.SetActive(false); 
        } 
        if(LSpeed == 2 || LSpeed == 4 || LSpeed == 6 || LSpeed == 8 || LSpeed == 10 ) {
            BSpeed_FREE.SetActive(true);
        }
        else 
        { 
            BSpeed_FREE.SetActive(false); 
        } 
	}

	private void SetGUIElement() 
	{
		SetFreeButton();
			// Each step is a fixed share of the current stat, so steps grow as the stat grows; for
			// example, HP 1500 gives a step of 15 and a price of ceil(15 × 12) = 180.
			PHP = HP*0.01f;
			PAtackRange = AtackRange*0.076f;
			PDamage = Damage*0.086f;
			PTimeRech = TimeRech*0.056f;
			PSpeed = Speed*0.096f;
			CHP = Mathf.CeilToInt(PHP*12);
			CAtackRange = Mathf.CeilToInt(PAtackRange*1200);
			CDamage = Mathf.CeilToInt(PDamage*1680);
			// Only the recharge price also scales with its level: recharge 4.6 at level 1 gives a
			// step of 0.2576 and a price of ceil(489.44) = 490.
			CTimeRech = Mathf.CeilToInt(LTimeRech*PTimeRech*1900);
			CSpeed = Mathf.CeilToInt(PSpeed*1600);
			THP.text = Mathf.CeilToInt(HP).ToString();
			TAtackRange.text = Mathf.CeilToInt(AtackRange).ToString();
			// Damage is shown multiplied by 30, for both its value and its step, while the stored
			// damage stays unscaled.
			TDamage.text = Mathf.CeilToInt(Damage*30).ToString();
			TTimeRech.text = TimeRech.ToString();
			TSpeed.text = Mathf.CeilToInt(Speed).ToString();
			TPHP.text = "+"+PHP.ToString();
			TPAtackRange.text = "+"+PAtackRange.ToString();
			TPDamage.text = "+"+(PDamage*30).ToString();
			TPTimeRech.text = "-"+PTimeRech.ToString();
			TPSpeed.text = "+"+PSpeed.ToString();
			TCHP.text = CHP.ToString();
			TCAtackRange.text = CAtackRange.ToString();
			TCDamage.text = CDamage.ToString();
			TCTimeRech.text = CTimeRech.ToString();
			TCSpeed.text = CSpeed.ToString();
			THP.Commit();
			TAtackRange.Commit();
			TDamage.Commit();
			TTimeRech.Commit();
			TSpeed.Commit();
			TPHP.Commit();
			TPAtackRange.Commit();
			TPDamage.Commit();
			TPTimeRech.Commit();
			TPSpeed.Commit();
			TCHP.Commit();
			TCAtackRange.Commit();
			TCDamage.Commit();
			TCTimeRech.Commit();
			TCSpeed.Commit();
	}

	/// <summary>
	/// Adds the step from the last label refresh to the named stat; an unknown Award still saves
	/// both objects.
	/// </summary>
	private void RewardAward()
	{	
		if(Award == "HP") {
			this.HP = HP+PHP;
			LHP++;
		}
		if(Award == "Range") {
			this.AtackRange = AtackRange+PAtackRange;
			LAtackRange++;
		}
		if(Award == "Damage") {
			this.Damage = Damage+PDamage;
			LDamage++;
		}
		if(Award == "Time") {
			this.TimeRech = TimeRech-PTimeRech;
			LTimeRech++;
		}
		if(Award == "Speed") {
			this.Speed = Speed+PSpeed;
			LSpeed++;
		}
		SaveGame();
		fract.SaveGame();
		Award = "null";
	}
	
	private void BuyHP()
	{
		// The purchase needs the money to stay at or above zero after paying; otherwise the
		// buy-quest window opens and nothing changes.
		if(fract.money-CHP >= 0) {
			fract.money = fract.money-CHP;
			HP = HP+PHP;
			LHP++;
			
			SaveGame();
			fract.SaveGame();
		}
		else 
		{
			fract.GUIControl.ShowWindowsBuyQuest(95);
		} 
	}
	/// <summary>
	/// Free upgrades skip the price check and go through ShowAds once the stat name is set.
	/// </summary>
	private void BuyHPFree()
	{
		Award = "HP";
		ShowAds();
	}
	private void BuyAtackRange()
	{	
		if(fract.money-CAtackRange >=0) {
			fract.money = fract.money-CAtackRange;
			AtackRange = AtackRange+PAtackRange;
			LAtackRange++;

			SaveGame();
			fract.SaveGame();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest(100);
		}
	}
	private void BuyRangeFree()
	{	
		Award = "Range";
		ShowAds();
	}
	private void BuyDamage()
	{
		if(fract.money-CDamage >=0) {
			fract.money = fract.money-CDamage;
			Damage = Damage+PDamage;
			LDamage++;
			
			SaveGame();
			fract.SaveGame();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest(94);
		}
	}
	private void BuyDamageFree()
	{
		Award = "Damage";
		ShowAds();
	}
	private void BuyTimeRech()
	{
		// Recharge upgrades stop once the time is 0.1 or less; after that the call does nothing,
		// not even opening the buy-quest window.
		if(TimeRech > 0.1) {
			if(fract.money-CTimeRech >=0) {
				fract.money = fract.money-CTimeRech;
				TimeRech = TimeRech-PTimeRech;
				LTimeRech++;
				
				SaveGame();
				fract.SaveGame();
			} else {
				fract.GUIControl.ShowWindowsBuyQuest(94);
			}
		}
	}
	private void BuyTimeFree()
	{
		Award = "Time";
		ShowAds();
	}
	private void BuySpeed()
	{
		if(fract.money-CSpeed >=0) {
			fract.money = fract.money-CSpeed;
			Speed = Speed+PSpeed;
			LSpeed++;
			
			SaveGame();
			fract.SaveGame();
		} else {
			fract.GUIControl.ShowWindowsBuyQuest(94);
		}
	}
	private void BuySpeedFree()
	{
		Award = "Speed";
		ShowAds();
	}
}
