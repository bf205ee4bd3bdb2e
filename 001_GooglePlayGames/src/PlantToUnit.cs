/*
 * Runs a timed resource building that pays out to the "Fraction_1" faction or spawns units until
 * its stock runs out. Awake fetches the faction and the "UnitManager" object by name and fills
 * both text labels. Start shows the plane for the owning side. FixedUpdate counts Acq_Time_Show
 * down once every `boost` seconds. When the countdown passes zero, it plays an effect, pays out or
 * spawns by TypeBuild, subtracts ResourceAmount and restarts. A non-base building whose stock
 * reaches zero is removed from UnitManager and destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlantToUnit : MonoBehaviour {
    public int ID_Build = 0;
    public bool BuildFriend = true;

	public TypeBuilds TypeBuild = TypeBuilds.MineGoldNeutral;
	public TypeCosts TypeCost =  TypeCosts.Money;
    public float Acq_Time = 5f;
    public UnitManager UnitsAll;

    public GameObject UnitBuild;
    public GameObject UnitBuildEnemy;
    public GameObject EffectBuild;
    public GameObject PlaneEnemy;
    public GameObject PlaneMy;
    public RotatePlane Rot;
    public FractionSettingsLite Fract;
    public bool BaseBuild = false;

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
    /// FixedUpdate and SetLevel switch on the enum's name. In FixedUpdate only MineGold,
    /// MineMineral, MineTechnology and HangarUnit pay out or spawn. Other types only play the
    /// effect and use up stock.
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
        // Every building of this type sits at height -15, the same height used for the units it
        // spawns.
        transform.position = new Vector3(transform.position.x, -15, transform.position.z);
        
        Fract = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
        UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        Acq_Time_Show = Acq_Time;
        Acq_Time_Text.text = Acq_Time_Show.ToString();
        Acq_Time_Text.Commit();
        ResourceText.text = ResourceCountNow.ToString() + "/" + ResourceCountWas.ToString();
        ResourceText.Commit();
    }

    void Start()
    {
        if (BuildFriend)
        {
            PlaneEnemy.SetActive(false);
            PlaneMy.SetActive(true);
        }
        else
        {
            PlaneMy.SetActive(false);
            PlaneEnemy.SetActive(true);
        }
    }

    public void SaveSettings()
    { 
        
    }

    public void LoadSettings()
    { 
        
    }

    /// <summary>
    /// For MineGold this multiplies ResourceAmount by LevelPlant + 1, for example 10 * (1 + 1) =
    /// 20. Each call multiplies again.
    /// </summary>
    void SetLevel()
    {
        switch (TypeBuild.ToString())
        { 
            case  "MineGold":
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
        // Shows remaining over initial stock, for example "1490/1500" after one payout of 10.
        ResourceText.text = ResourceCountNow.ToString() + "/" + ResourceCountWas.ToString();
        ResourceText.Commit(); 
    }

    void FixedUpdate()
    {
        // Once the stock drops below zero, the building stops counting down.
        if (ResourceCountNow >= 0)
        {
            // TimeSecond starts at 0, so the first tick comes right away. Each tick shows the
            // current value before it is decreased, so with Acq_Time 5 the label reads 5, 4, 3, 2,
            // 1, 0, and one cycle lasts (Acq_Time + 1) * boost seconds.
            if (Time.time > TimeSecond)
            {
                if (Rot != null)
                    Rot.Speed = (int)((4 - boost * 3.5f) * 10);

                Acq_Time_Text.text = Acq_Time_Show.ToString();
                Acq_Time_Text.Commit();
                TimeSecond = Time.time + boost;
                Acq_Time_Show -= 1;

                if (BuildFriend)
                    Acq_Time_Text.color = Color.green;
                else
                    Acq_Time_Text.color = Color.red;
            }

            // The exact comparison relies on Acq_Time being a whole number, so that subtracting 1
            // repeatedly lands on -1.
            if (Acq_Time_Show == -1)
            {
                Instantiate(EffectBuild, new Vector3(transform.position.x, 10, transform.position.z), Quaternion.identity);
                switch (TypeBuild.ToString())
                {
                    case "MineGold":
                        // A friendly mine adds to the faction's spendable stock, refreshes its GUI
                        // and counts the amount in the player's stats. An enemy mine only adds to
                        // the enemy stats.
                        if (BuildFriend)
                        {
                            Fract.money += ResourceAmount;
                            Fract.SetGuiElement();

                            Fract.StatMy.Money += ResourceAmount;
                        }
                        else
                        {
                            Fract.StatEnemy.Money += ResourceAmount;
                        }
                        break;
                    case "MineMineral":
                        if (BuildFriend)
                        {
                            Fract.mineral += ResourceAmount;
                            Fract.SetGuiElement();

                            Fract.StatMy.Mineral += ResourceAmount;
                        }
                        else
                        {
                            Fract.StatEnemy.Mineral += ResourceAmount;
                        }
                        break;
                    case "MineTechnology":
                        if (BuildFriend)
                        {
                            Fract.technology += ResourceAmount;
                            Fract.SetGuiElement();

                            Fract.StatMy.Tech += ResourceAmount;
                        }
                        else
                        {
                            Fract.StatEnemy.Tech += ResourceAmount;
                        }
                        break;
                    case "HangarUnit":
                        GameObject unit;
                        if (BuildFriend)
                        { 
                            unit = Instantiate(UnitBuild, new Vector3(CreatePoint.transform.position.x, -15, CreatePoint.transform.position.z), Quaternion.identity) as GameObject;
                        }
                        else
                        {
                            unit = Instantiate(UnitBuildEnemy, new Vector3(CreatePoint.transform.position.x, -15, CreatePoint.transform.position.z), Quaternion.identity) as GameObject;
                        }
                        // Spawned units take the building's side, so enemy hangars create hostile
                        // units.
                        unit.GetComponent<UnitSettings>().FriendlyUnit = BuildFriend;
                        unit.GetComponent<UnitSettings>().DestroyInfoToArmy = false;
                        break;
                }
                Acq_Time_Show = Acq_Time;
                // Stock falls by ResourceAmount for every type, hangars included. With 1500 stock
                // and 10 per cycle, the building is removed after 150 cycles.
                ResourceCountNow -= ResourceAmount;
                SetResource();
            }

            // Base buildings stay even when empty, though they stop counting once their stock goes
            // below zero.
            if (ResourceCountNow <= 0 && !BaseBuild)
            {
                UnitsAll.DelBuild(gameObject, BuildFriend);
                Destroy(this.gameObject);
            }
        }
    }

}
