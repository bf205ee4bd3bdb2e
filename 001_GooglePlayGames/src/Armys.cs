/*
 * Keeps one faction's unit roster, saves each unit's research flag and count in PlayerPrefs, and
 * spawns the saved counts on battle scenes. Awake loads the roster, or saves the inspector values
 * on a first start. It then decides whether to place units and on which side, and SetUnitsInMap
 * creates them and links each back here.
 */
using UnityEngine;

public class Armys : MonoBehaviour {
	
	[System.Serializable]
	public class maintenance{
		
		
		public int Food;
		public int Energy;
		public int Minerals;
		public int Technology;
		public int Money;
		public int Army;
		
	}
	
	[System.Serializable]
	public class Cost{
		
		
		public int Food;
		public int Energy;
		public int Minerals;
		public int Technology;
		public int Money;
		public int Army;
		
	}
	
	[System.Serializable]
	public class Units{
		
		public string NameUnits;
		public bool ResearchStatus=false;
		public GameObject PrefabUnits;
		public int CountUnits=0;
		
		public maintenance maintenances;
		public Cost Costs;
		
		public tk2dSprite UnitsPict;
		
	}
	
	public Units[] Unit;
	
	public int ID_Fract;
	
	public int LevelPlayer;
	
	public GameObject[] SpawnSolder;
	public GameObject[] SpawnCar;
	public GameObject[] SpawnTank;
	public GameObject[] SpawnRobot;
	

	void Awake () {
	
		// A timeout of 0 keeps the screen from dimming during play.
		Screen.sleepTimeout = 0;
		
		LevelPlayer=PlayerPrefs.GetInt("ST_ID1LevelFraction");
		
		// Any FirstStart value other than "false", including a missing key, makes the inspector
		// values the saved state.
		if(PlayerPrefs.GetString("FirstStart")=="false"){
			
			LoadGame();
		
		} else {
		
			SaveGame();
		
		}
		
		// Units are placed only outside MainMap5, and only for the attacked faction or for
		// factions 1, 10, 11 and 12. Those four spawn friendly and others spawn hostile. Indices
		// run 0 to 11, so Unit needs at least twelve entries.
		if(Application.loadedLevelName!="MainMap5"){
		
			if(PlayerPrefs.GetInt("PlayerAtackFaction")==ID_Fract || ID_Fract==1 || ID_Fract==10 || ID_Fract==11 || ID_Fract==12){
		
			for(int j=0;j<=11;j++){
				
				if(ID_Fract==1 || ID_Fract==10 || ID_Fract==11 || ID_Fract==12){
				
					SetUnitsInMap(j,true);
				
				}else{
				
					SetUnitsInMap(j,false);
					
				}
			}
		}
	}
}
	
/// <summary>
/// Spawns Unit[ID].CountUnits copies and picks the spawn list by index: 0–2 soldier, 3–5 car, 6–8
/// tank, 9–11 robot. For ID 4 with a count of 3, three cars appear, each at a random SpawnCar point
/// at height -15.
/// </summary>
void SetUnitsInMap(int ID,bool frend){
		
		int c=0;
		
		if(Unit[ID].CountUnits>0){
			
			c=Unit[ID].CountUnits;
		
			if(c>0){
				
		for(int j=0;j<=c-1;j++){
		
		
			
			GameObject player;
			// Every pass draws a point from all four lists, so each list needs at least one entry.
			GameObject SolderPos=SpawnSolder[Random.Range(0,SpawnSolder.Length)].gameObject;
			GameObject CarPos=SpawnCar[Random.Range(0,SpawnCar.Length)].gameObject;
			GameObject TankPos=SpawnTank[Random.Range(0,SpawnTank.Length)].gameObject;
			GameObject RobotPos=SpawnRobot[Random.Range(0,SpawnRobot.Length)].gameObject;
			
			if(ID>=0 && ID<=2){
				player = Instantiate(Unit[ID].PrefabUnits, new Vector3(SolderPos.transform.position.x,-15,SolderPos.transform.position.z), Quaternion.identity) as GameObject;
			player.GetComponent<UnitSettings>().FriendlyUnit=frend;
			player.GetComponent<UnitSettings>().ID= ID;
			player.GetComponent<UnitSettings>().DestroyInfoToArmy=true;
			player.GetComponent<UnitSettings>().ArmyToUnit=this;
			
			
			}
			
			if(ID>=3 && ID<=5){
			player = Instantiate(Unit[ID].PrefabUnits, new Vector3(CarPos.transform.position.x,-15,CarPos.transform.position.z), Quaternion.identity) as GameObject;
			player.GetComponent<UnitSettings>().FriendlyUnit=frend;
			player.GetComponent<UnitSettings>().ID= ID;
			player.GetComponent<UnitSettings>().DestroyInfoToArmy=true;
			player.GetComponent<UnitSettings>().ArmyToUnit=this;
			
			}
			
			if(ID>=6 && ID<=8){
			player = Instantiate(Unit[ID].PrefabUnits, new Vector3(TankPos.transform.position.x,-15,TankPos.transform.position.z), Quaternion.identity) as GameObject;
						player.GetComponent<UnitSettings>().FriendlyUnit=frend;
			player.GetComponent<UnitSettings>().ID= ID;
			player.GetComponent<UnitSettings>().DestroyInfoToArmy=true;
			player.GetComponent<UnitSettings>().ArmyToUnit=this;
			
			}
			
			if(ID>=9 && ID<=11){
			player = Instantiate(Unit[ID].PrefabUnits, new Vector3(RobotPos.transform.position.x,-15,RobotPos.transform.position.z), Quaternion.identity) as GameObject;
			player.GetComponent<UnitSettings>().FriendlyUnit=frend;
			player.GetComponent<UnitSettings>().ID= ID;
			player.GetComponent<UnitSettings>().DestroyInfoToArmy=true;
			player.GetComponent<UnitSettings>().ArmyToUnit=this;
			
			}
		
			}
		
			
			}
			
			}

		
	}
	
	/// <summary>
	/// Writes research as 1 or 0 plus the count. For ID_Fract 3 and unit 2 the keys are
	/// Army_ID3_U_ID2ResearchStatus and Army_ID3_U_ID2CountUnits.
	/// </summary>
	public void SaveGame(){

			for(int j=0;j<=Unit.Length-1;j++){

				if(Unit[j].ResearchStatus == true){
			
				PlayerPrefs.SetInt("Army_ID"+ID_Fract+"_U_ID"+j+"ResearchStatus",1);
			
				}else{
			
				PlayerPrefs.SetInt("Army_ID"+ID_Fract+"_U_ID"+j+"ResearchStatus",0);
			
				}
					
			PlayerPrefs.SetInt("Army_ID"+ID_Fract+"_U_ID"+j+"CountUnits",Unit[j].CountUnits);
				
			}

		
	}
	
	/// <summary>
	/// Reads the keys SaveGame writes; a missing key gives 0, which leaves the unit unresearched
	/// with no units.
	/// </summary>
	void LoadGame(){

			for(int j=0;j<=Unit.Length-1;j++){

			if(PlayerPrefs.GetInt("Army_ID"+ID_Fract+"_U_ID"+j+"ResearchStatus")==1){
			
				Unit[j].ResearchStatus=true;
			
			}else{
			
				Unit[j].ResearchStatus=false;
			
			}	

			Unit[j].CountUnits=PlayerPrefs.GetInt("Army_ID"+ID_Fract+"_U_ID"+j+"CountUnits");

		}
		
	}

}
