/*
 * Runs a wave-defence battle. Awake finds the fraction settings and the unit manager, and Start
 * needs both: it fills the Wave table with units picked at random from UnitLevelConformity, the
 * number of slots depending on the fraction's level. Update counts down once every WaveRate
 * seconds. When the counter reaches zero it spawns the current wave as enemies and moves to the
 * next one. Update also refreshes the army and building labels, but only when a count changes. It
 * declares victory once the last wave has spawned and no enemy units or buildings remain. Resoult
 * pauses time and shows the result dialog filled from the fraction's statistics.
 */
using UnityEngine;

public class WaveEnemy : MonoBehaviour {
	[System.Serializable]
	public class StatEnemys{
		public tk2dTextMesh Unit;
		public tk2dTextMesh Car;
		public tk2dTextMesh Tank;
		public tk2dTextMesh Robot;
		public tk2dTextMesh Gold;
		public tk2dTextMesh Mineral;
		public tk2dTextMesh Tech;
		public void CommitTextEnemy(){
			Unit.Commit();
			Car.Commit();
			Tank.Commit();
			Robot.Commit();
			Gold.Commit();
			Mineral.Commit();
			Tech.Commit();
		}
		
	}
	[System.Serializable]
	public class StatFriends{
		public tk2dTextMesh Unit;
		public tk2dTextMesh Car;
		public tk2dTextMesh Tank;
		public tk2dTextMesh Robot;
		public tk2dTextMesh Gold;
		public tk2dTextMesh Mineral;
		public tk2dTextMesh Tech;
		public void CommitTextFriend(){
			Unit.Commit();
			Car.Commit();
			Tank.Commit();
			Robot.Commit();
			Gold.Commit();
			Mineral.Commit();
			Tech.Commit();
		}
	}
	[System.Serializable]
	public class WaveEnemys{		
		public GameObject[] Unit;
		public int[] count;
		public int TimeWave=30;
	}
	
	public GameObject Joy1;
	public GameObject Joy2;
	public GameObject[] SideAttack;
	public GameObject DialogWindowsResalt;
	public bool ClearBatlleGameType;
	public Transform Hero;
	public tk2dTextMesh TextTime;
	public tk2dTextMesh TextCountWave;
	public int ID_Land;
	public int fractid;
	
	public int LevelMap=1;
	/// <summary>
	/// Counts last written to the labels. -1 never equals a list count, so the first Update writes
	/// every label.
	/// </summary>
	private int lastArmyEnemy=-1;
	private int lastBuildEnemy=-1;
	private int lastArmyFriend=-1;
	private int lastBuildFriend=-1;
	private int lastBuildNeutral=-1;
	/// <summary>
	/// Seconds between countdown ticks in Update.
	/// </summary>
	public float WaveRate=1f;
	public tk2dTextMesh TextCountArmyEnemy;
	public tk2dTextMesh TextCountBuildEnemy;
	public tk2dTextMesh TextCountArmyFriend;
	public tk2dTextMesh TextCountBuildFriend;
	public tk2dTextMesh TextCountBuildNeutral;
	public int CountWave=0;
	/// <summary>
	/// Set in Start to LevelMap + 6. The countdown stops once CountWave reaches SumCountWave - 1,
	/// so LevelMap 1 gives 7 and six spawned waves (CountWave 0 to 5).
	/// </summary>
	public int SumCountWave;
	public int TimeCount=0;
	
	/// <summary>
	/// Time.time after which the next countdown tick is allowed.
	/// </summary>
	private float nextWave;
	private UnitManager UnitManagerScript;
	public FractionSettingsLite fractInfo;
	private GameObject go;
	public tk2dTextMesh TextResoult;
	public StatEnemys StatEnemy;
	public StatFriends StatFriend;
	public WaveEnemys[] Wave;
	public UnitSettings[] UnitLevelConformity;

	/// <summary>
	/// Loads the current wave's TimeWave into the countdown. Callers keep CountWave within
	/// Wave.Length.
	/// </summary>
	void SetTimeCount(){
		TimeCount=Wave[CountWave].TimeWave;
	}
	
	
	void InstUnit(){
		SoundManager.PlaySFX("Enemy", false, 0f, 1f, 1f, transform.position, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		int Count = Random.Range(1,2);
		// Выбор стороны атаки
		int side = Random.Range(0,SideAttack.Length);
		float TransX=0;
		float TransZ=0;
			// Walks every unit slot of the current wave, skips null slots, and spawns count[i]
			// copies of each remaining one.
			for(int i=0; i<=Wave[CountWave].Unit.Length-1; i++){
				if(Wave[CountWave].Unit[i]!=null){
			for(int j=0; j<=Wave[CountWave].count[i]-1; j++){
				// Выбор стороны атаки конкретно
				if(SideAttack[side]!=null){
				// X and Z use two independent random indices from 0 to 14, so a spawner needs at
				// least 15 spawn points, and one unit can take its X from one point and its Z from
				// another.
				TransX=SideAttack[side].GetComponent<SpawnEnemy>().spawn[Random.Range(0,15)].gameObject.transform.position.x;
				TransZ=SideAttack[side].GetComponent<SpawnEnemy>().spawn[Random.Range(0,15)].gameObject.transform.position.z;} else {
					// If the chosen side is missing, side 0 is used; if that is missing too, units
					// appear at the hero's position.
					if(SideAttack[0]!=null){
				TransX=SideAttack[0].GetComponent<SpawnEnemy>().spawn[Random.Range(0,15)].gameObject.transform.position.x;
				TransZ=SideAttack[0].GetComponent<SpawnEnemy>().spawn[Random.Range(0,15)].gameObject.transform.position.z;
			} else{
				TransX=Hero.position.x;
				TransZ=Hero.position.z;
			}
			}
				// Spawned below ground at y -15 and flagged as enemy, so they count toward the
				// enemy soldier list.
				go=Instantiate(Wave[CountWave].Unit[i], new Vector3(TransX,-15,TransZ), Quaternion.identity) as GameObject;
				go.GetComponent<UnitSettings>().FriendlyUnit=false;
				go.GetComponent<UnitSettings>().DestroyInfoToArmy=false;
				// Listed at once: its Start registers it only after this frame's win check.
				UnitManagerScript.AddUnitSolder(go,false);
			}
				}
				// Runs once per slot, including null slots, at the last coordinates used. Before
				// any spawn those coordinates are still 0,0.
				Instantiate(EffectBuild, new Vector3(TransX,-10,TransZ), Quaternion.identity);
			}
	}
	/// <summary>
	/// Must run before Start, which reads fractInfo.LevelFraction. fractid defaults to 0 when no
	/// value is saved for this land.
	/// </summary>
	void Awake(){
		SoundManager.SetVolumeMusic(0.3f);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		fractInfo=GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
		fractid=PlayerPrefs.GetInt("LPS_ID"+ID_Land,0);
		UnitManagerScript=GameObject.Find("UnitManager").GetComponent<UnitManager>();
	}
public GameObject EffectBuild;
	void Start () {
		int CountUnitss=Random.Range(1,3);
		int rNum;
		int CountSolder=0;
		// Example: LevelMap 1 gives 7.
		SumCountWave=LevelMap+6;
		// Level 0–4 gives 1 slot per wave, 5–8 gives 2, 9–13 gives 3 and 14–16 gives 4. Any other
		// level leaves CountSolder at 0, so no slots are filled.
		if(fractInfo.LevelFraction>=0 && fractInfo.LevelFraction<=4){CountSolder=1;}
		if(fractInfo.LevelFraction>=5 && fractInfo.LevelFraction<=8){CountSolder=2;}
		if(fractInfo.LevelFraction>=9 && fractInfo.LevelFraction<=13){CountSolder=3;}
		if(fractInfo.LevelFraction>=14 && fractInfo.LevelFraction<=16){CountSolder=4;}
		// The bound is inclusive, so Wave needs SumCountWave + 1 entries (8 for LevelMap 1), each
		// with Unit and count arrays at least CountSolder long.
		for(int i=0; i<=SumCountWave; i++){
			for(int j=0; j<=CountSolder-1; j++){
					// The integer Random.Range excludes its upper bound. Level 5 picks indices 0
					// to 3.
					rNum=Random.Range(0,fractInfo.LevelFraction-1);
					Wave[i].Unit[j]=UnitLevelConformity[rNum].gameObject;
					Wave[i].count[j]=UnitLevelConformity[rNum].Count;
			}
		
		}
		// Shows progress as waves started over the total spawned, for example "0/6".
		TextCountWave.text=CountWave.ToString()+"/"+(SumCountWave-1).ToString();
		TextCountWave.Commit();
		SetTimeCount();
	}
	void Update(){
		// Ticks at most once per WaveRate seconds, and only while waves remain. After the last
		// spawn the countdown freezes.
		if(Time.time>nextWave && CountWave<SumCountWave-1){
			nextWave=Time.time+WaveRate;
			TimeCount--;
			TextTime.text=TimeCount.ToString();
			TextTime.Commit();
		// On zero, spawns the wave before advancing, so InstUnit reads the wave whose timer just
		// ended.
		if(TimeCount==0){
			InstUnit();
				CountWave=CountWave+1;
			TextCountWave.text=CountWave.ToString()+"/"+(SumCountWave-1).ToString();
			TextCountWave.Commit();
			// Keeps SetTimeCount from indexing past the end of Wave.
			if(CountWave<Wave.Length){
			SetTimeCount();
			}
				}
			}	

				// Each label is rewritten and committed only when its list count differs from the
				// cached value.
				if(UnitManagerScript.allUnitsListEnemySolder.Count!=lastArmyEnemy){
			TextCountArmyEnemy.text=UnitManagerScript.allUnitsListEnemySolder.Count.ToString();
			lastArmyEnemy=UnitManagerScript.allUnitsListEnemySolder.Count;
			TextCountArmyEnemy.Commit();
		}
				if(UnitManagerScript.BuildEnemy.Count!=lastBuildEnemy){
			TextCountBuildEnemy.text=UnitManagerScript.BuildEnemy.Count.ToString();
			lastBuildEnemy=UnitManagerScript.BuildEnemy.Count;
			TextCountBuildEnemy.Commit();
				}
				if(UnitManagerScript.allUnitsListMySolder.Count!=lastArmyFriend){
			TextCountArmyFriend.text=UnitManagerScript.allUnitsListMySolder.Count.ToString();
			lastArmyFriend=UnitManagerScript.allUnitsListMySolder.Count;
			TextCountArmyFriend.Commit();
				}
				if(UnitManagerScript.BuildMy.Count!=lastBuildFriend){
			TextCountBuildFriend.text=UnitManagerScript.BuildMy.Count.ToString();
			lastBuildFriend=UnitManagerScript.BuildMy.Count;
			TextCountBuildFriend.Commit();
				}
				if(UnitManagerScript.BuildNeutral.Count!=lastBuildNeutral){
			TextCountBuildNeutral.text=UnitManagerScript.BuildNeutral.Count.ToString();
			lastBuildNeutral=UnitManagerScript.BuildNeutral.Count;
			TextCountBuildNeutral.Commit();
				}
		// Victory needs the last wave to have spawned and both enemy lists to be empty. This check
		// runs every frame, and Resoult's own guard keeps the dialog from being rebuilt.
		if(((CountWave+1)==SumCountWave)&&(UnitManagerScript.BuildEnemy.Count==0)&&(UnitManagerScript.allUnitsListEnemySolder.Count==0)){
			PlayerPrefs.SetString("PlayerAtackStatus","WinAtack");
			Resoult(0);
		}


	}
	/// <summary>
	/// Both loaders mark the battle tutorial as skipped and let time run again before leaving the scene.
	/// </summary>
	public void LoadMap(){
		PlayerPrefs.SetString("SkipTutorialBattle", "Skip");
		Time.timeScale=1;
		Application.LoadLevel("MainMap5");
	}
	public void LoadMapMain(){
		PlayerPrefs.SetString("SkipTutorialBattle", "Skip");
		Time.timeScale=1;
		Application.LoadLevel("Main");
	}
	/// <summary>
	/// Builds the result dialog once: the active dialog marks it as shown. The outcome text depends
	/// on PlayerAtackStatus, so any caller reporting a defeat must leave that key set to something
	/// other than WinAtack.
	/// </summary>
	public void Resoult(int quit){
		if(!DialogWindowsResalt.activeSelf){
		Joy1.SetActive(false);
		Joy2.SetActive(false);
			
		GetComponent<GUIControlPanelBG>().WindowsMerc.SetActive(false);
			
			if(PlayerPrefs.GetString("PlayerAtackStatus")=="WinAtack"){
				// Russian system language gets Russian text; every other language gets English.
				if(Application.systemLanguage.ToString()=="Russian"){
					TextResoult.text="Победа";
				}else{
					TextResoult.text="Victory";
				}
			}else{
				if(Application.systemLanguage.ToString()=="Russian"){
					TextResoult.text="Поражение";
				}else{
					TextResoult.text="Defeat";
				}
				}
					// Freezes Time.time, which also stops the wave countdown in Update.
					Time.timeScale=0;
					TextResoult.Commit();
					StatEnemy.Unit.text=fractInfo.StatEnemy.Unit.ToString();
					StatEnemy.Car.text=fractInfo.StatEnemy.Car.ToString();
					StatEnemy.Tank.text=fractInfo.StatEnemy.Tank.ToString();
					StatEnemy.Robot.text=fractInfo.StatEnemy.Robot.ToString();
					// The Gold label shows the Money statistic.
					StatEnemy.Gold.text=fractInfo.StatEnemy.Money.ToString();
					StatEnemy.Mineral.text=fractInfo.StatEnemy.Mineral.ToString();
					StatEnemy.Tech.text=fractInfo.StatEnemy.Tech.ToString();
					StatEnemy.CommitTextEnemy();
					StatFriend.Unit.text=fractInfo.StatMy.Unit.ToString();
					StatFriend.Car.text=fractInfo.StatMy.Car.ToString();
					StatFriend.Tank.text=fractInfo.StatMy.Tank.ToString();
					StatFriend.Robot.text=fractInfo.StatMy.Robot.ToString();
					StatFriend.Gold.text=fractInfo.StatMy.Money.ToString();
					StatFriend.Mineral.text=fractInfo.StatMy.Mineral.ToString();
					StatFriend.Tech.text=fractInfo.StatMy.Tech.ToString();
					StatFriend.CommitTextFriend();
					// Activated last; from here on Resoult returns without doing anything.
					DialogWindowsResalt.SetActive(true);
				}
			}
	
}
