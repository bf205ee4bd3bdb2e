/*
 * Drives one research button in a unit tech tree. `Awake` restores the saved research and open
 * flags when the "FirstStart" pref is "false", then reads the unit's name, cost and combat stats
 * from its prefab in `armInfo`. `UpdateStart` works out from prerequisites and faction level
 * whether the node is open, and sets its text, colours and block icons to match. It then hands the
 * stats to `GUIControlPanel` with the callback name "PayUpdateNow" and saves the flags.
 * `PayUpdateNow` spends faction money to mark the node as researched.
 */
using UnityEngine;

public class Scrutinizing : MonoBehaviour
{	
	public int ID;
	public bool ResearchStatus;
	public bool OpenStatus;
	public	int LevelResearch;
	public Color CLStatusClose;
	public Color CLStatusBuy;
	public Color CLStatusOK;
	/// <summary>
	/// Prerequisite nodes; each one must be researched before this node opens.
	/// </summary>
	public Scrutinizing[] MustOpen_Sctruct_;
	//Cost Technology
	int Cost_Technology;
	int Cost_Money;
	//Info
	public GUIControlPanel GUIControlPanel;
	private string Name_Research=string.Empty;
	
	public tk2dSprite PictStruct;
	public tk2dTextMesh StructStatus;
	public GameObject StructIconBlockLevel;
	public GameObject StructIconBlockMoney;
	
	//Unit Info
	public Armys armInfo;
	public Armys UnitInfo;
	public FractionSettings fractInfo;
	
	
	//Unit Scripts
	UnitSettings US;
	ShotingInTarget SIN;
	AIFollow AIF;
	public int Power_ID=1;
	private string HP_Research=string.Empty;
	private string Armor_Research=string.Empty;
	private string Damage_Research=string.Empty;
	private string AtackRange_Research=string.Empty;
	private string Speed_Research=string.Empty;
	//Tutorial 
	public TutorialManager TU;
	
	
	void Awake()
	{

		if (PlayerPrefs.GetString("FirstStart")=="false")
		{

			LoadGame();
		}

		fractInfo = GameObject.Find("Fraction_1").GetComponent<FractionSettings>();
		GUIControlPanel=GameObject.Find("GUIControlPanel").GetComponent<GUIControlPanel>();
		PictStruct = transform.FindChild ("Button_Struct_Unit").GetComponent<tk2dSprite>();
		StructStatus = GetComponentInChildren<tk2dTextMesh>();
		StructIconBlockLevel = transform.FindChild ("Button_Struct_BlockLevel").gameObject;
		StructIconBlockMoney = transform.FindChild ("Button_Struct_BlockMoney").gameObject;
		US=armInfo.Unit[ID].PrefabUnits.GetComponent<UnitSettings>();
		SIN=armInfo.Unit[ID].PrefabUnits.GetComponent<ShotingInTarget>();
		AIF=armInfo.Unit[ID].PrefabUnits.GetComponent<AIFollow>();
		//Unit Info
		HP_Research=US.HP.ToString();
		Armor_Research=US.Armor.ToString();
		// The damage shown is `Damage` times `Cage`: 10 and 3 display as "30".
		Damage_Research=(SIN.Damage*SIN.Cage).ToString();
		AtackRange_Research=SIN.DistanceToTarget.ToString();
		Speed_Research=AIF.moveSpeed.ToString();
		//Unit Parms:
		Cost_Technology=armInfo.Unit[ID].Costs.Technology;
		Cost_Money=armInfo.Unit[ID].Costs.Money;
		Name_Research=armInfo.Unit[ID].NameUnits;
	}	
	public void SaveGame()
	{
		if(ResearchStatus)
		{
			// Keys combine node ID and faction ID, so ID 3 in faction 1 gives
			// "Structuring_3ARMY_ID1_ResearchStatus". Flags are stored as 1 or 0.
			PlayerPrefs.SetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_ResearchStatus", 1);
		}
		else{
			PlayerPrefs.SetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_ResearchStatus", 0);
		}
		if(OpenStatus)
		{
			PlayerPrefs.SetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_OpenStatus", 1);

		}
		else{
			PlayerPrefs.SetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_OpenStatus", 0);
		}
	}
	
	public void LoadGame()
	{
		
			// `PlayerPrefs.GetInt` returns 0 for a missing key, so a node never saved loads as not
			// researched and not open.
			float Load= PlayerPrefs.GetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_ResearchStatus");
			float LoadOpen= PlayerPrefs.GetInt("Structuring_"+ID.ToString()+"ARMY_ID"+armInfo.ID_Fract.ToString()+"_OpenStatus");
			if(Load==1)
			{


				ResearchStatus=true;						
			}
			else{

				ResearchStatus=false;
				
				
			}
			
			if(LoadOpen==1)
			{


				OpenStatus=true;		
				
			}
			else{
				OpenStatus=false;
				
				
			}
	}
	
	
	
	void Start()
	{
		UpdateStart();
		
	}
	
	
	public void UpdateStart()
	{
		//Open
		OpenStatus=true;
		//Restart Checking Open Structing
		StructIconBlockLevel.SetActive(false);
		StructIconBlockMoney.SetActive(false);
		// Works as an AND over the prerequisites: once one is unresearched, `OpenStatus` stays
		// false. An empty array leaves the node open.
		for (int x=0; x<=MustOpen_Sctruct_.Length-1; x++)
		{
			if(OpenStatus)
				{
				OpenStatus=MustOpen_Sctruct_[x].ResearchStatus;
				}
		}
		if(fractInfo.LevelFraction<LevelResearch)
		{
			OpenStatus=false;
		}
		// A locked node shows "close". If the cause is faction level, it shows the required level
		// and the level block icon instead.
		if(!OpenStatus || fractInfo.LevelFraction<LevelResearch)
		{
			StructStatus.text="close";
			PictStruct.color = CLStatusClose;
			if(fractInfo.LevelFraction<LevelResearch)
			{
				if(StructIconBlockLevel)
					StructIconBlockLevel.SetActive(true);
						
				StructStatus.text=LevelResearch.ToString();
			}
		}
		else if(OpenStatus)
		{	
			if(StructIconBlockMoney)
				StructIconBlockMoney.SetActive(true);
			
			StructStatus.text= Cost_Money.ToString();
			StructStatus.color = Color.white;
			PictStruct.color = CLStatusBuy;
			
			// A researched node replaces the price with "OK" and writes the flag into the shared
			// `armInfo` entry for this unit.
			if(ResearchStatus)
			{
				StructIconBlockLevel.SetActive(false);
				StructIconBlockMoney.SetActive(false);
				StructStatus.text="OK";
				PictStruct.color = CLStatusOK;
				armInfo.Unit[ID].ResearchStatus=true;
				
			}
			else{
				armInfo.Unit[ID].ResearchStatus=false;
			}
				
		}
		
		StructStatus.Commit();
		// The button is enabled only while the node is open, so locked nodes cannot call the
		// purchase callback.
		gameObject.GetComponent<tk2dButton>().enabled = OpenStatus;
		GUIControlPanel.DWInfoUnitStruct_SetInfo(Name_Research,PictStruct,Cost_Money,Cost_Technology,HP_Research,Armor_Research,Damage_Research,AtackRange_Research,Speed_Research,gameObject,"PayUpdateNow",ResearchStatus);
		
		SaveGame();
	}
	
	void PayUpdate()
	{
		GUIControlPanel.DWInfoUnitStruct_SetInfo(Name_Research,PictStruct,Cost_Money,Cost_Technology,HP_Research,Armor_Research,Damage_Research,AtackRange_Research,Speed_Research,gameObject,"PayUpdateNow",ResearchStatus);
	}
	
	
	
	void PayUpdateNow()
	{
		if(TU!=null)
		{TU.SetTutorial();}
		
		// An exact balance is allowed: money 100 and cost 100 leave 0 and the purchase goes
		// through. Otherwise the bank screen opens.
		if(fractInfo.money-Cost_Money>=0f){
			fractInfo.money-=Cost_Money;
			fractInfo.InfoView();
			ResearchStatus=true;
				// Only the info panel is refreshed here; the button's text and colour change on
				// the next `UpdateStart`.
				PayUpdate();
		
		}
		else{					
		GUIControlPanel.CloseToBank();	
		
		}
		
		SaveGame();
	}
}
