/*
 * Controls one battlefield unit. Start reads three per-ID ability unlock flags from PlayerPrefs,
 * caches sibling components and scene managers, retags non-friendly units as "enemy", stores a
 * base found by tag on the Vehicle, and registers with UnitManager. FixedUpdate steers movement:
 * friendly non-hero units under AutoPlay and every non-friendly unit pick the nearest building
 * from UnitManager's lists and path to it. ZahvatBuild and ZahvatBase hold the chosen goal between
 * ticks. DamageUnit applies ricochet and armor, updates the health bar and runs the death path
 * once. SetAbility charges money, spawns helper prefabs and removes this unit through DestroyUnit.
 */
using UnityEngine;

public class UnitSettings : MonoBehaviour {
	public FractionSettingsLite fractInfo;
	public GameObject SpawnPoint;
	public TypeCosts TypeCost;
	/// <summary>
	/// Overwritten in Start with HP / 10; on an enemy's death it is passed to fractInfo.SetPoints.
	/// </summary>
	public int point = 1;
	public int BattleIndex;
	public int BlockLevel;

    public enum TypeCosts{
		Money,
		Tech,
		Minerals
	}

	public enum TypeUnits
	{
		Tank,
		Air,
		Unit,
	    Car,
	    Robot,
		Tower
	}

    public int Cost;
    public TutorialManagerBattle TMB;
	public bool TutorialSelect;

	public Vehicle ThisVehicle;
	public Material PanelSelectEnemy;
	public GameObject PanelSelect;
	public GameObject PanelSelectRing;

    void Start () {
		// The cast applies to HP before dividing, so this is integer division: HP 100 gives 10, HP
		// 95 gives 9, and any HP under 10 gives 0.
		point = (int)HP / 10;
		WE = (WaveEnemy)GameObject.Find("Main").GetComponent("WaveEnemy");
		fractInfo = (FractionSettingsLite)GameObject.Find("Fraction_1").GetComponent("FractionSettingsLite");

        // Only a stored 1 counts as learned; a missing key reads as 0.
        if (PlayerPrefs.GetInt("Abylity_" + ID.ToString() + "_Ability1", 0) == 1)
        {
            abilityStudy = true;
        }
        else
        {
            abilityStudy = false;

        }

        if (PlayerPrefs.GetInt("Abylity_" + ID.ToString() + "_Ability2", 0) == 1)
        {
            abilityStudy2 = true;
        }
        else
        {
            abilityStudy2 = false;

        }

        if (PlayerPrefs.GetInt("Abylity_" + ID.ToString() + "_Ability3", 0) == 1)
        {
            abilityStudy3 = true;
        }
        else
        {
            abilityStudy3 = false;

        }
        // Buttons are optional and skipped when unset; otherwise each is enabled exactly when its
        // ability was learned.
        if (ability != null) ability.enabled = abilityStudy;
        if (ability2 != null) ability2.enabled = abilityStudy2;
        if (ability3 != null) ability3.enabled = abilityStudy3;

        ThisVehicle = GetComponent<Vehicle>();
		UnitManagerScript = GameObject.Find("UnitManager").GetComponent<UnitManager>();
		SIT = GetComponent<ShotingInTarget>();
		AIF = GetComponent<AIFollow>();

		AC = GetComponent<AnimationControler>();
		// StartHP becomes the unit's full health, so the bar below starts at x scale 0.1 (HP /
		// StartHP = 1, divided by 10).
		StartHP = HP;
		HealthBarUnit.localScale = new Vector3(HP/StartHP/10,0.1540139f,0.005717756f);
		// This must run before the tag checks below, which read the tag it sets; enemy units also
		// get the enemy panel material and lose their selection ring.
		if(!FriendlyUnit){
			gameObject.tag = "enemy";
			PanelSelect.GetComponent<MeshRenderer>().material = PanelSelectEnemy;
			Destroy(PanelSelectRing);
		}
		// Units tagged "enemy" store the "BaseRedBuild" object as VragBase, and all others store
		// "BaseBlueBuild".
		if(tag == "enemy"){
			ThisVehicle.VragBase = GameObject.FindGameObjectWithTag("BaseRedBuild");
		}else{
			ThisVehicle.VragBase = GameObject.FindGameObjectWithTag("BaseBlueBuild");
		}

		if(tag == "enemy"){
			ThisVehicle.SelectedUnits.enabled = true;
		}else{
			ThisVehicle.SelectedUnits.enabled = false;
		}
		ST = GameObject.Find("Manager").GetComponent<SetTarget>();
		Seek = GetComponent<Seeker>();

		// Paired with DelUnit and DelUnitSolder in DamageUnit and DestroyUnit, so the unit stays
		// in both manager lists until it dies or is removed.
		UnitManagerScript.AddUnit(gameObject,FriendlyUnit);
		UnitManagerScript.AddUnitSolder(gameObject,FriendlyUnit);

    }

    /// <summary>
    /// Called by SetAbility on friendly units just before DestroyUnit.
    /// </summary>
    void AbilityOff()
    {
        if (ability != null) ability.enabled = false;
        if (ability2 != null) ability2.enabled = false;
        if (ability3 != null) ability3.enabled = false;
    }

    /// <summary>
    /// Advances the tutorial once, only while TutorialSelect is set and the step is "TB1_3";
    /// clearing TutorialSelect makes later calls do nothing.
    /// </summary>
    void SetSelectedUnit()
    {
       if(TMB!=null){
			if(TutorialSelect && TMB.ID_Tutorial=="TB1_3")
			{
				TMB.SetTutorial();
				TutorialSelect = false;
			}
		}
    }

	void FixedUpdate () {

        // A destroyed target compares equal to null in Unity, so this lets the search below pick a
        // new building in the same tick.
        if (ZahvatBuild == true && lastObject == null)
        {
            ZahvatBuild = false;

        }

        // Heroes are excluded, and friendly units act on their own only while AutoPlay is on.
        if (UnitManagerScript.AutoPlay && FriendlyUnit && !Hero)

        {

            // In this mode the path request is repeated every physics tick, aimed at the spawn
            // point at height -15.
            if (WE.ClearBatlleGameType && SpawnPoint!=null)
            {
                pos = SpawnPoint.transform.position;
                pos.x = SpawnPoint.transform.position.x;
                pos.y = -15;
                pos.z = SpawnPoint.transform.position.z;

                Seek.StartPathAI(pos);


            }

            // The search starts dist at 10000, so anything farther away is ignored. Null entries
            // are skipped, and the previous target is excluded. Example: buildings at 25 and 40,
            // with the 25 one as lastObject, picks the 40 one. If nothing qualifies,
            // BuildNetralMinDist keeps its earlier value.
            if (!ZahvatBuild && !ZahvatBase && UnitManagerScript.BuildNeutral.Count != 0 && UnitManagerScript.allUnitsListMySolder.Count != 0)

            {

                dist = 10000;

                foreach (GameObject child in UnitManagerScript.BuildNeutral)
                {
                    if (child != null)
                    {
                        newDist = Vector3.Distance(transform.position, child.transform.position);
                    }

                    if (newDist < dist && lastObject != child && child != null)
                    {
                        dist = newDist;

                        BuildNetralMinDist = child;
                    }
                }
                lastObject = BuildNetralMinDist;
                ZahvatBuild = true;
                // Towers take the target and set ZahvatBuild, but they never request a path.
                if (TypeUnit != TypeUnits.Tower)
                {
                    Seek.StartPath(transform.position, lastObject.transform.position);
                }
            }

            if (!ZahvatBuild && !ZahvatBase)
            {
                // Enemy buildings are chosen only once no neutral building is left, or when the
                // friendly soldier list is empty.
                if ((UnitManagerScript.BuildEnemy.Count != 0 && UnitManagerScript.BuildNeutral.Count == 0) || UnitManagerScript.allUnitsListMySolder.Count == 0)
                {
                    dist = 10000;

                    foreach (GameObject child in UnitManagerScript.BuildEnemy)
                    {
                        if (child != null)
                        {
                            newDist = Vector3.Distance(transform.position, child.transform.position);
                        }

                        if (newDist < dist && lastObject != child && child != null)
                        {
                            dist = newDist;

                            BuildNetralMinDist = child;
                        }
                    }
                    lastObject = BuildNetralMinDist;
                    ZahvatBuild = true;
                    if (TypeUnit != TypeUnits.Tower)
                    {
                        Seek.StartPath(transform.position, lastObject.transform.position);
                    }
                }


            }



        }

        // Non-friendly units run this branch every tick, regardless of AutoPlay.
        if (FriendlyUnit == false)
        {

            if (WE.ClearBatlleGameType)
            {

                // Integer Random.Range excludes its maximum, so each offset is -30 to 29, picked
                // afresh every tick.
                pos.x = WE.Hero.position.x + UnityEngine.Random.Range(-30, 30);
                pos.y = -15;
                pos.z = WE.Hero.position.z + UnityEngine.Random.Range(-30, 30);

                Seek.StartPathAI(pos);
            }
            else
            {

                // On the wave before the last, the unit heads for BaseMy. ZahvatBase is set even
                // when no path is requested, that is, for towers or while AC.shoot is true.
                if ((WE.CountWave == WE.SumCountWave - 1) && ZahvatBase == false)
                {
                    ZahvatBase = true;

                    if (TypeUnit != TypeUnits.Tower)
					{
						if(!AC.shoot){
                             
                             Seek.StartPathAI(UnitManagerScript.BaseMy.transform.position);
                        }
					}
                }
                else
                {

                    if (ZahvatBase == false)
                    {

                        // Example: with 31 enemy units alive, or with no neutral and no BuildMy
                        // buildings left, the unit commits to BaseMy instead of buildings.
                        if (UnitManagerScript.allUnitsListEnemy.Count > 30 || (UnitManagerScript.BuildNeutral.Count == 0 && UnitManagerScript.BuildMy.Count == 0))
                        {
                            ZahvatBase = true;
                            int randnum = UnityEngine.Random.Range(0, 100);

                            if (TypeUnit != TypeUnits.Tower)
                            {
                                if (!AC.shoot)
                                {
                                    Seek.StartPathAI(UnitManagerScript.BaseMy.transform.position);
                                }
                            }

                        }
                    }

                    // Same nearest search as the friendly branch, but it needs a non-empty enemy
                    // soldier list.
                    if (!ZahvatBuild && !ZahvatBase && UnitManagerScript.BuildNeutral.Count != 0 && UnitManagerScript.allUnitsListEnemySolder.Count != 0)

                    {

                        dist = 10000;

                        foreach (GameObject child in UnitManagerScript.BuildNeutral)
                        {
                            if (child != null)
                            {
                                newDist = Vector3.Distance(transform.position, child.transform.position);
                            }

                            if (newDist < dist && lastObject != child && child != null)
                            {
                                dist = newDist;

                                BuildNetralMinDist = child;
                            }
                        }
                        lastObject = BuildNetralMinDist;
                        ZahvatBuild = true;
                        if (TypeUnit != TypeUnits.Tower)
						{
							if(!AC.shoot){
                              
                                 Seek.StartPathAI(lastObject.transform.position);
                                
                            }
                        }
                        
                    }

                    // BuildMy buildings become targets only after every neutral building is gone.
                    if (!ZahvatBuild && !ZahvatBase && UnitManagerScript.BuildMy.Count != 0 && UnitManagerScript.BuildNeutral.Count == 0)

                    {

                        dist = 10000;

                        foreach (GameObject child in UnitManagerScript.BuildMy)
                        {
                            if (child != null)
                            {
                                newDist = Vector3.Distance(transform.position, child.transform.position);
                            }

                            if (newDist < dist && lastObject != child && child != null)
                            {
                                dist = newDist;

                                BuildNetralMinDist = child;
                            }
                        }
                        lastObject = BuildNetralMinDist;
                        ZahvatBuild = true;
                        if (TypeUnit != TypeUnits.Tower)
						{
							if(!AC.shoot){
                              
                                Seek.StartPathAI(lastObject.transform.position);
                               
                            }

                        }
                       
                    }

                }

            }

        }
        
    }

    int count;



    /// <summary>
    /// Returns true only for the hit that kills the unit. A deflected hit, a surviving hit or any
    /// hit after death returns false.
    /// </summary>
    public bool DamageUnit(float damage, int ricochet, Vector3 PosShooter)
    {

        // With no current target, the unit paths toward the shooter. It skips this when AC.shoot
        // is set or when the position is (-1000, -1000, -1000), which stands for an unknown
        // shooter.
        if(SIT.Target==null){
			if (FriendlyUnit)
			{
				if (TypeUnit != TypeUnits.Tower)
				{
					if(PosShooter != new Vector3(-1000, -1000, -1000) && !AC.shoot){
						Seek.StartPath(transform.position, PosShooter);
					}
				}
				
			}
			else
			{
				if (TypeUnit != TypeUnits.Tower)
				{
					if(PosShooter != new Vector3(-1000, -1000, -1000) && !AC.shoot){
						Seek.StartPathAI(PosShooter);
					}
				}
				
			}
		}

        // The roll is 0 to 99, and the hit lands only when the roll is above ricochet. Ricochet 50
        // lets rolls 51 to 99 through (49%); ricochet 99 or more blocks every hit.
        if(UnityEngine.Random.Range(0, 100)>ricochet){
            // Armor is a percentage: damage 100 with Armor 30 gives 70, and the default 0.95 gives
            // 99.05. The clamp below stops negative armor from raising damage.
            float dam=damage - (damage * (Armor / 100));

            if(dam>damage){
                dam =damage;
            }

            
            HP = HP - dam;

            

            // Half health gives an x scale of 0.05.
            HealthBarUnit.localScale = new Vector3(HP / StartHP / 10, 0.1540139f, 0.005717756f);

            // Smoke turns on below 70% of StartHP, for example at HP 69 of 100, and nothing here
            // turns it off.
            if (HP < StartHP * 0.7f && SmokeEffect != null)
            {
                SmokeEffect.SetActive(true);
            }

            // The die flag makes this block run once; later hits still lower HP but return false.
            if (HP <= 0 && die == false)
            {
                

                // Non-friendly deaths are counted in StatEnemy and award point only when
                // fractInfo.ID is 1. Every other death goes to StatMy.
                if (fractInfo.ID == 1 && FriendlyUnit == false)
                {
					UnityEngine.Debug.Log ("Enemy DEAD");

                    if (TypeUnit == TypeUnits.Unit)
                    {
                        fractInfo.StatEnemy.Unit++;
                    }
                    if (TypeUnit == TypeUnits.Car)
                    {
                        fractInfo.StatEnemy.Car++;
                    }
                    if (TypeUnit == TypeUnits.Tank)
						{
							fractInfo.StatEnemy.Tank++;
						}
						if (TypeUnit == TypeUnits.Robot)
						{
							fractInfo.StatEnemy.Robot++;
						}
						if (TypeUnit == TypeUnits.Tower)
						{
							fractInfo.StatEnemy.Tower++;
						}
						fractInfo.SetPoints(point);



				}
				else
				{
                    if (TypeUnit == TypeUnits.Unit)
                    {
                        fractInfo.StatMy.Unit++;
                    }
                    if (TypeUnit == TypeUnits.Car)
                    {
                        fractInfo.StatMy.Car++;
                    }
                    if (TypeUnit == TypeUnits.Tank)
						{
							fractInfo.StatMy.Tank++;
						}
						if (TypeUnit == TypeUnits.Robot)
						{
							fractInfo.StatMy.Robot++;
						}
						if (TypeUnit == TypeUnits.Tower)
						{
							fractInfo.StatMy.Tower++;
						}
				}





                die = true;
                Instantiate(DamageEffect, transform.position, Quaternion.Euler(270, 155, 0));

                // A set NeutralPlatformActivate is re-enabled in place of debris. Otherwise a
                // random debris prefab is placed at height -16 with a random yaw.
                if (NeutralPlatformActivate != null)
                {
                    NeutralPlatformActivate.SetActive(true);
                }
                else
                {
                    if (DamageEffectDecol.Length != 0)
                    {
                        Instantiate(DamageEffectDecol[UnityEngine.Random.Range(0, DamageEffectDecol.Length)], new Vector3(transform.position.x, -16, transform.position.z), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
                    }
                }

                // Air and Tower units play no death sound here.
                if (TypeUnit == TypeUnits.Unit)
                {
                    SoundManager.PlaySFX("Unit_Die", false, 0f, 1f, 1f, transform.position);
                }

                if (TypeUnit == TypeUnits.Robot)
                {
                    SoundManager.PlaySFX("Explosion Tank 1", false, 0f, 1f, 1f, transform.position);
                }

                if (TypeUnit == TypeUnits.Tank)
                {
                    SoundManager.PlaySFX("Explosion Tank 1", false, 0f, 1f, 1f, transform.position);
                }

                if (TypeUnit == TypeUnits.Car)
                {
                    SoundManager.PlaySFX("Explosion Tank 1", false, 0f, 1f, 1f, transform.position);
                }






                // Only units with DestroyInfoToArmy lower their ArmyToUnit.Unit[ID] count and save
                // it; units spawned by SetAbility have the flag cleared.
                if (DestroyInfoToArmy && ArmyToUnit != null)
                {
                    ArmyToUnit.Unit[ID].CountUnits--;
                    ArmyToUnit.SaveGame();
                }
                UnitManagerScript.DelUnit(gameObject, FriendlyUnit);
                UnitManagerScript.DelUnitSolder(gameObject, FriendlyUnit);

                // This reads the unit's own ClearBattleGameType field, not the WaveEnemy flag used
                // in FixedUpdate. Outside that mode, non-heroes are destroyed and heroes remain.
                // Inside it, nothing is destroyed, and a dying hero calls WE.Resoult(0).
                if (ClearBattleGameType == false)
                {
                    if (Hero == false)
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    if (Hero)
                    {
                        WE.Resoult(0);
                    }
                }


                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return false;
        }  
    }

    /// <summary>
    /// Does the same army and manager bookkeeping as the death path, without stats, effects or the
    /// die flag, and it destroys heroes too.
    /// </summary>
    public void DestroyUnit(){

        if (DestroyInfoToArmy && ArmyToUnit != null)
        {
            ArmyToUnit.Unit[ID].CountUnits--;
            ArmyToUnit.SaveGame();
        }
        UnitManagerScript.DelUnit(gameObject, FriendlyUnit);
        UnitManagerScript.DelUnitSolder(gameObject, FriendlyUnit);

        Destroy(gameObject);



    }

  
	/// <summary>
	/// Selects the PlayerPrefs ability keys and the ArmyToUnit.Unit entry.
	/// </summary>
	public int ID;
	public bool ClearBattleGameType;

    #region Create

    

    /// <summary>
    /// a picks ability 1, 2 or 3, costing 50, 130 or 200 money. Because &amp;&amp; binds tighter
    /// than ||, a friendly unit needs enough money and a non-friendly unit pays nothing. Each case
    /// spawns copies at height -15 that inherit FriendlyUnit, then removes this unit.
    /// </summary>
    public void SetAbility(int a)
    {
        
        if (abilitySet != null)
        {


            if (a == 1 && fractInfo.money - 50 >= 0 || FriendlyUnit == false && a == 1)
            {

                if (FriendlyUnit)
                {
                    fractInfo.money = fractInfo.money - 50;
                    fractInfo.SaveGame();
                }

                // Runs abilityStudyC + 1 times, so the default 1 spawns two copies and 0 spawns
                // one.
                for (int i = 0; i <= abilityStudyC; i++)
                {

                    GameObject abilityAll = (GameObject)Instantiate(abilitySet,new Vector3(transform.position.x,-15, transform.position.z), Quaternion.identity);

                    abilityAll.GetComponent<UnitSettings>().FriendlyUnit = FriendlyUnit;
                    abilityAll.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                }

                if (FriendlyUnit)
                {
                    AbilityOff();
                    Instantiate(DamageEffect, transform.position, Quaternion.Euler(270, 155, 0));
                }

                DestroyUnit();

            }
       }


       if (abilitySet2 != null)
        {
            if (a==2  && fractInfo.money - 130 >= 0 || FriendlyUnit == false && a == 2)
            {

                if (FriendlyUnit)
                {
                    fractInfo.money = fractInfo.money - 130;
                    fractInfo.SaveGame();
                }

                for (int i = 0; i <= abilityStudyC2; i++)
                {
                    GameObject abilityAll = (GameObject)Instantiate(abilitySet2, new Vector3(transform.position.x, -15, transform.position.z), Quaternion.identity);

                    abilityAll.GetComponent<UnitSettings>().FriendlyUnit = FriendlyUnit;
                    abilityAll.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                }

                if (FriendlyUnit)
                {
                    AbilityOff();
                    Instantiate(DamageEffect, transform.position, Quaternion.Euler(270, 155, 0));
                }

               DestroyUnit();
            }

            
        }

        if (abilitySet3 != null)
        {
            if (a==3  && fractInfo.money - 200 >= 0 || FriendlyUnit == false && a == 3)
            {

                if (FriendlyUnit)
                {
                    fractInfo.money = fractInfo.money - 200;
                    fractInfo.SaveGame();
                }

                for (int i = 0; i <= abilityStudyC3; i++)
                {
                    GameObject abilityAll = (GameObject)Instantiate(abilitySet3, new Vector3(transform.position.x, -15, transform.position.z), Quaternion.identity);

                    abilityAll.GetComponent<UnitSettings>().FriendlyUnit = FriendlyUnit;
                    abilityAll.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                }

                if (FriendlyUnit)
                {
                    AbilityOff();
                    Instantiate(DamageEffect, transform.position, Quaternion.Euler(270, 155, 0));
                }

                DestroyUnit();

            }
        }

    }


    #endregion
	public bool Hero;

    public string Name_Research =string.Empty;
    public Armys ArmyToUnit;
	public Transform HealthBarUnit;

	public MeshRenderer Ranks;

	bool die = false;
	
	public int TimeArrival = 60;
	public int Count = 60;
	
	/// <summary>
	/// When false, Start retags the unit as "enemy"; spawned copies take the summoner's value.
	/// </summary>
	public bool FriendlyUnit =true;

	public float HP = 100;


	public bool DestroyInfoToArmy = true;

    public GameObject DamageEffect;
    public GameObject SmokeEffect;
    public GameObject[] DamageEffectDecol; //префа взрыва разваленного здания
	public float Armor = 0.95f;

    public GameObject NeutralPlatformActivate; // Обратно активируем нейтральную  базу

    #region Abilities
    //tk2d
    public tk2dButton ability;
    public tk2dButton ability2;
    public tk2dButton ability3;

    //Sprite
    public tk2dSprite abilitySprite;
    public tk2dSprite abilitySprite2;
    public tk2dSprite abilitySprite3;

    public GameObject abilitySet; // префаб выз.союзников
    public GameObject abilitySet2; // префаб выз.союзников
    public GameObject abilitySet3; // префаб выз.союзников

	public bool abilityStudy;
	public bool abilityStudy2;
	public bool abilityStudy3;

	/// <summary>
	/// Number of extra copies spawned beyond the first; see SetAbility.
	/// </summary>
	public int abilityStudyC=1;
	public int abilityStudyC2=1;
	public int abilityStudyC3=1;
    #endregion



	UnitManager UnitManagerScript;


	public ShotingInTarget SIT;
	public AIFollow AIF;
	public SetTarget ST;

	public WaveEnemy WE;
	
	Seeker Seek;
	AnimationControler AC;
	
	float damagReal;
	
	/// <summary>
	/// Replaced in Start by the starting HP.
	/// </summary>
	public float StartHP = 100;
	

	
	public TypeUnits TypeUnit;
	
	
	
	Vector3 pos;





    /// <summary>
    /// Result of the latest nearest-building search; it keeps its value between searches.
    /// </summary>
    public GameObject BuildNetralMinDist;
    /// <summary>
    /// Current building goal, excluded from the next search.
    /// </summary>
    public GameObject lastObject;
    float dist = 10000;
    float newDist;




    /// <summary>
    /// True while a building goal is held; FixedUpdate clears it once that building is destroyed.
    /// </summary>
    public bool ZahvatBuild;

    /// <summary>
    /// True once the unit has committed to BaseMy; it blocks further building searches.
    /// </summary>
    public bool ZahvatBase;
}
