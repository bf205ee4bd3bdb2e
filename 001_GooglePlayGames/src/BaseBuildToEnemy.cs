/*
 * Runs the capture of a building. One opposing unit on layer 9 inside its trigger becomes the
 * invader and drives a countdown shown on a text mesh. When the count passes zero with the same
 * invader present, it records the attack as won or lost, saves the armies, reports the result and
 * removes itself. An invader leaving resets the countdown.
 */
using UnityEngine;

public class BaseBuildToEnemy : MonoBehaviour {

	public UnitManager UnitsAll;



	public enum TypeUnits_n
	{
		Tank,
		Air,
		Unit,
		Car,
		Robot,
		Tower
	};

	public int priority;
	public GameObject NeutralToWar;
	public GameObject EffectBuild;
	public GameObject Invader;
	public GameObject Invader_Left;
	
	public float Acq_Time_left=0;
		public float Acq_Time=5;
	
	public float Acq_Time_Show;
	public float boost=1;
	
	public tk2dTextMesh Acq_Time_Text;
	
	float TimeSecond;
	
	public PlantToUnit PTU;
	
	public UnitSettings obj;
	
	public bool DestroyBuild;
	
	public Armys[] ArmysUnit;
	
	public WaveEnemy Menu;
	
	void Start () {
	
		UnitsAll = GameObject.Find ("UnitManager").GetComponent<UnitManager>();
		PTU = GetComponent<PlantToUnit>();
		Acq_Time_Show=Acq_Time;
		Acq_Time_Text.text = Acq_Time_Show.ToString();
		Acq_Time_Text.Commit();
	}
	
void OnTriggerEnter (Collider other) {
		
		// Opposing means tag "enemy" when PTU.BuildFriend is true and "my" when it is false; any
		// unit turned away has ZahvatBuild cleared.
		if (other.gameObject.layer == 9 &&
			 ((other.gameObject.tag == "enemy" && PTU.BuildFriend)
			 || 
			(other.gameObject.tag == "my" && !PTU.BuildFriend))		 
			) {
			
			// Only the first opposing unit is tracked, and later arrivals are refused while it
			// stays.
			if(Invader != null){other.GetComponent<UnitSettings>().ZahvatBuild=false;}
			
			if(Invader==null){
				Invader = other.gameObject;
				obj=other.GetComponent<UnitSettings>();
				Acq_Time_left=Time.time+Acq_Time;
				Acq_Time_Show=Acq_Time;
			}
			
			} else {
				
				other.GetComponent<UnitSettings>().ZahvatBuild=false;
				
			}
	
	}
	
	void OnTriggerExit (Collider other) {
		if (Invader == other.gameObject) {
			
			Acq_Time_Text.color=Color.white;
			
			Invader = null;
			obj = null;
			Acq_Time_Show=Acq_Time;
			Acq_Time_Text.text = Acq_Time_Show.ToString();
			Acq_Time_Text.Commit();
		}
	}
	
	void OnTriggerStay (Collider other) {

		// Picks up an opposing unit already inside the trigger when no invader is tracked.
		if(Invader==null){
			
			if (other.gameObject.layer == 9  &&
			 ((other.gameObject.tag == "enemy" && PTU.BuildFriend)
			 || 
			(other.gameObject.tag == "my" && !PTU.BuildFriend))			 
			 ) {
				Invader = other.gameObject;
				obj=other.GetComponent<UnitSettings>();
				Acq_Time_left=Time.time+Acq_Time;
				Acq_Time_Show=Acq_Time;
			}
		}
		
		if(obj!=null){
			// Each boost seconds the value is shown and then decremented. With Acq_Time 5 and
			// boost 1 the text reads 5 down to 0, and the value reaches -1 after six ticks.
			if(Time.time>TimeSecond){

Acq_Time_Text.text = Acq_Time_Show.ToString();
				Acq_Time_Text.Commit();
				TimeSecond=Time.time+boost;
				
				Acq_Time_Show--;
				
				if(obj.FriendlyUnit==true){
					
					Acq_Time_Text.color=Color.green;
					
				} else {
					
					Acq_Time_Text.color=Color.red;
					
				}
			}
	}


		
		
		// Invader_Left holds the previous stay call's invader, so capture needs the same unit on
		// consecutive calls; DestroyBuild stops a second run.
		if(Acq_Time_Show<=-1 && Invader==Invader_Left && !DestroyBuild){
			
			DestroyBuild=true;
			
			Invader=null;

			Instantiate(EffectBuild, new Vector3(transform.position.x,-10,transform.position.z), Quaternion.identity);
			
			if(PTU.BuildFriend==true){
				
				PlayerPrefs.SetString("PlayerAtackStatus","LostAtack");
		
			} else 
			{
				
				PlayerPrefs.SetString("PlayerAtackStatus","WinAtack");
			
			}
		
			for(int i=0;i<=ArmysUnit.Length-1;i++){
				
				if(ArmysUnit[i].ID_Fract!=0)ArmysUnit[i].SaveGame();
		
			}
			
			Menu.Resoult(0);
			
			UnitsAll.DelBuild(this.gameObject,PTU.BuildFriend);
			Destroy(gameObject);
				
			
			
			
		}
			
			Invader_Left=Invader;
			
	
	}
	
	/// <summary>
	/// Applies the same win or loss status and save as a capture, then loads MainMap5.
	/// </summary>
	void ExitToMap(){
			
			
			if(PTU.BuildFriend==true){
				
				PlayerPrefs.SetString("PlayerAtackStatus","LostAtack");
		
			} else 
			{
				
				PlayerPrefs.SetString("PlayerAtackStatus","WinAtack");
			
			}
		
			for(int i=0;i<=ArmysUnit.Length-1;i++){
				
				if(ArmysUnit[i].ID_Fract!=0)ArmysUnit[i].SaveGame();
		
			}
			
			Application.LoadLevel("MainMap5");
			
	}
}
