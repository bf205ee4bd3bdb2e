/*
 * Runs one unit slot in battle. It loads the same stored purchase count as the research slot,
 * hides itself when the fraction level is too low, and turns each stored purchase into a squad on
 * call. CallReinforce arms a countdown that starts at US.TimeArrival, and Update lowers it once
 * every WaveRate seconds on the cost label. At zero it spends one stored purchase and creates
 * US.Count friendly units at the Spawn points or on the single SpawnOne platform. QuickSpeed
 * trades money for an immediate arrival, while PayUpdate and GiveData mirror the research screen's
 * buying and info panel against FractionSettingsLite.
 */
using UnityEngine;
using System.Collections.Generic;

public class StudyBattle : MonoBehaviour {
   public int ID;
   public int Count;
   public UnitSettings US;
   public FractionSettingsLite fractInfo;
   /// <summary>
   /// Spawn points picked at random. When this array has entries, it takes precedence over SpawnOne
   /// for position and spawn point.
   /// </summary>
   public GameObject[] Spawn;
   /// <summary>
   /// Single platform used when Spawn is empty. CallReinforce informs its TurretBuyBattle, and it
   /// is deactivated and cleared once the squad appears.
   /// </summary>
   public GameObject SpawnOne;
   public GameObject Ability_1;
   public GameObject Ability_2;
   public GameObject Ability_3;
   /// <summary>
   /// Seconds between countdown steps. With the default 1 and TimeArrival 5, the label reads 4, 3,
   /// 2, 1, 0 and the squad appears on the 0 step.
   /// </summary>
   public float WaveRate = 1;
   
   public GameObject EffectBuild;
   
   public Color CLStatusBlockLevel;
   public Color CLStatusOK;
   
   public WindowsInfo WindowUnit;
   
   /// <summary>
   /// Steps left in the current countdown; reset to US.TimeArrival in Start and after each arrival.
   /// </summary>
   public int TimeCount;
  
   /// <summary>
   /// Time.time after which the next step may run. Because it starts at 0, the first step fires on
   /// the first frame after a call.
   /// </summary>
   private float nextWave = 0;
   
   /// <summary>
   /// True while a countdown runs; set by CallReinforce and cleared on arrival.
   /// </summary>
   public bool CallUnit;
   
   /// <summary>
   /// Shown while a countdown runs and hidden on arrival.
   /// </summary>
   public GameObject QuickButton;
   
   /// <summary>
   /// Its sprite id is passed to the SpawnOne turret when reinforcements are called.
   /// </summary>
   public tk2dSprite Icon;
   
   Dictionary<string , GameObject> IconCost = new Dictionary<string , GameObject>();

     
   void  Awake  ()  {
      IconCost.Add("IUnit" ,GameObject.Find (this.gameObject.name + "/Button_Struct_Unit"));
      IconCost.Add("ILevel" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockLevel"));
   
      IconCost.Add("IMinerals" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockMineral").gameObject);
      IconCost.Add("ITech" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockTech").gameObject);
      IconCost.Add("IMoney" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockMoney").gameObject);
      IconCost.Add("ICost" ,  GameObject.Find (this.gameObject.name + "/Cost"));
      IconCost.Add("IName" ,GameObject.Find (this.gameObject.name + "/Name"));
      IconCost.Add("ICount" ,GameObject.Find (this.gameObject.name + "/Count"));

      SetIconfalse();
      // Uses FractionSettingsLite here, not the FractionSettings of the research slot.
      fractInfo= GameObject.Find ("Fraction_1").GetComponent<FractionSettingsLite>();
      LoadGame();
   }
  
   void Start (){
      // Every countdown begins at the unit's arrival time.
      TimeCount = US.TimeArrival;
      CheckLevel();
   }
   
   void SetIconfalse (){
      IconCost["ILevel"].SetActive(false);
      IconCost["IMinerals"].SetActive(false);
      IconCost["ITech"].SetActive(false);
      IconCost["IMoney"].SetActive(false);
   }
   
   public void SaveGame (){
       // Same key format as the research slot, so a count bought there under a matching ID is what
       // this slot spends in battle.
       PlayerPrefs.SetInt("Structuring_"+ID.ToString ()+"_ResearchCount" ,Count);
   }
   
   public void LoadGame (){
      SetIconfalse();
     
      Count = PlayerPrefs.GetInt("Structuring_"+ID.ToString ()+"_ResearchCount",0);
      
      IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
      IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
   }
   
   /// <summary>
   /// Buys like the research slot but only logs a shortfall instead of opening a window; the save
   /// and redraw run either way.
   /// </summary>
   void PayUpdate (){
      if(US.TypeCost.ToString() == "Minerals"){
         if(fractInfo.mineral - US.Cost >= 0){
             fractInfo.mineral  -=  US.Cost;
             Count ++;
         }else{
            Debug.Log ("------YOU NOT HAVE MINERAL");
         }
         
      }
      
      if(US.TypeCost.ToString() == "Money"){
         if(fractInfo.money - US.Cost >= 0){
             fractInfo.money  -=  US.Cost;
             Count ++;
         }else{
            Debug.Log ("------YOU NOT HAVE MONEY");
         }
      }
      
      if(US.TypeCost.ToString() == "Tech"){
         if(fractInfo.technology - US.Cost >= 0){
             fractInfo.technology  -=  US.Cost;
             Count ++;
         }else{
            Debug.Log ("------YOU NOT HAVE TECH");
         }
      }
      
      IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
      IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
      SaveGame();
      fractInfo.SaveGame ();
      GiveData();
      CheckLevel();
   }
 
   public void GiveData(){
       WindowUnit.gameObject.SetActive(true);
       WindowUnit.OffAbility();
       WindowUnit.OffIcon();
       WindowUnit.Data["IState"].SetActive (true);
       WindowUnit.Data["ICost"].SetActive (true);
       
       WindowUnit.Data["IUnit"].GetComponent<tk2dSprite> ().spriteId = IconCost["IUnit"].GetComponent<tk2dSprite>().spriteId;
      
       WindowUnit.Data["IName"].GetComponent<tk2dTextMesh>().text = US.Name_Research;
       WindowUnit.Data["I"+ US.TypeCost.ToString ()].SetActive (true);
       WindowUnit.Data["ICost"].GetComponent<tk2dTextMesh>().text = US.Cost.ToString();
       
       // Here only the state text and the buy button depend on level; this panel has no free-buy
       // button.
       if(fractInfo.LevelFraction < US.BlockLevel){
            WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "Close";
            WindowUnit.ButtonBuy.enabled = false;
       }
       
       if(fractInfo.LevelFraction >= US.BlockLevel){
           WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "Buy";
           WindowUnit.ButtonBuy.enabled = true;
       }
       
        WindowUnit.Data["IAtackRange"].GetComponent<tk2dTextMesh>().text = US.SIT.DistanceToTarget.ToString ();
        // Shows raw per-hit damage, without the Cage factor the research panel applies.
        WindowUnit.Data["IDamage"].GetComponent<tk2dTextMesh>().text = US.SIT.Damage.ToString ();
        WindowUnit.Data["IHP"].GetComponent<tk2dTextMesh>().text = US.HP.ToString ();
        WindowUnit.Data["ISpeed"].GetComponent<tk2dTextMesh>().text = US.AIF.moveSpeed.ToString ();
        WindowUnit.Data["ITimeArrival"].GetComponent<tk2dTextMesh>().text= US.TimeArrival.ToString ();
        WindowUnit.Data["ICount"].GetComponent<tk2dTextMesh>().text = US.Count.ToString ();
        
       WindowUnit.ButtonBuy.GetComponent<tk2dButton>().targetObject = this.gameObject;
       
        WindowUnit.Data["IName"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ICost"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IAtackRange"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IDamage"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IHP"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ISpeed"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ITimeArrival"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ICount"].GetComponent<tk2dTextMesh>().Commit ();
        
        // Ability objects are switched on when assigned; none is switched off here.
        if(Ability_1 != null)
           Ability_1.SetActive(true);
           
        if(Ability_2 != null)
           Ability_2.SetActive(true);
           
        if(Ability_3 != null)
           Ability_3.SetActive(true);
   }
   
   
   /// <summary>
   /// A locked slot deactivates its own GameObject, which also stops its Update. An unlocked slot
   /// labels the cost READY (or the Russian word) instead of a price, because that label is reused
   /// for the countdown.
   /// </summary>
   void  CheckLevel  ()  {
      if(fractInfo.LevelFraction < US.BlockLevel){
         IconCost["ILevel"].SetActive (true);
         IconCost["ICost"].GetComponent<tk2dTextMesh>().text = US.BlockLevel.ToString();
         IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
         IconCost["IUnit"].GetComponent<tk2dSprite>().color = CLStatusBlockLevel;
         this.gameObject.SetActive(false);
      }
      
      if(fractInfo.LevelFraction >= US.BlockLevel){
         IconCost["I"+US.TypeCost.ToString ()].SetActive (true);
         if(Application.systemLanguage.ToString() == "Russian"){
            IconCost["ICost"].GetComponent<tk2dTextMesh>().text = "ГОТОВ";
         }else{
            IconCost["ICost"].GetComponent<tk2dTextMesh>().text = "READY";
         }
         
         IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
         IconCost["IUnit"].GetComponent<tk2dSprite>().color = CLStatusOK;
      }
   }
   
   /// <summary>
   /// m is the money price. If affordable, TimeCount drops to 0, so the next step takes it to -1
   /// and passes the arrival test: with money 80 and m 50, money becomes 30 and the squad arrives
   /// on the next step. If no countdown is running, the 0 waits for CallReinforce; if money is
   /// short, nothing changes.
   /// </summary>
   void QuickSpeed(int m){
       if(fractInfo.money - m >= 0){
           TimeCount = 0;
           fractInfo.money -= m;
           fractInfo.SetGuiElement();
       }
   }
   
   /// <summary>
   /// Needs at least one stored purchase and some spawn point to start the countdown. Calling again
   /// while one runs only sets the flags again and queues no second squad.
   /// </summary>
   void CallReinforce (){
       if(Count >= 1){
           if(Spawn.Length > 0 || SpawnOne != null){
              QuickButton.SetActive(true); 
              CallUnit = true;
           }
           
           if(SpawnOne != null){
              // The platform's TurretBuyBattle receives this slot's icon, a Buy flag and a
              // reference back to this slot.
              SpawnOne.gameObject.GetComponent<TurretBuyBattle>().SetIcon (Icon.spriteId);
              SpawnOne.gameObject.GetComponent<TurretBuyBattle>().Buy = true;
              SpawnOne.gameObject.GetComponent<TurretBuyBattle>().WhoBuy (this);
           }
           
          
       }
   }
   
     
   void  Update  ()  {
       // Steps run only while called and with stock left; a Count below 1 freezes the countdown.
       if(CallUnit && Count >= 1){
          if(Time.time > nextWave){
            nextWave = Time.time + WaveRate;
            TimeCount --;
            IconCost["ICost"].GetComponent<tk2dTextMesh>().text = TimeCount.ToString();
            IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
      
            // On arrival, one stored purchase is spent and saved before the units are created, and
            // the countdown resets for the next call.
            if((TimeCount) <= 0){
               SoundManager.PlaySFX("Instruction");
               TimeCount = US.TimeArrival;
               CallUnit = false;
               QuickButton.SetActive(false);
               Count --;
               SaveGame();
               IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
               IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
            
               GameObject Unit;
               float x = 0;
               float z = 0;
               // One pass per squad member, US.Count in all. If that is 0, only the build effect
               // appears, at x and z of 0.
               for (int i = 0; i <= US.Count - 1; i++) {
                  // Random.Range with int bounds excludes the upper bound, so the index is valid
                  // whenever Spawn has entries.
                  int spawnIndex = Random.Range(0,Spawn.Length);
                  if(Spawn.Length != 0){
                     x = this.Spawn[spawnIndex].gameObject.transform.position.x;
                     z = this.Spawn[spawnIndex].gameObject.transform.position.z;
                  }else if(SpawnOne != null){
                     x = this.SpawnOne.gameObject.transform.position.x;
                     z = this.SpawnOne.gameObject.transform.position.z;
                     // SpawnOne is hidden as soon as a unit takes its place.
                     SpawnOne.SetActive (false);
                  }
                  
                  // Each unit is a copy of US placed at height -15 at the chosen point; the
                  // friendly flags are set on the copy, not on US.
                  Unit = Instantiate(US.gameObject, new Vector3(x, -15, z), Quaternion.identity) as GameObject;
                  Unit.GetComponent<UnitSettings>().FriendlyUnit = true;
                  Unit.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                  
                  if(Spawn.Length != 0){
                     Unit.GetComponent<UnitSettings>().SpawnPoint = this.Spawn[spawnIndex].gameObject;
                  }else if(SpawnOne != null){
                     Unit.GetComponent<UnitSettings>().SpawnPoint = this.SpawnOne.gameObject;
                  }
                  
                  if(SpawnOne != null){
                     Unit.GetComponent<UnitSettings>().NeutralPlatformActivate = this.SpawnOne.gameObject;
                     if(SpawnOne.gameObject.transform.parent != null){
                        Unit.transform.parent = SpawnOne.gameObject.transform.parent;
                     }
                  }
                  
                  // Cleared inside the loop, so only the first unit of a squad gets SpawnOne as
                  // spawn point, platform and parent; later units with no Spawn array take its place.
                  SpawnOne = null;
                  
                  if(Application.systemLanguage.ToString() == "Russian"){
                     IconCost["ICost"].GetComponent<tk2dTextMesh>().text = "ГОТОВ";
                  }else{
                     IconCost["ICost"].GetComponent<tk2dTextMesh>().text = "READY";
                  }
                  IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
               }
               
               // One build effect per squad, at the last unit's x and z and at height -10.
               Instantiate(EffectBuild, new Vector3(x, - 10, z), Quaternion.identity);
            }
         }
       }
   }
}
