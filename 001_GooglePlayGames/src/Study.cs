/*
 * Drives one purchasable unit slot on the research screen. Awake maps named child objects into
 * IconCost, reads the stored purchase count from PlayerPrefs and binds the FractionSettings on
 * Fraction_1; Start then tints the slot and shows either its level lock or its price. A paid
 * purchase (PayUpdate) or a free one (SetFreeUnit, reached through ShowAds and PayUpdateFree)
 * raises Count, saves it and the fraction, then redraws the shared WindowUnit panel through
 * GiveData and this slot through CheckLevel. GiveData points the panel's buy buttons and any
 * unbought ability buttons back at this object, and PayAbility spends money on one of up to three
 * abilities.
 */
using UnityEngine;
using System.Collections.Generic;

public class Study : MonoBehaviour {
   /// <summary>
   /// Part of the PlayerPrefs key for Count: ID 3 stores under Structuring_3_ResearchCount.
   /// StudyBattle builds the same key, so a battle slot with the same ID reads this count.
   /// </summary>
   public int ID;
   /// <summary>
   /// Number of this unit bought so far, shown on the Count child as "x" followed by the number.
   /// </summary>
   public int Count;
   /// <summary>
   /// Unit whose cost, cost type, level lock, stats and ability set drive every price check and all
   /// panel text here.
   /// </summary>
   public UnitSettings US;
   public FractionSettings fractInfo;
   /// <summary>
   /// Read by GiveData once the level lock is passed: it decides whether the free-buy button is
   /// shown and aimed at this object.
   /// </summary>
   public bool BuyFree;
   public bool BuyRewarwed;
   public tk2dSprite Ability_1;
   public tk2dSprite Ability_2;
   public tk2dSprite Ability_3;
   /// <summary>
   /// Objects hidden each time GiveData opens the unit panel.
   /// </summary>
   public GameObject[] DeactivateObject;
   
   /// <summary>
   /// Tint of the unit icon while the fraction level is below US.BlockLevel; CLStatusOK is used
   /// otherwise.
   /// </summary>
   public Color CLStatusBlockLevel;
   public Color CLStatusOK;
   
   public WindowsInfo WindowUnit;
   
   public GameObject WeakEffective;

   /// <summary>
   /// Child objects of this slot, keyed by short names. The IMinerals, ITech and IMoney entries are
   /// also looked up as "I" plus US.TypeCost, so the cost type must name one of those three or the
   /// lookup throws KeyNotFoundException.
   /// </summary>
   Dictionary<string , GameObject> IconCost = new Dictionary<string , GameObject>();

     
   void  Awake  ()  {
      // A slash path makes GameObject.Find search for children under an object carrying this
      // slot's name, so the lookup depends on that name rather than on this object's own
      // hierarchy.
      IconCost.Add("IUnit" ,GameObject.Find (this.gameObject.name + "/Button_Struct_Unit"));
      IconCost.Add("ILevel" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockLevel"));
   
      // Reading .gameObject on the three cost icons makes a missing child throw here in Awake, not
      // later.
      IconCost.Add("IMinerals" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockMineral").gameObject);
      IconCost.Add("ITech" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockTech").gameObject);
      IconCost.Add("IMoney" ,  GameObject.Find (this.gameObject.name + "/Button_Struct_BlockMoney").gameObject);
      IconCost.Add("ICost" ,  GameObject.Find (this.gameObject.name + "/Cost"));
      IconCost.Add("IName" ,GameObject.Find (this.gameObject.name + "/Name"));
      IconCost.Add("ICount" ,GameObject.Find (this.gameObject.name + "/Count"));

      // All four status icons start hidden; CheckLevel later turns on only the one that fits.
      SetIconfalse();
      // fractInfo is taken from the object named Fraction_1, replacing any Inspector assignment.
      fractInfo= GameObject.Find ("Fraction_1").GetComponent<FractionSettings>();
      LoadGame();
   }
  
   /// <summary>
   /// Unity runs Start after every Awake, so CheckLevel runs once fractInfo and Count are already
   /// set.
   /// </summary>
   void Start (){
      CheckLevel();
   }
   
   void SetIconfalse (){
      IconCost["ILevel"].SetActive(false);
      IconCost["IMinerals"].SetActive(false);
      IconCost["ITech"].SetActive(false);
      IconCost["IMoney"].SetActive(false);
   }
   
   /// <summary>
   /// Stores only Count. Resource totals are saved separately by fractInfo.SaveGame, which every
   /// purchase path calls right after this.
   /// </summary>
   public void SaveGame (){
       PlayerPrefs.SetInt("Structuring_"+ID.ToString ()+"_ResearchCount" ,Count);
   }
   
   /// <summary>
   /// Hides the status icons again, then reloads Count (0 when the key is absent) and redraws the
   /// count label.
   /// </summary>
   public void LoadGame (){
      SetIconfalse();
     
      Count = PlayerPrefs.GetInt("Structuring_"+ID.ToString ()+"_ResearchCount",0);
      
      // A tk2d text mesh shows new text only after Commit, hence this pair of calls here and in
      // every label update below.
      IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
      IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
   }
   
   /// <summary>
   /// Grants one unit without charging anything, then runs the same save and refresh chain as a
   /// paid purchase.
   /// </summary>
   void SetFreeUnit (){
      Count ++;
      IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
      IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
      SaveGame();
      fractInfo.SaveGame ();
      GiveData();
      CheckLevel();
   }
   
    /// <summary>
    /// Public entry point that grants the free unit directly; PayUpdateFree routes through here as
    /// well.
    /// </summary>
    public void ShowAds (){
	     SetFreeUnit();
	}
   
   void PayUpdateFree (){
        ShowAds();
   }
   
   /// <summary>
   /// Only the branch whose name matches US.TypeCost runs. Example: with minerals 100 and Cost 120
   /// the check gives -20, so nothing is spent and the buy-quest window opens with the minerals
   /// icon's sprite id.
   /// </summary>
   void PayUpdate (){
      if(US.TypeCost.ToString() == "Minerals"){
         if(fractInfo.mineral - US.Cost >= 0){
             fractInfo.mineral  -=  US.Cost;
             Count ++;
         }else{
            fractInfo.GUIControl.ShowWindowsBuyQuest (IconCost["IMinerals"].GetComponent<tk2dSprite>().spriteId);
         }
         
      }
      
      if(US.TypeCost.ToString() == "Money"){
         if(fractInfo.money - US.Cost >= 0){
             fractInfo.money  -=  US.Cost;
             Count ++;
         }else{
            fractInfo.GUIControl.ShowWindowsBuyQuest (IconCost["IMoney"].GetComponent<tk2dSprite>().spriteId);
         }
      }
      
      if(US.TypeCost.ToString() == "Tech"){
         if(fractInfo.technology - US.Cost >= 0){
            fractInfo.technology  -=  US.Cost;
            Count ++;
         }else{
            fractInfo.GUIControl.ShowWindowsBuyQuest (IconCost["ITech"].GetComponent<tk2dSprite>().spriteId);
         }
      }
      
      // The label update, both saves and the redraw run whether or not a purchase went through, so
      // a shortfall also redraws the panel and slot.
      IconCost["ICount"].GetComponent<tk2dTextMesh> ().text = "x" + Count.ToString ();
      IconCost["ICount"].GetComponent<tk2dTextMesh>().Commit ();
      SaveGame();
      fractInfo.SaveGame ();
      GiveData();
      CheckLevel();
   }
   
   /// <summary>
   /// ab picks which of the unit's three abilities to buy; GiveData gives each ability button a
   /// value_1 of 1, 2 or 3, the numbers branched on here.
   /// </summary>
   void PayAbility (int ab){
      // With no remaining attacks, only the action-point window opens; nothing is charged, saved
      // or redrawn.
      if(fractInfo.remaining_attacks <= 0){
         fractInfo.GUIControl.WindowActionPoint.SetActive(true);
         return;
      }
      
      
      // Only the first branch whose number matches and whose ability price fits within money runs.
      // The purchase is stored as a PlayerPrefs flag keyed by the unit's own ID, not by this
      // slot's ID.
      if(ab == 1 && fractInfo.money - US.abilitySet.GetComponent<UnitSettings>().Cost >= 0){
         fractInfo.money -= US.abilitySet.GetComponent<UnitSettings>().Cost;
         PlayerPrefs.SetInt("Abylity_"+US.ID.ToString ()+"_Ability1" ,1);
      }else if(ab == 2 && fractInfo.money - US.abilitySet2.GetComponent<UnitSettings>().Cost >= 0){
         fractInfo.money -= US.abilitySet2.GetComponent<UnitSettings>().Cost;
         PlayerPrefs.SetInt("Abylity_"+US.ID.ToString ()+"_Ability2" ,1);
      }else if(ab == 3 && fractInfo.money - US.abilitySet3.GetComponent<UnitSettings>().Cost >= 0){
         fractInfo.money  -=  US.abilitySet3.GetComponent<UnitSettings>().Cost;
         PlayerPrefs.SetInt("Abylity_"+US.ID.ToString ()+"_Ability3" ,1);
      }else{
         // Reached when the chosen ability costs more than the money held, or when ab is not 1, 2
         // or 3.
         fractInfo.GUIControl.ShowWindowsBuyQuest (IconCost["IMoney"].GetComponent<tk2dSprite>().spriteId);
      }
       
       // Calling GiveData again redraws the panel, so a just-bought ability appears without its
       // price and with its button disabled.
       fractInfo.SaveGame();
       GiveData();
   }
   
   /// <summary>
   /// Rebuilds the whole shared WindowUnit panel for this unit. It clears the panel's ability and
   /// icon state, hides DeactivateObject, fills the text fields, sets the buy state by level and
   /// then lays out the ability slots.
   /// </summary>
   public void GiveData(){
       WindowUnit.gameObject.SetActive(true);
       WindowUnit.OffAbility();
       WindowUnit.OffIcon();
       for(int i = 0; i <= DeactivateObject.Length -1; i ++){
         DeactivateObject[i].SetActive(false);
       }
       WeakEffective.SetActive(true);
       
       WindowUnit.Data["IState"].SetActive (true);
       WindowUnit.Data["ICost"].SetActive (true);
       
       WindowUnit.Data["IUnit"].GetComponent<tk2dSprite> ().spriteId = IconCost["IUnit"].GetComponent<tk2dSprite>().spriteId;
      
       WindowUnit.Data["IName"].GetComponent<tk2dTextMesh>().text = US.Name_Research;
       // Shows the panel's cost-type icon using the same "I" plus TypeCost naming that IconCost
       // uses.
       WindowUnit.Data["I"+ US.TypeCost.ToString ()].SetActive (true);
       WindowUnit.Data["ICost"].GetComponent<tk2dTextMesh>().text = US.Cost.ToString();
       
       // The two level checks are exact opposites, so exactly one block runs. Below US.BlockLevel
       // the buy button is disabled and the free button hidden; at or above it, buy is enabled and
       // the free button follows BuyFree.
       if(fractInfo.LevelFraction < US.BlockLevel){
          // A Russian system language selects Russian labels; every other language gets English.
          if(Application.systemLanguage.ToString() == "Russian"){
            WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "недоступен";
          }else{
            WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "unavailable";
          }
            
          WindowUnit.ButtonBuy.enabled = false;
          WindowUnit.ButtonBuyFree.gameObject.SetActive(false);
       }
       
       if(fractInfo.LevelFraction >= US.BlockLevel){
          if(Application.systemLanguage.ToString() == "Russian"){
           WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "купить";
          }else{
           WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().text = "buy";
          }
          
          WindowUnit.ButtonBuy.enabled = true;
          WindowUnit.ButtonBuyFree.gameObject.SetActive(BuyFree);
       }
       
        WindowUnit.Data["IAtackRange"].GetComponent<tk2dTextMesh>().text = US.SIT.DistanceToTarget.ToString ();
        // The damage shown is per-hit damage times Cage, e.g. Damage 5 with Cage 3 displays 15.
        WindowUnit.Data["IDamage"].GetComponent<tk2dTextMesh>().text = (US.SIT.Damage * US.SIT.Cage).ToString ();
        WindowUnit.Data["IHP"].GetComponent<tk2dTextMesh>().text = US.HP.ToString ();
        WindowUnit.Data["ISpeed"].GetComponent<tk2dTextMesh>().text = US.AIF.moveSpeed.ToString ();
        WindowUnit.Data["ITimeArrival"].GetComponent<tk2dTextMesh>().text= US.TimeArrival.ToString ();
        // This is the unit's own Count from UnitSettings, not the number of purchases held in this
        // slot.
        WindowUnit.Data["ICount"].GetComponent<tk2dTextMesh>().text = US.Count.ToString ();
        
       // The buy button is aimed at this object. The free button is aimed here only when BuyFree
       // is on and is set to null otherwise.
       WindowUnit.ButtonBuy.GetComponent<tk2dButton>().targetObject = this.gameObject;
       if(BuyFree)
         WindowUnit.ButtonBuyFree.GetComponent<tk2dButton>().targetObject = this.gameObject;
       else
         WindowUnit.ButtonBuyFree.GetComponent<tk2dButton>().targetObject = null;
       
        WindowUnit.Data["IName"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ICost"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IState"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IAtackRange"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IDamage"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["IHP"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ISpeed"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ITimeArrival"].GetComponent<tk2dTextMesh>().Commit ();
        WindowUnit.Data["ICount"].GetComponent<tk2dTextMesh>().Commit ();
        
        // All three ability slots, their money icons and cost labels start hidden with buttons
        // disabled, so slots the unit lacks stay off.
        WindowUnit.Data["IAbility1"].SetActive(false);
        WindowUnit.Data["IAbility2"].SetActive(false);
        WindowUnit.Data["IAbility3"].SetActive(false);
        
        WindowUnit.Data["IAbility1Money"].SetActive(false);
        WindowUnit.Data["IAbility2Money"].SetActive(false);
        WindowUnit.Data["IAbility3Money"].SetActive(false);
        
        WindowUnit.Data["IAbility1Cost"].SetActive(false);
        WindowUnit.Data["IAbility2Cost"].SetActive(false);
        WindowUnit.Data["IAbility3Cost"].SetActive(false);
        
        WindowUnit.Data["IAbility1"].GetComponent<tk2dButton>().enabled = false;
        WindowUnit.Data["IAbility2"].GetComponent<tk2dButton>().enabled = false;
        WindowUnit.Data["IAbility3"].GetComponent<tk2dButton>().enabled = false;
        
        // A slot appears when the unit has that ability sprite. Its button and price are enabled
        // only while the slot's Abylity flag is still 0 (not yet bought), so an owned ability
        // shows as a plain icon.
        if(US.abilitySprite != null){
           WindowUnit.Data["IAbility1"].GetComponent<tk2dSprite>().spriteId = US.abilitySprite.spriteId;
           WindowUnit.Data["IAbility1"].SetActive(true);
           if(PlayerPrefs.GetInt("Abylity_"+US.ID.ToString ()+"_Ability1",0) == 0){
              WindowUnit.Data["IAbility1"].GetComponent<tk2dButton>().enabled = true;
           
              WindowUnit.Data["IAbility1"].GetComponent<tk2dButton>().targetObject = this.gameObject;
              WindowUnit.Data["IAbility1"].GetComponent<tk2dButton>().value_1 = 1;
           
              WindowUnit.Data["IAbility1Money"].SetActive(true);
              WindowUnit.Data["IAbility1Cost"].SetActive(true);
              // The price comes from the UnitSettings on the ability's own object, the same value
              // PayAbility charges.
              WindowUnit.Data["IAbility1Cost"].GetComponent<tk2dTextMesh>().text = US.abilitySet.GetComponent<UnitSettings>().Cost.ToString();
              WindowUnit.Data["IAbility1Cost"].GetComponent<tk2dTextMesh>().Commit();
           }
        }
        
        // Same layout as the first slot, for the second ability with value_1 set to 2.
        if(US.abilitySprite2 != null){
           WindowUnit.Data["IAbility2"].GetComponent<tk2dSprite>().spriteId = US.abilitySprite2.spriteId;
           WindowUnit.Data["IAbility2"].SetActive(true);
           if(PlayerPrefs.GetInt("Abylity_"+US.ID.ToString ()+"_Ability2",0) == 0){
               WindowUnit.Data["IAbility2"].GetComponent<tk2dButton>().enabled = true;
               WindowUnit.Data["IAbility2"].GetComponent<tk2dButton>().targetObject = this.gameObject;
               WindowUnit.Data["IAbility2"].GetComponent<tk2dButton>().value_1 = 2;
           
               WindowUnit.Data["IAbility2Money"].SetActive(true);
               WindowUnit.Data["IAbility2Cost"].SetActive(true);
               WindowUnit.Data["IAbility2Cost"].GetComponent<tk2dTextMesh>().text = US.abilitySet2.GetComponent<UnitSettings>().Cost.ToString();
               WindowUnit.Data["IAbility2Cost"].GetComponent<tk2dTextMesh>().Commit();
           }
        }
        
        // Same layout again, for the third ability with value_1 set to 3.
        if(US.abilitySprite3 != null){
           WindowUnit.Data["IAbility3"].GetComponent<tk2dSprite>().spriteId = US.abilitySprite3.spriteId;
           WindowUnit.Data["IAbility3"].SetActive(true);
           if(PlayerPrefs.GetInt("Abylity_"+US.ID.ToString ()+"_Ability3",0) == 0){
               WindowUnit.Data["IAbility3"].GetComponent<tk2dButton>().enabled = true;
               WindowUnit.Data["IAbility3"].GetComponent<tk2dButton>().targetObject = this.gameObject;
               WindowUnit.Data["IAbility3"].GetComponent<tk2dButton>().value_1 = 3;
           
               WindowUnit.Data["IAbility3Money"].SetActive(true);
           
               WindowUnit.Data["IAbility3Cost"].SetActive(true);
               WindowUnit.Data["IAbility3Cost"].GetComponent<tk2dTextMesh>().text = US.abilitySet3.GetComponent<UnitSettings>().Cost.ToString();
               WindowUnit.Data["IAbility3Cost"].GetComponent<tk2dTextMesh>().Commit();
           }
        }
   }
   
   
   /// <summary>
   /// Only ever switches icons on; hiding is left to SetIconfalse in Awake and LoadGame. A locked
   /// slot shows the required level in the cost label with the block tint; an unlocked one shows
   /// the cost-type icon, the price and the OK tint.
   /// </summary>
   void  CheckLevel  ()  {
      if(fractInfo.LevelFraction < US.BlockLevel){
         IconCost["ILevel"].SetActive (true);
         IconCost["ICost"].GetComponent<tk2dTextMesh>().text = US.BlockLevel.ToString();
         IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
         IconCost["IUnit"].GetComponent<tk2dSprite>().color = CLStatusBlockLevel;
      }
      
      if(fractInfo.LevelFraction >= US.BlockLevel){
         IconCost["I"+US.TypeCost.ToString ()].SetActive (true);
         IconCost["ICost"].GetComponent<tk2dTextMesh>().text = US.Cost.ToString();
         IconCost["ICost"].GetComponent<tk2dTextMesh>().Commit ();
         IconCost["IUnit"].GetComponent<tk2dSprite>().color = CLStatusOK;
      }
   }
}
