/*
 * Runs a building that counts down every `boost` seconds and, when the count passes zero, either
 * pays gold into the "Fraction_1" faction or spawns a unit. Awake finds the faction and the
 * "UnitManager" object by name, applies the level bonus, fills both labels and hides the opposing
 * side's plane. The countdown runs without limit: unlike the stock-limited variant, nothing here
 * stops or destroys the building.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlantWork : MonoBehaviour {
    public int ID_Build = 0;
    public bool BuildFriend = true;

	public TypeBuilds TypeBuild = TypeBuilds.MineGoldNeutral;
	public TypeCosts TypeCost =  TypeCosts.Money;
    public float Acq_Time = 5f;
    public UnitManager UnitsAll;

    public GameObject UnitBuild;
    public GameObject EffectBuild;
    public GameObject PlaneEnemy;
    public GameObject PlaneMy;
    public RotatePlane Rot;

    public FractionSettingsLite Fract;

    public float boost = 1f;
    public int ResourceCountWas = 1500;
    public int ResourceCountNow = 1500;
    public int ResourceAmount = 10;
    public float Acq_Time_Show = 0;
    public tk2dTextMesh Acq_Time_Text;
    private float TimeSecond;

    public GameObject CreatePoint;
    public int LevelPlant = 1;
    public tk2dTextMesh ResourceText;

    private static Dictionary<String, int> AssignClasses = new Dictionary<String, int>()
	{//Классы юнитов и вход в армию
		{"Tank", (int)TypeUnits_n.Tank},
		{"Air", (int)TypeUnits_n.Air},
        {"Unit", (int)TypeUnits_n.Unit},
	};

    private static Dictionary<String, int> CreateTypeUnits = new Dictionary<String, int>()
	{//Классы юнитов и вход в армию
		{"Tank", (int)TypeUnits_n.Tank},
		{"Air", (int)TypeUnits_n.Air},
        {"Unit", (int)TypeUnits_n.Unit},
        {"Car", (int)TypeUnits_n.Car},
        {"Robot", (int)TypeUnits_n.Robot},
	};

    /// <summary>
    /// FixedUpdate and SetLevel switch on the enum's name. In FixedUpdate only MineGold and
    /// HangarUnit do anything when the countdown ends.
    /// </summary>
    public enum TypeBuilds
    {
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
    }

    public enum TypeCosts
    {
        Money,
        Technology,
        Minerals,
        Army,
    }

    public enum TypeUnits_n
    {
        Tank,
        Air,
        Unit,
        Car,
        Robot,
        Tower,
    }

    // Use this for initialization
    void Awake()
    {
        Fract = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
        // SetLevel must run exactly once: a second call would multiply ResourceAmount again.
        SetLevel();
        SetResource();
        UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        Acq_Time_Show = Acq_Time;
        Acq_Time_Text.text = Acq_Time_Show.ToString();
        Acq_Time_Text.Commit();
        // Only the opposing plane is deactivated here. The own-side plane keeps whatever active
        // state it already had.
        if (BuildFriend)
        {
            PlaneEnemy.SetActive(false);
        }
        else
        {
            PlaneMy.SetActive(false);
        }
    }

    void Start()
    {

    }

    public void SaveSettings()
    { 
        
    }

    public void LoadSettings()
    { 
        
    }

    void SetLevel()
    {
        switch (TypeBuild.ToString())
        { 
            case  "MineGold":
                // With LevelPlant 1, a ResourceAmount of 10 becomes 10 * 2 = 20 per payout.
                ResourceAmount *= LevelPlant + 1;
            break;

            case "HangarUnit":

            break;
        }
    }

    void SetResource()
    { 
        
        if (ResourceText == null)
        {
            Debug.LogError("ResourceText not component");
            return;
        }
        ResourceText.text = ResourceCountNow.ToString() + "/" + ResourceCountWas.ToString();
        ResourceText.Commit(); 
    }

    void FixedUpdate()
    {
        if (Time.time > TimeSecond)
        {
            // Same formula as the resource building: boost 1 gives a spin speed of 5. Rot is used
            // without a null check, so it must be assigned.
            Rot.Speed = (int)((4 - boost * 3.5f) * 10);

            // The label shows the value before it is decreased, so a cycle with Acq_Time 5 shows 5
            // down to 0 and lasts (Acq_Time + 1) * boost seconds.
            Acq_Time_Text.text = Acq_Time_Show.ToString();
            Acq_Time_Text.Commit();
            TimeSecond = Time.time + boost;
            Acq_Time_Show -= 1;

            if (BuildFriend)
                Acq_Time_Text.color = Color.green;
            else
                Acq_Time_Text.color = Color.red;
        }

        // For the payout to fire, Acq_Time must be a whole number, so that repeated subtraction of
        // 1 reaches -1 exactly.
        if (Acq_Time_Show == -1)
        {
            switch (TypeBuild.ToString())
            {
                case "MineGold":
                    // An enemy gold mine shows no effect and pays nothing, but its timer still
                    // resets below.
                    if (BuildFriend)
                    {
                        Instantiate(EffectBuild, new Vector3(transform.position.x, 10, transform.position.z), Quaternion.identity);
                        Fract.money += ResourceAmount;
                        ResourceCountNow -= ResourceAmount;
                        // The faction saves its game after every friendly gold payout, and
                        // ResourceCountNow is lowered without any lower bound.
                        Fract.SaveGame();
                        SetResource();
                    }
                    break;
                case "HangarUnit":
                    Instantiate(EffectBuild, new Vector3(transform.position.x, 10, transform.position.z), Quaternion.identity);
                    // Hangars spawn UnitBuild for both sides at the CreatePoint's x and z, at
                    // height -15, and mark the unit with the building's side.
                    GameObject unit = Instantiate(UnitBuild, new Vector3(CreatePoint.transform.position.x, -15, CreatePoint.transform.position.z), Quaternion.identity) as GameObject;
                    unit.GetComponent<UnitSettings>().FriendlyUnit = BuildFriend;
                    unit.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                    break;
            }
            Acq_Time_Show = Acq_Time;
        }
    }

}
