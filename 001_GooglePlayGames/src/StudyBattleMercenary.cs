/*
 * Sells one-off mercenary squads during battle. PayMercenary charges a fixed money price for one
 * of four unit types and arms CallUnit; the next Update spawns that type's squad at random Spawn
 * points, plays the build effect once and reopens the mercenary window through GUIPBG.
 */
using UnityEngine;

public class StudyBattleMercenary : MonoBehaviour {
   
   public int Count;
   public int Count1;
   public int Count2;
   public int Count3;
   public int Count4;
   public UnitSettings US;
   public UnitSettings US1;
   public UnitSettings US2;
   public UnitSettings US3;
   public UnitSettings US4;
   
   public bool CallUnit;
   
   public GUIControlPanelBG GUIPBG;
   
   public FractionSettingsLite fractInfo;
   public GameObject[] Spawn;
   public GameObject EffectBuild;
   
   public GameObject WindowsMerc;
   
   void Awake(){
      fractInfo= GameObject.Find ("Fraction_1").GetComponent<FractionSettingsLite>();
   }
   
   /// <summary>
   /// id 0 to 3 maps to prices 110, 250, 300 and 1500 and to the matching Count and US pair. With
   /// money 200 and id 1, 200 - 250 = -50 fails and the bank window opens. Any other id changes
   /// nothing, and fractInfo is saved in every case.
   /// </summary>
   void PayMercenary (int id){
       if(id == 0){
           if(fractInfo.money - 110 >= 0){
             fractInfo.money  -=  110;
             Count = Count1;
             US = US1;
             CallUnit = true;
            }else{
              GUIPBG.ShowWindowsToBank();
              Debug.Log ("------YOU NOT HAVE MINERAL");
           }
       }
       
       if(id == 1){
          if(fractInfo.money - 250 >= 0){
             fractInfo.money  -=  250;
             Count = Count2;
             US = US2;
             CallUnit = true;
            }else{
              GUIPBG.ShowWindowsToBank();
              Debug.Log ("------YOU NOT HAVE technology");
           }
       }
       
       if(id == 2){
          if(fractInfo.money - 300 >= 0){
             fractInfo.money  -=  300;
             Count = Count3;
             US = US3;
             CallUnit = true;
            }else{
              GUIPBG.ShowWindowsToBank();
              Debug.Log ("------YOU NOT HAVE money");
           }
       }
       
       if(id == 3){
          if(fractInfo.money - 1500 >= 0){
             fractInfo.money  -=  1500;
             Count = Count4;
             US = US4;
             CallUnit = true;
            }else{
              GUIPBG.ShowWindowsToBank();
              Debug.Log ("------YOU NOT HAVE money");
           }
       }
       
       fractInfo.SaveGame();
   }
   
   void  Update  ()  {
      if(CallUnit){
         GameObject Unit;
         float x = 0;
         float z = 0;
         // Spawn must hold at least one point. If Count is 0, no unit appears and the effect plays
         // at 0, -10, 0.
         for (int i = 0; i <= Count - 1; i++) {
            // x and z take separate random points, so a unit can appear at a mix of two points'
            // coordinates.
            x = this.Spawn[Random.Range(0,Spawn.Length)].gameObject.transform.position.x;
            z = this.Spawn[Random.Range(0,Spawn.Length)].gameObject.transform.position.z;
            Unit = Instantiate(US.gameObject, new Vector3(x, -15, z), Quaternion.identity) as GameObject;
            Unit.GetComponent<UnitSettings>().FriendlyUnit = true;
            Unit.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
         }
         
         Instantiate(EffectBuild, new Vector3(x, -10, z), Quaternion.identity);
         // Clearing CallUnit after a single pass makes each payment spawn exactly one squad.
         CallUnit = false;
         GUIPBG.ShowWindowsMerc();
      }
   }
}
