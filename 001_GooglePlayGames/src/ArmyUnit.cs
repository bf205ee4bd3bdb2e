/*
 * Represents one researchable unit type in a tech tree. Its button shows only after every required
 * structure and unit is researched. Paying marks it researched and asks USPA to refresh all
 * entries.
 */
using UnityEngine;

public class ArmyUnit : MonoBehaviour {
	

	// Use this for initialization
	void Start () {

		GUIControlPanel=GameObject.Find("GUIControlPanel").GetComponent<GUIControlPanel>();
	
	}
	
	public enum Type {
		
		Tank,
		Air,
		Unit,
		Car,
		Robot,
		Tower
		
	};
	
	public Type TypeUnit=Type.Tank;
	
	public Scrutinizing[] MustOpen_Sctruct_;
	
	public ArmyUnit[] MustOpen_ArmyUnit_;


	public bool ResearchStatus=false;
	public bool OpenStatus=false;
	public string Name_Unit=string.Empty;
	
	public string HP_Research=string.Empty;
	public string Armor_Research=string.Empty;
	public string Damage_Research=string.Empty;
	public string AtackRange_Research=string.Empty;
	public string Speed_Research=string.Empty;
	public int maintenance_Food=0;
	public int maintenance_Energy=0;
	public int maintenance_Minerals=0;
	public int maintenance_Technology=0;
	public int maintenance_Money=0;
	
	public int cost_gold=0;
	public int cost_technology=0;
	
	public float Counts=0;
	public GameObject PrefabUnits;
	
	public UpdateStructAll USPA;
	
	public GameObject Button_GUI;
	public GUIControlPanel GUIControlPanel;
	public tk2dSprite PictUnit;
	
	public void UpdateStart(){
		
		OpenStatus=true;
		
		// OpenStatus starts true, and the first unresearched prerequisite latches it to false;
		// with both lists empty the unit is open.
		for(int i=0;i<=MustOpen_Sctruct_.Length-1;i++){
			
			if(OpenStatus==true){OpenStatus=MustOpen_Sctruct_[i].ResearchStatus;}
		}
		for(int i=0;i<=MustOpen_ArmyUnit_.Length-1;i++){
			
			if(OpenStatus==true){OpenStatus=MustOpen_ArmyUnit_[i].ResearchStatus;}
		}

			Button_GUI.SetActive(OpenStatus);
			// The label reads "open" when the unit is available and "ok" once it is researched;
			// Commit makes the tk2d text mesh apply the new text.
			if(OpenStatus==true){
			Button_GUI.GetComponentInChildren<tk2dTextMesh>().text="open";

			if(ResearchStatus==true){
				Button_GUI.GetComponentInChildren<tk2dTextMesh>().text="ok";

			}

			Button_GUI.GetComponentInChildren<tk2dTextMesh>().Commit();
		
		}
		
	}
	
	void PayUpdate() {

	PictUnit =Button_GUI.GetComponent<tk2dSprite>();
		
	}
	
	/// <summary>
	/// Marks the unit researched, asks USPA to refresh, then PayUpdate stores the button's
	/// tk2dSprite in PictUnit.
	/// </summary>
	void PayUpdateNowUnit() {

		ResearchStatus=true;

		USPA.StartUpdateAll();
	
		PayUpdate();
		
	}

}
