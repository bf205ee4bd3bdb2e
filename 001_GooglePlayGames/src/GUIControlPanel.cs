/*
 * Fills the game's map HUD with data and controls which of its dialog windows are visible. Each
 * public method takes game data, such as the selected land, the player's faction, resource totals
 * or a unit index, and writes it into tk2d text meshes, sprites and buttons. It then commits each
 * text mesh and switches the matching GameObject on or off. Most "show" methods first hide the
 * competing panels, so opening one info view closes the others. Buying a unit takes two calls in
 * order: DWBuy_Set_Info_Armys stores the army number in SetArmys, and DWBuy_Set_Info reads that
 * number to pick the unit list it displays.
 */
using System;
using System.Collections.Generic;using UnityEngine;
public class GUIControlPanel : MonoBehaviour {
	
	/// <summary>
	/// Dialog roots assigned in the inspector. Every method below calls SetActive or reads
	/// activeSelf on these without a null check, so each one it touches must be assigned.
	/// </summary>
	public GameObject DialogWindowsMenu;
	public GameObject DialogToBank;
	public GameObject DialogToMove;
	public GameObject DialogNotArmy;
	public GameObject History_0;
	public GameObject Panel_Info; 
	/// <summary>
	/// There is one info window per army list. ShowInfoArmy hides all four and then opens at most
	/// one of them.
	/// </summary>
	public GameObject Info_Army_1;
	public GameObject Info_Army_2;
	public GameObject Info_Army_3;
	public GameObject Info_Army_4;
	/// <summary>
	/// ShowInfoStruct toggles only Info_Struct. InfoStruct_Close, ShowInfoArmy and CloseAllWindows
	/// hide all four of these.
	/// </summary>
	public  GameObject Info_Struct;
	public  GameObject Info_Struct_2;
	public  GameObject Info_Struct_3;
	public  GameObject Info_Struct_4;
	public  GameObject InfoUnits_Struct;
	public GameObject DialogCapture_Info;
	public  GameObject DialogUpdate_Info;
	public tk2dTextMesh Panel_Screen;
	public GameObject Dohod_Info;
	public  GameObject Rashod_Info;
	public GameObject Talk_Fraction;
	public GameObject Units_Buy_Info;
	/// <summary>
	/// Tint applied by ShowInfoArmy_SetInfo to the unit icons of entries whose
	/// UnitStruct.ResearchStatus is false. Researched entries are set back to white.
	/// </summary>
	public Color HideColor;
	
	/// <summary>
	/// Unit lists for armies 1 to 4, chosen by SetArmys. armInfo_temp holds the list picked by the
	/// last DWBuy_Set_Info call. If SetArmys is outside 1 to 4, no branch assigns it and it keeps
	/// its previous reference.
	/// </summary>
	public Armys armInfo;
	public Armys armInfo_2;
	public Armys armInfo_3;
	public Armys armInfo_4;
	public Armys armInfo_temp;
	public GameObject Bank;
	
	public TutorialManager TU;
	UnitSettings US;
	/// <summary>
	/// SIN and AIF, like the field above, are overwritten by every DWBuy_Set_Info call from the
	/// chosen unit prefab's components and are read only within that call.
	/// </summary>
	ShotingInTarget SIN;
	AIFollow AIF;
	
	/// <summary>
	/// [System.Serializable] on this class and the following nested classes makes Unity show each
	/// group of widget references as one foldout in the inspector. The classes hold references only
	/// and contain no logic.
	/// </summary>
	[System.Serializable]
	public class DialogWindowsFinanceText {
		/// <summary>
		/// Written by DWFinanceText_SetArmy_SetInfo: current totals here and gains in the _plus
		/// fields.
		/// </summary>
		public tk2dTextMesh FinanceText_food;
		public  tk2dTextMesh FinanceText_energy;
		public  tk2dTextMesh FinanceText_minerals;
		public  tk2dTextMesh FinanceText_technology;
		public  tk2dTextMesh FinanceText_money;
		public  tk2dTextMesh FinanceText_army;
		public  tk2dTextMesh FinanceText_points;
		public  tk2dTextMesh FinanceText_points2;
		public  tk2dTextMesh FinanceText_points3;
		
		public  tk2dTextMesh FinanceText_food_plus;
		public  tk2dTextMesh FinanceText_energy_plus;
		public  tk2dTextMesh FinanceText_minerals_plus;
		public  tk2dTextMesh FinanceText_technology_plus;
		public  tk2dTextMesh FinanceText_money_plus;
		public  tk2dTextMesh FinanceText_army_plus;
		
		public  tk2dTextMesh FinanceText_food_army;
		public  tk2dTextMesh FinanceText_energy_army;
		public  tk2dTextMesh FinanceText_minerals_army;
		public  tk2dTextMesh FinanceText_technology_army;
		public  tk2dTextMesh FinanceText_money_army;
	}
	public DialogWindowsFinanceText DWFinanceText;
	
	[System.Serializable]
	public class DialogWindowsLandInfo {
		/// <summary>
		/// Filled by DWFinanceText_SelectedLand. The two Nalog buttons are re-pointed at each newly
		/// selected land's GameObject, so their messages go to that land.
		/// </summary>
		public  tk2dSprite Panel_Land_Texture;
		public  tk2dTextMesh Panel_Land_Name;
		public  tk2dTextMesh Label_Level_Land;
		public  tk2dTextMesh Money_InfoNalog;
		public  tk2dTextMesh Army_InfoNalog;
		public  tk2dTextMesh Food_Info;
		public  tk2dTextMesh Energy_Info;
		public  tk2dTextMesh Minerals_Info;
		public  tk2dTextMesh Technology_Info;
		public  tk2dButton Button_Up_Nalog;
		public  tk2dButton Button_Down_Nalog;
		public  tk2dButton Button_Attack;
		public  tk2dButton	Button_Update_Land;
		public  tk2dButton	Button_Update_Land2;
		public  tk2dTextMesh Text_Update_Land2;
	}
	public DialogWindowsLandInfo DWLandInfo;
	
	[System.Serializable]
	public class DialogWindowsLandAtack {
		public  tk2dTextMesh Food_Info_capture;
		public  tk2dTextMesh Energy_Info_capture;
		public  tk2dTextMesh Minerals_Info_capture;
		public  tk2dTextMesh Technology_Info_capture;
		public  tk2dTextMesh Money_Info_capture;
		/// <summary>
		/// Win percentages for an attack on the selected land, coloured green for the larger side
		/// and red for the other.
		/// </summary>
		public  tk2dTextMesh land_attack_my_precent;
		public  tk2dTextMesh land_attack_vrag_precent;
	}
	public DialogWindowsLandAtack DWLandAtack;
	
	[System.Serializable]
	public class DialogWindowsUpdateLand {
		public  tk2dTextMesh Food_Info_plus;
		public  tk2dTextMesh Energy_Info_plus;
		public  tk2dTextMesh Minerals_Info_plus;
		public  tk2dTextMesh Technology_Info_plus;
		public  tk2dTextMesh Money_Info_plus;
		public  tk2dTextMesh Money_Info_update;
	}
	public DialogWindowsUpdateLand DWUpdateLand;
	
	[System.Serializable]
	public class DialogWindowsTalFraction {
		public tk2dTextMesh Fraction_Name;
		/// <summary>
		/// Stores the faction last passed to Open_TalkFract, so the dialog keeps a reference to the
		/// faction being shown.
		/// </summary>
		public FractionSettings FractTalk;
		public  GameObject ButtonUnionFree;
		public  GameObject ButtonUnionPay;
		public  GameObject ButtonTradingFree;
		public  GameObject ButtonTradingPay;
		
	}
	public DialogWindowsTalFraction DWTalkFractions;
	
	
	[System.Serializable]
	public class DialogWindowsInfoArmyUnitsGUI {
		public string name;
		/// <summary>
		/// UnitStruct supplies ResearchStatus, plus the armInfo list and ID index from which the
		/// unit name and count are read.
		/// </summary>
		public Scrutinizing UnitStruct;
		public tk2dTextMesh UnitCountText;
		public tk2dTextMesh UnitNameText;
		public GameObject[] UnitsGUI;
	}
	/// <summary>
	/// One array per army list. ShowInfoArmy_SetInfo refreshes all four on every call, whichever
	/// window is open.
	/// </summary>
	public DialogWindowsInfoArmyUnitsGUI[] DWIArmyGui;
	public DialogWindowsInfoArmyUnitsGUI[] DWIArmyGui_2;
	public DialogWindowsInfoArmyUnitsGUI[] DWIArmyGui_3;
	public DialogWindowsInfoArmyUnitsGUI[] DWIArmyGui_4;
	
	[System.Serializable]
	public class DialogWindowsInfoArmy {
		/// <summary>
		/// Count texts in three columns per unit type. DWInfoArmy_SetArmyCount_1 writes the
		/// soldier, car, tank and robot rows.
		/// </summary>
		public tk2dTextMesh Solder_Count_1;
		public tk2dTextMesh Solder_Count_2;
		public tk2dTextMesh Solder_Count_3;
		public tk2dTextMesh Car_Count_1;
		public tk2dTextMesh Car_Count_2;
		public tk2dTextMesh Car_Count_3;
		public tk2dTextMesh Tank_Count_1;
		public tk2dTextMesh Tank_Count_2;
		public tk2dTextMesh Tank_Count_3;
		public tk2dTextMesh Robot_Count_1;
		public tk2dTextMesh Robot_Count_2;
		public tk2dTextMesh Robot_Count_3;
		public tk2dTextMesh Tower_Count_1;
		public tk2dTextMesh Tower_Count_2;
		public tk2dTextMesh Tower_Count_3;
	}
	public DialogWindowsInfoArmy DWInfoArmy;
	
	[System.Serializable]
	public class DialogWindowsInfoUnitStruct {
		public  tk2dTextMesh Name_Text;
		public  tk2dTextMesh Gold_Text;
		public 	tk2dTextMesh hp_text;
		public  tk2dTextMesh armor_text;
		public  tk2dTextMesh damage_text;
		public 	tk2dTextMesh atackrange_text;
		public 	tk2dTextMesh speed_text;
		public	tk2dSprite PictUnit;
		public tk2dButton BuyUnit;
	}
	public DialogWindowsInfoUnitStruct DWInfoUnitStruct;
	
	[System.Serializable]
	public class DialogWindowsBuy {
		/// <summary>
		/// Filled by DWBuy_Set_Info. BuyUnit receives the unit index in value_1.
		/// </summary>
		public  tk2dTextMesh Name_Text;
		public tk2dTextMesh Gold_Text;
		public  tk2dTextMesh TeshnologyText;
		public  tk2dTextMesh MineralsText;
		public  tk2dTextMesh EnergyText;
		public  tk2dTextMesh FoodText;
		public  tk2dTextMesh ArmyText;
		public 	tk2dTextMesh hp_text;
		public  tk2dTextMesh armor_text;
		public  tk2dTextMesh damage_text;
		public 	tk2dTextMesh atackrange_text;
		public 	tk2dTextMesh speed_text;
		public	tk2dSprite PictUnit;
		public tk2dButton BuyUnit;
	}
	public DialogWindowsBuy DWBuy;
	
	/// <summary>
	/// Army number (1 to 4) set by DWBuy_Set_Info_Armys and read by DWBuy_Set_Info to choose
	/// armInfo_temp.
	/// </summary>
	public int SetArmys;
	
	void Awake(){

	}
	
	/// <summary>
	/// Writes the player's resource totals, level, points, remaining attacks and per-resource gains
	/// into the finance texts. count_attacks is accepted but not displayed.
	/// </summary>
	public void DWFinanceText_SetArmy_SetInfo(string info, float food,float energy,float mineral, float technology, float money, int Army, float count_attacks, float remaining_attacks, float LevelFraction, float food_plus,float energy_plus,float mineral_plus, float technology_plus,float money_plus, float PointFraction, float NextLevelPointFraction,int army_plus){
		// The method does nothing unless info is exactly "Info". Any other string, including an
		// empty one, returns with no texts changed.
		if(info == "Info"){
		// Totals are rounded up before display, so 12.1 food shows as "13" and 12.0 stays "12".
		DWFinanceText.FinanceText_food.text = Mathf.CeilToInt(food).ToString();
		DWFinanceText.FinanceText_energy.text = Mathf.CeilToInt(energy).ToString();
		DWFinanceText.FinanceText_minerals.text = Mathf.CeilToInt(mineral).ToString();
		DWFinanceText.FinanceText_technology.text = Mathf.CeilToInt(technology).ToString();
		DWFinanceText.FinanceText_money.text = Mathf.CeilToInt(money).ToString();
		DWFinanceText.FinanceText_army.text = Army.ToString();
		DWFinanceText.FinanceText_points.text = LevelFraction.ToString();
		// Shows the next-level threshold followed by the current points rounded to nearest. For
		// example, 500 and 123.6 give "500 (124)".
		DWFinanceText.FinanceText_points2.text = NextLevelPointFraction.ToString() +" ("+Mathf.Round(PointFraction)+")";
		DWFinanceText.FinanceText_points3.text = remaining_attacks.ToString();
			
		// A tk2dTextMesh rebuilds its mesh on Commit, so a new text value is not visible until
		// this call. Each text written above is committed here.
		DWFinanceText.FinanceText_food.Commit();
		DWFinanceText.FinanceText_energy.Commit();
		DWFinanceText.FinanceText_minerals.Commit();
		DWFinanceText.FinanceText_technology.Commit();
		DWFinanceText.FinanceText_money.Commit();
		DWFinanceText.FinanceText_army.Commit();
		DWFinanceText.FinanceText_points.Commit();
		DWFinanceText.FinanceText_points2.Commit();
		DWFinanceText.FinanceText_points3.Commit();
			
		// Gains are not rounded, so they use the default float formatting. For example, 2.5 gives
		// "+2.5" and 3 gives "+3".
		DWFinanceText.FinanceText_food_plus.text = "+" + food_plus;
		DWFinanceText.FinanceText_energy_plus.text = "+" + energy_plus;
		DWFinanceText.FinanceText_minerals_plus.text = "+" + mineral_plus;
		DWFinanceText.FinanceText_technology_plus.text = "+" + technology_plus;
		DWFinanceText.FinanceText_money_plus.text = "+" + money_plus;
		DWFinanceText.FinanceText_army_plus.text = "+" + army_plus;
			
		DWFinanceText.FinanceText_food_plus.Commit();
		DWFinanceText.FinanceText_energy_plus.Commit();
		DWFinanceText.FinanceText_minerals_plus.Commit();
		DWFinanceText.FinanceText_technology_plus.Commit();
		DWFinanceText.FinanceText_money_plus.Commit();
		DWFinanceText.FinanceText_army_plus.Commit();
		}
			
	}
	
	
	/// <summary>
	/// Fills the land info panel for the clicked land, computes the attack odds against it and sets
	/// which action buttons are shown. It finishes by opening Panel_Info. Every other info, army,
	/// struct and buy window is hidden first, so only the land panel stays visible.
	/// </summary>
	public void DWFinanceText_SelectedLand(tk2dSprite SelectedLand, LandPartSettings SelectedLandSettings,FractionSettings PlayerFractions){
		Close_DialogCapture_Info();
		Close_DialogUpdate_Info();
		Close_TalkFract();
		Info_Army_1.SetActive(false);
		Info_Army_2.SetActive(false);
		Info_Army_3.SetActive(false);
		Info_Army_4.SetActive(false);
		Info_Struct.SetActive(false);
		Info_Struct_2.SetActive(false);
		Info_Struct_3.SetActive(false);
		Info_Struct_4.SetActive(false);
		Units_Buy_Info.SetActive(false);
		InfoUnits_Struct.SetActive(false);
		
		// The Collection is copied before the spriteId so that the id is looked up in the land's
		// own sprite collection.
		DWLandInfo.Panel_Land_Texture.Collection = SelectedLand.Collection;
		DWLandInfo.Panel_Land_Texture.spriteId = SelectedLand.spriteId;
		// The preview sprite is tinted with the owning faction's colour.
		DWLandInfo.Panel_Land_Texture.color = SelectedLandSettings.Fract.fraction_color;
		DWLandInfo.Panel_Land_Name.text = SelectedLandSettings.Name_Land;
		DWLandInfo.Label_Level_Land.text = SelectedLandSettings.Level_Terrytory.ToString();
		// Each resource pair is shown as "first/second", for example MoneyNalog over
		// Base_MoneyNalog, or food over Now_food.
		DWLandInfo.Money_InfoNalog.text = SelectedLandSettings.MoneyNalog.ToString()+"/"+SelectedLandSettings.Base_MoneyNalog.ToString();
		DWLandInfo.Army_InfoNalog.text = SelectedLandSettings.army.ToString();
		DWLandInfo.Food_Info.text = SelectedLandSettings.food.ToString()+"/"+SelectedLandSettings.Now_food.ToString();
		DWLandInfo.Energy_Info.text = SelectedLandSettings.energy.ToString()+"/"+SelectedLandSettings.Now_energy.ToString();
		DWLandInfo.Minerals_Info.text = SelectedLandSettings.mineral.ToString()+"/"+SelectedLandSettings.Now_mineral.ToString();
		DWLandInfo.Technology_Info.text = SelectedLandSettings.technology.ToString()+"/"+SelectedLandSettings.Now_technology.ToString();
		DWLandInfo.Button_Up_Nalog.targetObject = SelectedLandSettings.gameObject;
		DWLandInfo.Button_Down_Nalog.targetObject = SelectedLandSettings.gameObject;
		DWLandInfo.Panel_Land_Name.Commit();
		DWLandInfo.Label_Level_Land.Commit();
		DWLandInfo.Money_InfoNalog.Commit();
		DWLandInfo.Army_InfoNalog.Commit();
		DWLandInfo.Food_Info.Commit();
		DWLandInfo.Energy_Info.Commit();
		DWLandInfo.Minerals_Info.Commit();
		DWLandInfo.Technology_Info.Commit();
		
		// precent_atack must run first, because it fills precentWinMy and precentWinVrag, which
		// are read on the next lines.
		PlayerFractions.precent_atack(SelectedLandSettings);
		// Both percentages are rounded up. For example, 62.1 shows as "63%".
		DWLandAtack.land_attack_my_precent.text = Mathf.CeilToInt(PlayerFractions.precentWinMy ).ToString()+"%";
		DWLandAtack.land_attack_vrag_precent.text = Mathf.CeilToInt(PlayerFractions.precentWinVrag ).ToString()+"%";
		
		// A tie falls into the else branch, so equal odds colour the player's number red and the
		// other green.
		if(PlayerFractions.precentWinMy > PlayerFractions.precentWinVrag){
			DWLandAtack.land_attack_my_precent.color = Color.green;
			DWLandAtack.land_attack_vrag_precent.color = Color.red;
		}else{
			DWLandAtack.land_attack_my_precent.color = Color.red;
			DWLandAtack.land_attack_vrag_precent.color = Color.green;
		}
		
		DWLandAtack.land_attack_my_precent.Commit();
		DWLandAtack.land_attack_vrag_precent.Commit();
		
		// The attack button is shown only if at least one neighbouring land in border_area_LPS is
		// controlled by the player. An empty border list leaves it hidden.
		bool active_button_atack =false;
		foreach(LandPartSettings border in SelectedLandSettings.border_area_LPS) {
			if(border.Fract.PlayerControl)
				active_button_atack = true;
		}
		
		DWLandInfo.Button_Attack.gameObject.SetActive(active_button_atack);
		
		// For a player-owned land that is not marked AtackEnemy, the Nalog and update buttons are
		// shown and attack is forced off. This overrides the border check above.
		if(SelectedLandSettings.Fract.PlayerControl && !SelectedLandSettings.AtackEnemy){
		DWLandInfo.Button_Up_Nalog.gameObject.SetActive(true);
		DWLandInfo.Button_Down_Nalog.gameObject.SetActive(true);
		DWLandInfo.Button_Attack.gameObject.SetActive(false);
			
			// At level 4 or above, both update buttons stay visible but their tk2dButton
			// components are disabled. The label turns grey and shows the maximum text.
			if(SelectedLandSettings.Level_Terrytory >= 4){
				DWLandInfo.Button_Update_Land.gameObject.SetActive(true);
				DWLandInfo.Button_Update_Land2.gameObject.SetActive(true);
			
			DWLandInfo.Button_Update_Land.gameObject.GetComponent<tk2dButton>().enabled = false;
			DWLandInfo.Button_Update_Land2.gameObject.GetComponent<tk2dButton>().enabled = false;
					// The label language follows Application.systemLanguage. Only Russian gets the
					// Russian text, and every other language gets English.
					if(Application.systemLanguage.ToString() == "Russian"){
			DWLandInfo.Text_Update_Land2.text = "Максимум";
					}else{
			DWLandInfo.Text_Update_Land2.text = "complete";		
					}
			DWLandInfo.Text_Update_Land2.color = Color.gray;
			DWLandInfo.Text_Update_Land2.Commit();
			}else{
				DWLandInfo.Button_Update_Land.gameObject.SetActive(true);
				DWLandInfo.Button_Update_Land2.gameObject.SetActive(true);
			
			DWLandInfo.Button_Update_Land.gameObject.GetComponent<tk2dButton>().enabled = true;
			DWLandInfo.Button_Update_Land2.gameObject.GetComponent<tk2dButton>().enabled = true;
			if(Application.systemLanguage.ToString() == "Russian"){
			DWLandInfo.Text_Update_Land2.text = "Обновить";
			}else{
			DWLandInfo.Text_Update_Land2.text = "Update";
			}
			DWLandInfo.Text_Update_Land2.color = Color.red;
			DWLandInfo.Text_Update_Land2.Commit();
			}
		}else{
		// For land the player does not own, or land marked AtackEnemy, the Nalog and update
		// buttons are hidden. The attack button keeps the state set by the border check.
		DWLandInfo.Button_Up_Nalog.gameObject.SetActive(false);
		DWLandInfo.Button_Down_Nalog.gameObject.SetActive(false);
		DWLandInfo.Button_Update_Land.gameObject.SetActive(false);
		DWLandInfo.Button_Update_Land2.gameObject.SetActive(false);
		}
		
		
		
		// Food gain shown for an upgrade is Base_food * 2L / (L + 1), where L is the level. For
		// example, Base_food 9 at level 2 gives 36 / 3 = 12, or "+12". At level 0 it gives "+0".
		DWUpdateLand.Food_Info_plus.text = "+"+(Mathf.CeilToInt(SelectedLandSettings.Base_food * (SelectedLandSettings.Level_Terrytory + 
													SelectedLandSettings.Level_Terrytory ) / (SelectedLandSettings.Level_Terrytory + 1)));
		
		DWUpdateLand.Energy_Info_plus.text = "+"+(Mathf.CeilToInt(SelectedLandSettings.Base_energy * (SelectedLandSettings.Level_Terrytory + 
													SelectedLandSettings.Level_Terrytory ) / (SelectedLandSettings.Level_Terrytory + 1)));
		// Mineral gain is Base * (2L + 2) / (L + 2) minus Base. For example, Base 9 at level 1
		// gives 36 / 3 - 9 = 3, or "+3".
		DWUpdateLand.Minerals_Info_plus.text = "+"+(Mathf.CeilToInt(SelectedLandSettings.Base_mineral * (SelectedLandSettings.Level_Terrytory + 1 +
													SelectedLandSettings.Level_Terrytory + 1) / (SelectedLandSettings.Level_Terrytory + 2) -SelectedLandSettings.Base_mineral));
		// Technology uses L + 2.5 as the divisor. For example, Base 10 at level 1 gives 40 / 3.5 -
		// 10 = 1.43, which rounds up to "+2".
		DWUpdateLand.Technology_Info_plus.text = "+"+(Mathf.CeilToInt(SelectedLandSettings.Base_technology * (SelectedLandSettings.Level_Terrytory + 1 +
													SelectedLandSettings.Level_Terrytory + 1) / (SelectedLandSettings.Level_Terrytory + 2.5f) -SelectedLandSettings.Base_technology));
		// Money uses L + 2.8 as the divisor. For example, Base 10 at level 1 gives 40 / 3.8 - 10 =
		// 0.53, which rounds up to "+1".
		DWUpdateLand.Money_Info_plus.text =  "+"+(Mathf.CeilToInt(SelectedLandSettings.Base_MoneyNalog * (SelectedLandSettings.Level_Terrytory + 1 +
													SelectedLandSettings.Level_Terrytory + 1) / (SelectedLandSettings.Level_Terrytory + 2.8f) -SelectedLandSettings.Base_MoneyNalog));
		
		DWUpdateLand.Food_Info_plus.Commit();
		DWUpdateLand.Energy_Info_plus.Commit();
		DWUpdateLand.Minerals_Info_plus.Commit();
		DWUpdateLand.Technology_Info_plus.Commit();
		DWUpdateLand.Money_Info_plus.Commit();
		
		DWUpdateLand.Money_Info_update.Commit();
		// The panel is opened last, after every text has been committed.
		Open_Panel_Info();
	
	
	}
	
	/// <summary>
	/// Writes twelve counts, three per unit type, into the army info texts and commits each one.
	/// </summary>
	public void DWInfoArmy_SetArmyCount_1(int s1, int s2, int s3 , int c1, int c2, int c3  , int t1, int t2, int t3  , int r1, int r2, int r3	){
			
					DWInfoArmy.Solder_Count_1.text = s1.ToString(); 
					DWInfoArmy.Solder_Count_2.text = s2.ToString(); 
					DWInfoArmy.Solder_Count_3.text = s3.ToString(); 
					
					DWInfoArmy.Car_Count_1.text = c1.ToString(); 
					DWInfoArmy.Car_Count_2.text = c2.ToString(); 
					DWInfoArmy.Car_Count_3.text = c3.ToString(); 
					
					DWInfoArmy.Tank_Count_1.text = t1.ToString(); 
					DWInfoArmy.Tank_Count_2.text = t2.ToString(); 
					DWInfoArmy.Tank_Count_3.text = t3.ToString(); 
					
					DWInfoArmy.Robot_Count_1.text = r1.ToString(); 
					DWInfoArmy.Robot_Count_2.text = r2.ToString(); 
					DWInfoArmy.Robot_Count_3.text = r3.ToString(); 
					
					DWInfoArmy.Solder_Count_1.Commit();
					DWInfoArmy.Solder_Count_2.Commit();
					DWInfoArmy.Solder_Count_3.Commit();
					
					DWInfoArmy.Car_Count_1.Commit();
					DWInfoArmy.Car_Count_2.Commit();
					DWInfoArmy.Car_Count_3.Commit();
					
					DWInfoArmy.Tank_Count_1.Commit();
					DWInfoArmy.Tank_Count_2.Commit();
					DWInfoArmy.Tank_Count_3.Commit();
					
					DWInfoArmy.Robot_Count_1.Commit();
					DWInfoArmy.Robot_Count_2.Commit();
					DWInfoArmy.Robot_Count_3.Commit();

	}
	
	/// <summary>
	/// Fills the structure/research detail window and wires its buy button to send message to
	/// target. cost_technology is accepted but not displayed.
	/// </summary>
	public void DWInfoUnitStruct_SetInfo( string Name_Research, tk2dSprite PictStruct,int cost_gold,int cost_technology,string HP_Research, string Armor_Research, string Damage_Research, string AtackRange_Research, string Speed_Research
	,GameObject target, string message, bool BuyButton ){
	
		DWInfoUnitStruct.Name_Text.text = Name_Research;
		// Only the spriteId is copied, so the id is resolved in the collection PictUnit already
		// uses.
		DWInfoUnitStruct.PictUnit.spriteId = PictStruct.spriteId;
		DWInfoUnitStruct.Gold_Text.text = cost_gold.ToString();
		DWInfoUnitStruct.hp_text.text = HP_Research;
		DWInfoUnitStruct.armor_text.text = Armor_Research;
		DWInfoUnitStruct.damage_text.text = Damage_Research;
		DWInfoUnitStruct.atackrange_text.text = AtackRange_Research;
		DWInfoUnitStruct.speed_text.text = Speed_Research;
		DWInfoUnitStruct.BuyUnit.targetObject = target;
		DWInfoUnitStruct.BuyUnit.messageName = message;
		// The flag is inverted: passing BuyButton true hides the buy button, and false shows it.
		DWInfoUnitStruct.BuyUnit.gameObject.SetActive(!BuyButton);
		DWInfoUnitStruct.Name_Text.Commit();
		DWInfoUnitStruct.Gold_Text.Commit();
		DWInfoUnitStruct.hp_text.Commit();
		DWInfoUnitStruct.armor_text.Commit();
		DWInfoUnitStruct.damage_text.Commit();
		DWInfoUnitStruct.atackrange_text.Commit();
		DWInfoUnitStruct.speed_text.Commit();
	}
	
	/// <summary>
	/// First step of the buy flow. It records which army list (1 to 4) DWBuy_Set_Info should read.
	/// </summary>
	public void DWBuy_Set_Info_Armys(int ID){
		TU.SetTutorial();
		SetArmys = ID;
	}
	
	/// <summary>
	/// Second step of the buy flow. It shows the costs and stats of unit ID from the army list
	/// chosen by SetArmys, then opens the buy window. ID must be a valid index into that list's
	/// Unit.
	/// </summary>
	public void DWBuy_Set_Info(int ID ){
	
	if(SetArmys == 1){
			armInfo_temp = armInfo;
		}
		if(SetArmys == 2){
			armInfo_temp = armInfo_2;
		}
		if(SetArmys == 3){
			armInfo_temp = armInfo_3;
		}
		if(SetArmys == 4){
			armInfo_temp = armInfo_4;
		}
		
		// The stats come from the unit prefab's components. The prefab must carry UnitSettings,
		// ShotingInTarget and AIFollow, because each is dereferenced below without a check.
		US = armInfo_temp.Unit[ID].PrefabUnits.GetComponent<UnitSettings>();
		SIN = armInfo_temp.Unit[ID].PrefabUnits.GetComponent<ShotingInTarget>();
		AIF = armInfo_temp.Unit[ID].PrefabUnits.GetComponent<AIFollow>();
		
		
		DWBuy.Name_Text.text = armInfo_temp.Unit[ID].NameUnits;
		// The cost texts show the unit's maintenances values for money, technology, minerals,
		// energy, food and army.
		DWBuy.Gold_Text.text = armInfo_temp.Unit[ID].maintenances.Money.ToString();
		DWBuy.TeshnologyText.text = armInfo_temp.Unit[ID].maintenances.Technology.ToString();
		DWBuy.MineralsText.text = armInfo_temp.Unit[ID].maintenances.Minerals.ToString();
		DWBuy.EnergyText.text = armInfo_temp.Unit[ID].maintenances.Energy.ToString();
		DWBuy.FoodText.text = armInfo_temp.Unit[ID].maintenances.Food.ToString();
		DWBuy.ArmyText.text = armInfo_temp.Unit[ID].maintenances.Army.ToString();
		
		
		
		DWBuy.hp_text.text = US.HP.ToString();
		DWBuy.armor_text.text = US.Armor.ToString();
		// Displayed damage is Cage times Damage. For example, Cage 3 and Damage 10 show "30".
		DWBuy.damage_text.text = (SIN.Cage*SIN.Damage).ToString();
		DWBuy.atackrange_text.text = SIN.DistanceToTarget.ToString();
		DWBuy.speed_text.text = AIF.moveSpeed.ToString();
		DWBuy.PictUnit.spriteId = armInfo_temp.Unit[ID].UnitsPict.spriteId;
		
		// Stores the index on the buy button so the button carries the unit shown here.
		DWBuy.BuyUnit.value_1 = ID;
		
		DWBuy.Name_Text.Commit();
		DWBuy.hp_text.Commit();
		DWBuy.armor_text.Commit();
		DWBuy.damage_text.Commit();
		DWBuy.atackrange_text.Commit();
		DWBuy.speed_text.Commit();
		
		DWBuy.Gold_Text.Commit();
		DWBuy.TeshnologyText.Commit();
		DWBuy.MineralsText.Commit();
		DWBuy.EnergyText.Commit();
		DWBuy.FoodText.Commit();
		DWBuy.ArmyText.Commit();
		
		
		
		// Opens the buy window and closes Panel_Info, capture, update and talk dialogs.
		ShowUnitsBuyInfo();
	}

	/// <summary>
	/// Each Open/Close pair below sets one GameObject's active state. The info methods above call
	/// the Close ones to clear competing dialogs.
	/// </summary>
	public void Close_Panel_Info(){
		Panel_Info.SetActive(false);
	}
	
	public void Open_Panel_Info(){
		Panel_Info.SetActive(true);
	}
	
	public void Close_DialogCapture_Info(){
		DialogCapture_Info.SetActive(false);
	}
	
	public void Open_DialogCapture_Info(){
		DialogCapture_Info.SetActive(true);
	}
	
	public void Close_DialogUpdate_Info(){
		DialogUpdate_Info.SetActive(false);
	}
	
	public void Open_DialogUpdate_Info(){
		DialogUpdate_Info.SetActive(true);
	}
	
	public void Close_TalkFract(){
		this.Talk_Fraction.SetActive(false);
	}
	
	/// <summary>
	/// Shows the talk dialog for fract and keeps the faction in DWTalkFractions.FractTalk. The
	/// union argument is not read here.
	/// </summary>
	public void Open_TalkFract( FractionSettings fract, bool union, bool trade){
		DWTalkFractions.FractTalk = fract;
		this.DWTalkFractions.Fraction_Name.text = fract.Fraction_Name;
		this.DWTalkFractions.Fraction_Name.Commit();
		
		// The free-trading button is shown only when trade is true. The other three buttons are
		// left as they were.
		if(trade == false){
			DWTalkFractions.ButtonTradingFree.SetActive(false);
		}else{
		DWTalkFractions.ButtonTradingFree.SetActive(true);
		}
		this.Talk_Fraction.SetActive(true);
	}
	
	/// <summary>
	/// Flips Dohod_Info between shown and hidden on each call.
	/// </summary>
	public void ShowDohodRashod(){
		Dohod_Info.SetActive(!Dohod_Info.activeSelf);
	}
	/// <summary>
	/// Refreshes every unit entry of all four army lists. Icons are enabled and white if
	/// researched, or disabled and tinted HideColor if not. Each entry's name and count are then
	/// rewritten from its unit data.
	/// </summary>
	public void ShowInfoArmy_SetInfo (){
		
			// Looping to Length-1 inclusive covers every index, and an empty array runs zero
			// times. Each icon object must have both a tk2dSprite and a tk2dButton.
			for(int Army = 0; Army <= DWIArmyGui.Length-1 ; Army++ ){
				for(int unit = 0; unit <= DWIArmyGui[Army].UnitsGUI.Length-1 ; unit++ ){
				
				// ResearchStatus belongs to the entry, so all icons of one entry always get the
				// same tint and button state.
				if(DWIArmyGui[Army].UnitStruct.ResearchStatus){
					DWIArmyGui[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = Color.white;
					DWIArmyGui[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = true;
				}else{
					DWIArmyGui[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = HideColor;
					DWIArmyGui[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = false;
				}
				
				}
			// Name and count are read from UnitStruct.armInfo.Unit[UnitStruct.ID], so ID must
			// index into that list. These texts are written even when UnitsGUI is empty.
			DWIArmyGui[Army].UnitNameText.text =  DWIArmyGui[Army].UnitStruct.armInfo.Unit[DWIArmyGui[Army].UnitStruct.ID].NameUnits.ToString();
			DWIArmyGui[Army].UnitCountText.text = DWIArmyGui[Army].UnitStruct.armInfo.Unit[DWIArmyGui[Army].UnitStruct.ID].CountUnits.ToString();
			DWIArmyGui[Army].UnitNameText.Commit();
			DWIArmyGui[Army].UnitCountText.Commit();
			}
			
			
			// This loop and the next two repeat the same refresh for army lists 2, 3 and 4.
			for(int Army = 0; Army <= DWIArmyGui_2.Length-1 ; Army++ ){
				for(int unit = 0; unit <= DWIArmyGui_2[Army].UnitsGUI.Length-1 ; unit++ ){
				
				if(DWIArmyGui_2[Army].UnitStruct.ResearchStatus){
					DWIArmyGui_2[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = Color.white;
					DWIArmyGui_2[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = true;
				}else{
					DWIArmyGui_2[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = HideColor;
					DWIArmyGui_2[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = false;
				}
				
				}
			DWIArmyGui_2[Army].UnitNameText.text =  DWIArmyGui_2[Army].UnitStruct.armInfo.Unit[DWIArmyGui_2[Army].UnitStruct.ID].NameUnits.ToString();
			DWIArmyGui_2[Army].UnitCountText.text = DWIArmyGui_2[Army].UnitStruct.armInfo.Unit[DWIArmyGui_2[Army].UnitStruct.ID].CountUnits.ToString();
			DWIArmyGui_2[Army].UnitNameText.Commit();
			DWIArmyGui_2[Army].UnitCountText.Commit();
			}
			
			
			for(int Army = 0; Army <= DWIArmyGui_3.Length-1 ; Army++ ){
				for(int unit = 0; unit <= DWIArmyGui_3[Army].UnitsGUI.Length-1 ; unit++ ){
				
				if(DWIArmyGui_3[Army].UnitStruct.ResearchStatus){
					DWIArmyGui_3[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = Color.white;
					DWIArmyGui_3[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = true;
				}else{
					DWIArmyGui_3[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = HideColor;	
					DWIArmyGui_3[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = false;
				}
				
				}
			DWIArmyGui_3[Army].UnitNameText.text =  DWIArmyGui_3[Army].UnitStruct.armInfo.Unit[DWIArmyGui_3[Army].UnitStruct.ID].NameUnits.ToString();
			DWIArmyGui_3[Army].UnitCountText.text = DWIArmyGui_3[Army].UnitStruct.armInfo.Unit[DWIArmyGui_3[Army].UnitStruct.ID].CountUnits.ToString();
			DWIArmyGui_3[Army].UnitNameText.Commit();
			DWIArmyGui_3[Army].UnitCountText.Commit();
			}
			
			
			for(int Army = 0; Army <= DWIArmyGui_4.Length-1 ; Army++ ){
				for(int unit = 0; unit <= DWIArmyGui_4[Army].UnitsGUI.Length-1 ; unit++ ){
				
				if(DWIArmyGui_4[Army].UnitStruct.ResearchStatus){
					DWIArmyGui_4[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = Color.white;
					DWIArmyGui_4[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = true;
				}else{
					DWIArmyGui_4[Army].UnitsGUI[unit].GetComponent<tk2dSprite>().color = HideColor;
					DWIArmyGui_4[Army].UnitsGUI[unit].GetComponent<tk2dButton>().enabled = false;
				}
				
				}
			DWIArmyGui_4[Army].UnitNameText.text =  DWIArmyGui_4[Army].UnitStruct.armInfo.Unit[DWIArmyGui_4[Army].UnitStruct.ID].NameUnits.ToString();
			DWIArmyGui_4[Army].UnitCountText.text = DWIArmyGui_4[Army].UnitStruct.armInfo.Unit[DWIArmyGui_4[Army].UnitStruct.ID].CountUnits.ToString();
			DWIArmyGui_4[Army].UnitNameText.Commit();
			DWIArmyGui_4[Army].UnitCountText.Commit();
			}

	}
	
	/// <summary>
	/// Hides every panel, dialog, the bank and the buy window, then opens the army window for
	/// ID_army and refreshes all army entries.
	/// </summary>
	public void ShowInfoArmy(int ID_army){
		TU.SetTutorial();
		Panel_Info.SetActive(false);
		Info_Struct.SetActive(false);
		Info_Struct_2.SetActive(false);
		Info_Struct_3.SetActive(false);
		Info_Struct_4.SetActive(false);
		Info_Army_1.SetActive(false);
		Info_Army_2.SetActive(false);
		Info_Army_3.SetActive(false);
		Info_Army_4.SetActive(false);
		InfoUnits_Struct.SetActive(false);
		Bank.SetActive(false);
		Units_Buy_Info.SetActive(false);
		Close_DialogCapture_Info();
		Close_DialogUpdate_Info();
		Close_TalkFract();
		
		switch(ID_army){
		case 1:
		// The window was deactivated just above, so activeSelf is false here and this toggle
		// always opens it.
		Info_Army_1.SetActive(!Info_Army_1.activeSelf);
		break;
		
		case 2:
		// Armies 2 to 4 open only when their PlayerPrefs key holds the string "true". Otherwise,
		// as with any ID outside 1 to 4, every window stays closed.
		if(ID_army == 2 && PlayerPrefs.GetString("vertmou_armys_my") == "true"){
		Info_Army_2.SetActive(!Info_Army_2.activeSelf);
		}
		break;
		
		case 3:
		if(ID_army == 3 && PlayerPrefs.GetString("shadowh_armys_my") == "true"){
		Info_Army_3.SetActive(!Info_Army_3.activeSelf);
		}
		break;
		
		case 4:
		if(ID_army == 4 && PlayerPrefs.GetString("landal_armys_my") == "true"){
		Info_Army_4.SetActive(!Info_Army_4.activeSelf);
		}
		break;
		
		}
		// The refresh runs whichever window was opened, including when none was.
		ShowInfoArmy_SetInfo();
	}
	public void ShowInfoUnits_Struct(){
		InfoUnits_Struct.SetActive(true);
	}
	
	public void CloseInfoUnits_Struct(){
		InfoUnits_Struct.SetActive(false);
	}
	
	/// <summary>
	/// Toggles only Info_Struct, whatever ID_Struct is, and closes the buy, unit-struct, capture,
	/// update and talk windows.
	/// </summary>
	public void ShowInfoStruct(int ID_Struct){
		TU.SetTutorial();
		Info_Struct.SetActive(!Info_Struct.activeSelf);
		Units_Buy_Info.SetActive(false);
		InfoUnits_Struct.SetActive(false);
		Close_DialogCapture_Info();
		Close_DialogUpdate_Info();
		Close_TalkFract();
	}
	
	/// <summary>
	/// Hides all four structure windows. Other panels are left as they are.
	/// </summary>
	public void InfoStruct_Close(){
		Info_Struct.SetActive(false);
		Info_Struct_2.SetActive(false);
		Info_Struct_3.SetActive(false);
		Info_Struct_4.SetActive(false);
	}
	
	/// <summary>
	/// Opens the buy window and hides Panel_Info and the three dialogs that can overlap it.
	/// </summary>
	public void ShowUnitsBuyInfo(){
		Units_Buy_Info.SetActive(true);
		Close_Panel_Info();
		Close_DialogCapture_Info();
		Close_DialogUpdate_Info();
		Close_TalkFract();
	}
	
	/// <summary>
	/// Toggles the bank and always hides DialogToBank, so the prompt closes whether the bank opens
	/// or shuts.
	/// </summary>
	public void ShowBank(){
	Bank.SetActive(!Bank.activeSelf);
	DialogToBank.SetActive(false);
	}
	
	public void ShowMenu(){
	DialogWindowsMenu.SetActive(!DialogWindowsMenu.activeSelf);
	}
	
	public void ShowMove(){
	DialogToMove.SetActive(!DialogToMove.activeSelf);
	}
	
	/// <summary>
	/// Despite its name, this flips DialogToBank, so calling it while the dialog is hidden opens
	/// it.
	/// </summary>
	public void CloseToBank(){
	DialogToBank.SetActive(!DialogToBank.activeSelf);
	}
	
	public void NotArmyDialog(){
	DialogNotArmy.SetActive(!DialogNotArmy.activeSelf);
	}
	
	/// <summary>
	/// Only id 0 has an effect: it hides History_0. Other ids do nothing.
	/// </summary>
	public void ShowHistory(int id ){
if(id ==0){		
	History_0.SetActive(false);
}		
		
	}
	 
	/// <summary>
	/// Hides the menu, every army, structure, bank, buy and info window, and the capture, update
	/// and talk dialogs. DialogToBank, DialogToMove, DialogNotArmy, History_0 and Dohod_Info keep
	/// their current state.
	/// </summary>
	public void CloseAllWindows(){
		DialogWindowsMenu.SetActive(false);
		Info_Army_1.SetActive(false);
		Info_Army_2.SetActive(false);
		Info_Army_3.SetActive(false);
		Info_Army_4.SetActive(false);
		Info_Struct.SetActive(false);
		Info_Struct_2.SetActive(false);
		Info_Struct_3.SetActive(false);
		Info_Struct_4.SetActive(false);
		Bank.SetActive(false);
		Units_Buy_Info.SetActive(false);
		InfoUnits_Struct.SetActive(false);
		
		Close_Panel_Info();
		Close_DialogCapture_Info();
		Close_DialogUpdate_Info();
		Close_TalkFract();
	}
	
}
