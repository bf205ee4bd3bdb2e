/*
 * Runs a resource building. Start picks the settings row in BuildSetting whose TypeBuild matches,
 * and capture works like Capture_Build, with a counter and a timer. Once the building is owned,
 * FixedUpdate counts a release timer down. Each time the timer reaches -1, the building pays
 * ResourceAmount into the faction stock (Friend only) or spawns a unit for whichever side owns it,
 * and drains ResourceCountNow. SetAccessory registers the building with UnitManager under its
 * owner and shows that owner's particle object. Start depends on Fract, UnitsAll and
 * Capture.Time_Text, which Awake sets.
 */
using UnityEngine;
using System;

public class ControllerBuild : MonoBehaviour {

    /// <summary>
    /// Compared by value against BuildSetting rows; BuildFree exists here but not in BoostBuild's
    /// enum.
    /// </summary>
    public enum TypeBuilds{
        MineGoldNeutral,
        MineMineralNeutral,
        MineTechnologyNeutral,

        MineGold,
        MineMineral,
        MineTechnology,

        barrackFree,
        barrackUnit,

        HangarCar,
        HangarTank,
        HangarUnit,
        BuildFree
    }

    public int ID_Build = 0;
    public int Level_Build = 0;
    /// <summary>
    /// Index into BuildSetting, set in Start; it stays 0 when no row matches TypeBuild.
    /// </summary>
    public int ID_Type_Build = 0;
    /// <summary>
    /// Armys_ID and Unit_ID select the prefab and the counter used when a Unit-type building
    /// spawns.
    /// </summary>
    public int Armys_ID =  0;
    public int Unit_ID =  0;
    public TypeBuilds TypeBuild;
    /// <summary>
    /// FixedUpdate pays out only for gold, mineral, technology and Unit. Any other value still
    /// drains ResourceCountNow without producing anything.
    /// </summary>
    public enum Resources {gold, mineral, technology, army, Tank, Air, Unit, Car, Robot, Tower}; 
    public Resources TypeResource;
    public TypeCosts TypeCostBoostLevel;
    public TypeCosts TypeCostBoostProduct;

    /// <summary>
    /// Remaining stock; Start overwrites it with the row's ResourceCountWas.
    /// </summary>
    public int ResourceCountNow = 1500;
    public int ResourceAmount = 1;

    // Level
    public int CostBoostLevel = 10;
    public int CostBoostProduct = 10;
    /// <summary>
    /// boost_level sets the capture tick interval and rotation speed. boost_product is the release
    /// tick interval in seconds.
    /// </summary>
    public float boost_level = 1;
    public float boost_product = 1;
    public tk2dTextMesh Level_Build_T;
    public GameObject Level_Build_O;

    public tk2dTextMesh  TCountResource;
    public tk2dTextMesh TTimeCapture;
    
    public GameObject EffectBuildToWork;

    // Event
    [Serializable]
    public class EventsBuild
    {
        public GameObject EBoost_o;
        public tk2dTextMesh EBoost_t;

        public GameObject ECaptureEnemy_o;
        public tk2dTextMesh ECaptureEnemy_t;

        public GameObject ECaptureFriend_o;
        public tk2dTextMesh ECaptureFriend_t;

        public GameObject ELevelUp_o;
        public tk2dTextMesh ELevelUp_t;
        public GameObject EResourceNull_o;
    }
    public EventsBuild EventBuild;

    // Resource release
    [Serializable]
    public class Release
    {
        public float Time = 5;
        public tk2dTextMesh Time_Text;
        public float Time_Show;
        public float TimeSecond;
    }
    public Release ReleaseProduct;

    // Capture
    [Serializable]
    public class Capturing
    {
        public float Time = 5;
        public tk2dTextMesh Time_Text;
        public float Time_Step;
        public float Time_Show;
        public float TimeSecond;
        public RotatePlane Rot;
        public bool CaptureBuild;
    }
    public Capturing Capture;

    // Create Unit & Resource
    public Armys[] Armys;
    public GameObject CreatePoint;

    public GameObject PSNeutral;
    public GameObject PSFirend;
    public GameObject PSEnemy;
    public GameObject PSUserSelect;

    public string proprietresses = "Neutral";
    /// <summary>
    /// Starts at 0. Positive favours "my", negative favours "enemy", and the bound checks keep it
    /// between -1001 and 1001.
    /// </summary>
    private int PointCapture;
    private UnitManager UnitsAll;

    [Serializable]
    public class BuildSettings
    {
        public TypeBuilds TypeBuild;
        public Resources TypeResource;
        public int maxLevel = 99;

        public int ResourceCountWas = 1500;
        public int ResourceAmount = 10;
        public int TimeCapture = 10;
        public int TimeResource = 10;
        public int TimeLevelUp = 10;
        public int CostLevelUp = 10;
        public int CostBoostLevel = 10;
        public int CostBoostProduct = 10;
        public TypeCosts TypeCostLevelUp;
        public TypeCosts TypeCostBoostLevel;
        public TypeCosts TypeCostBoostProduct;
        public string Description;

        public GameObject EffectPlant;
        public GameObject Level_Build;

    }
    public BuildSettings[] BuildSetting;
    public enum TypeCosts { Money, Technology, Minerals, Army};
    private FractionSettingsLite Fract;

    /// <summary>
    /// All three particle objects are hidden here, so SetAccessory in Start can show just the one
    /// for the owner. The scene needs both "Fraction_1" and "UnitManager".
    /// </summary>
    void Awake()
    {
        
        // The capture counter is drawn on the same text mesh as the enemy-capture event.
        Capture.Time_Text = EventBuild.ECaptureEnemy_t;
        Fract = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
        UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        
        PSEnemy.SetActive(false);
        PSFirend.SetActive(false);
        PSNeutral.SetActive(false);
    }

    void Start ()
    {
        SetAccessory();

        Capture.Time_Show = 0;
        Capture.Time_Text.text = Capture.Time_Show.ToString() + "/" + Capture.Time;
        Capture.Time_Text.Commit();

        // i runs from 1, and i - 1 is the row index. When several rows match, each one's
        // Level_Build is activated and the last match sets ID_Type_Build.
        for (int i = 1; i <= BuildSetting.Length; i++)
        {
            if (TypeBuild == BuildSetting[i - 1].TypeBuild)
            {
                BuildSetting[i - 1].Level_Build.SetActive(true);
                ID_Type_Build = i - 1;
            }
        }

        // An empty BuildSetting makes this index throw. A TypeBuild that matches no row falls back
        // to row 0.
        TypeResource = BuildSetting[ID_Type_Build].TypeResource;
        Capture.Time = BuildSetting[ID_Type_Build].TimeCapture;
        ResourceCountNow = BuildSetting[ID_Type_Build].ResourceCountWas;

        SetLevel(Level_Build);
    }
    /// <summary>
    /// Copies the payout and boost costs from the selected row, then refreshes the stock text.
    /// </summary>
    void SetLevel(int i)
    {
        ResourceAmount = BuildSetting[ID_Type_Build].ResourceAmount;
        TypeCostBoostLevel = BuildSetting[ID_Type_Build].TypeCostBoostLevel;
        TypeCostBoostProduct = BuildSetting[ID_Type_Build].TypeCostBoostProduct;
        CostBoostLevel = BuildSetting[ID_Type_Build].CostBoostLevel;
        CostBoostProduct = BuildSetting[ID_Type_Build].CostBoostProduct;
        
        SetResource();
    }

    /// <summary>
    /// Any value other than "Enemy" or "Friend" is treated as neutral. It only turns particles on,
    /// so callers hide PSNeutral beforehand when ownership changes.
    /// </summary>
    void SetAccessory()
    {
        switch (proprietresses)
        {
            case "Enemy":
                PSEnemy.SetActive(true);
                UnitsAll.AddBuild(gameObject, false);
                ReleaseProduct.Time_Text.gameObject.SetActive(true);
                break;
            case "Friend":
                PSFirend.SetActive(true);
                UnitsAll.AddBuild(gameObject, true);
                ReleaseProduct.Time_Text.gameObject.SetActive(true);
                break;
            default:
        
                UnitsAll.AddBuildNeutral(gameObject);
                PSNeutral.SetActive(true);
                ReleaseProduct.Time_Text.gameObject.SetActive(false);
                break;
        }
    }

    void CaptureOff()
    {
        Capture.Time_Text.color = Color.white;
        Capture.Time_Show = 0;
        Capture.Time_Text.text = Capture.Time_Show.ToString() + "/" + Capture.Time;
        Capture.Time_Text.Commit();
        Capture.Rot.enabled = false;
        // Reads the old owner before the reset, so DelBuild removes the building from the right
        // side's list.
        UnitsAll.DelBuild(gameObject, proprietresses == "Friend");
        proprietresses = "Neutral";
        EventBuild.ECaptureEnemy_o.SetActive(false);

        PSNeutral.SetActive(true);
        PSEnemy.SetActive(false);
        PSFirend.SetActive(false);
        Capture.Time_Text.gameObject.SetActive(false);
        UnitsAll.AddBuildNeutral(gameObject);
        // Hiding the release timer matches FixedUpdate, which stops producing for neutral
        // buildings.
        ReleaseProduct.Time_Text.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (PointCapture >= -1000 && Capture.CaptureBuild)
        {
            if (other.gameObject.tag == "enemy" && other.GetComponent<UnitSettings>().lastObject == gameObject)
            {
                other.GetComponent<UnitSettings>().ZahvatBuild = false;
            }
        }
        if (PointCapture <= 1000 && Capture.CaptureBuild)
        {
            if (other.gameObject.tag == "my" && other.GetComponent<UnitSettings>().lastObject == gameObject)
            {
                other.GetComponent<UnitSettings>().ZahvatBuild = false;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {

        if (other.gameObject.tag == "enemy" && PointCapture >= -1000)
        {
            if (proprietresses == "Neutral" || proprietresses == "Friend")
            {
                // One step per staying enemy collider per physics step, and only while the
                // building is neutral or friendly.
                PointCapture--;
                if (PointCapture < 0)
                {
                    EventBuild.ECaptureEnemy_o.SetActive(true);
                }
            }

            
        }
        if (other.gameObject.tag == "my" && PointCapture <= 1000)
        {
            if (proprietresses == "Neutral" || proprietresses == "Enemy")
            {
                PointCapture++;
                if (PointCapture > 0)
                {
                    EventBuild.ECaptureFriend_o.SetActive(true);
                }
            }

          
        }

        // Zero on an owned building releases it; a neutral building at zero stays in capture mode.
        if (PointCapture == 0 && proprietresses != "Neutral")
        {
            Capture.CaptureBuild = false;
            CaptureOff();
        }

		// Every stay step on a neutral building turns capture mode and rotation back on.
		if (proprietresses == "Neutral") 
		{
			Capture.CaptureBuild = true;
			Capture.Rot.enabled = true;
			PSNeutral.SetActive (true);
			PSEnemy.SetActive (false);
			PSFirend.SetActive (false);
		}
        if (Capture.CaptureBuild == true)
        {
            Capture.Time_Text.gameObject.SetActive(true);
            if (Time.time > Capture.TimeSecond)
            {
                // Example: boost_level 1 gives (4 - 3.5) × 10 = 5; boost_level 0.5 gives 22.5,
                // truncated to 22.
                Capture.Rot.Speed = (int)((4 - (boost_level * 3.5f)) * 10);
                Capture.Time_Text.text = Capture.Time_Show.ToString() + "/" + Capture.Time;
                Capture.Time_Text.Commit();
                // The interval is boost_level + Time_Step; with 1 and 0 that is one tick per
                // second.
                Capture.TimeSecond = Time.time + boost_level + Capture.Time_Step;
                Capture.Time_Show++;
                if (PointCapture > 0)
                {
                    Capture.Time_Text.color = Color.green;
                }
                else
                {
                    Capture.Time_Text.color = Color.red;
                }
            }

            // The test is strict: with a capture time of 10, ownership changes on the eleventh
            // tick. A counter of exactly 0 gives the building to "Enemy".
            if (Capture.Time_Show > Capture.Time && proprietresses == "Neutral")
            {
                
                UnitsAll.DelBuildNeutral(gameObject);
                PSNeutral.SetActive(false);
                // The boost event is hidden when ownership changes.
                EventBuild.EBoost_o.SetActive(false);
                if (PointCapture > 0)
                {
                    proprietresses = "Friend";
                    SetAccessory();
                }
                else
                {
                    proprietresses = "Enemy";
                    SetAccessory();
                }
                EventBuild.ECaptureEnemy_o.SetActive(false);
                EventBuild.ECaptureFriend_o.SetActive(false);
                Capture.Time_Text.gameObject.SetActive(false);
                Instantiate(EffectBuildToWork, new Vector3(transform.position.x, -10, transform.position.z), Quaternion.identity);
                Capture.CaptureBuild = false;
            }
        }

        if (proprietresses == "Friend" && other.gameObject.tag == "my" && other.GetComponent<UnitSettings>().lastObject == gameObject)
        {
            other.GetComponent<UnitSettings>().ZahvatBuild = false;
        }
        if (proprietresses == "Enemy" && other.gameObject.tag == "enemy" && other.GetComponent<UnitSettings>().lastObject == gameObject)
        {
            other.GetComponent<UnitSettings>().ZahvatBuild = false;
        }
    }

    /// <summary>
    /// Shows "now/initial", for example "1490/1500"; if the text mesh is not assigned it only logs
    /// an error.
    /// </summary>
    void SetResource()
    {
        if (TCountResource == null)
        {
            Debug.LogError("ResourceText not component");
        }
        else
        {
            TCountResource.text = ResourceCountNow.ToString() + "/" + BuildSetting[ID_Type_Build].ResourceCountWas;
            TCountResource.Commit();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs only for owned buildings. Every boost_product seconds a tick shows Time_Show and then
    /// decrements it. Example: after production Time_Show reloads to 5, and ticks take it 5, 4, 3,
    /// 2, 1, 0, -1. Production comes on the sixth tick, about every 6 s with boost_product 1.
    /// </summary>
    void FixedUpdate()
    {
        if (proprietresses != "Neutral")
        {
            if (Time.time > ReleaseProduct.TimeSecond)
            {
                if (ResourceCountNow > 0)
                {
                    ReleaseProduct.Time_Text.text = ReleaseProduct.Time_Show.ToString();
                    ReleaseProduct.Time_Text.Commit();
                }
                else
                {
                    // Once the stock is empty it is clamped to 0. The countdown keeps falling
                    // below -1, so the check below no longer matches.
                    ResourceCountNow = 0;
                    EventBuild.EResourceNull_o.SetActive(true);
                }
                ReleaseProduct.TimeSecond = Time.time + boost_product;
                ReleaseProduct.Time_Show--;
            }

            // The exact float comparison holds while Release.Time is a whole number, since
            // Time_Show changes only in steps of 1.
            if (ReleaseProduct.Time_Show == -1 && ResourceCountNow > 0)
            {
                Instantiate(BuildSetting[ID_Type_Build].EffectPlant, new Vector3(transform.position.x, 10, transform.position.z), Quaternion.identity);
                // The enum name chooses the payout; resource stocks grow only for the Friend side.
                switch (TypeResource.ToString())
                {
                    case "gold":
                        if (proprietresses == "Friend")
                        {

                            Fract.money += ResourceAmount;
                            Fract.SaveGame();
                        }
                        break;
                    case "mineral":
                        if (proprietresses == "Friend")
                        {
                            Fract.mineral += ResourceAmount;
                            Fract.SaveGame();
                        }
                        break;
                    case "technology":
                        if (proprietresses == "Friend")
                        {
                            Fract.technology += ResourceAmount;
                            Fract.SaveGame();
                        }
                        break;
                    case "Unit":
                        // Spawns at CreatePoint's x and z at height -15 for either owner.
                        // Ownership is written to the unit, and the army's count is incremented
                        // and saved.
                        GameObject unit = Instantiate(Armys[Armys_ID].Unit[Unit_ID].PrefabUnits, new Vector3(CreatePoint.transform.position.x, -15, CreatePoint.transform.position.z), Quaternion.identity) as GameObject;

                        if (proprietresses == "Friend")
                        {
                            unit.GetComponent<UnitSettings>().FriendlyUnit = true;
                        }
                        else
                        {
                            unit.GetComponent<UnitSettings>().FriendlyUnit = false;
                        }
                        unit.GetComponent<UnitSettings>().ArmyToUnit = Armys[Armys_ID];
                        unit.GetComponent<UnitSettings>().ID = Unit_ID;
                        unit.GetComponent<UnitSettings>().DestroyInfoToArmy = true;
                        Armys[Armys_ID].Unit[Unit_ID].CountUnits++;
                        Armys[Armys_ID].SaveGame();
                        break;
                }

                // Subtracted for every owner and resource type. Example: 1500 - 10 = 1490. With 5
                // left and ResourceAmount 10 the stock drops to -5, and the next tick clamps it to
                // 0.
                ResourceCountNow -= ResourceAmount;
                SetResource();

                // Reloading the countdown here starts the next production cycle.
                ReleaseProduct.Time_Show = ReleaseProduct.Time;
            }
        }
    }
}
