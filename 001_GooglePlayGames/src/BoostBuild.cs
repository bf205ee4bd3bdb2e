/*
 * Spends one of the faction's stocks to lower the boost on a linked NeutralBuildToWar, and copies
 * the friendly flag from whichever linked component is set. SetBoost uses TypeCost to choose the
 * stock. It charges boostCost only if the stock would stay at zero or above, subtracts b/10 from
 * the boost, then saves the faction. Update refreshes FriendlyUnit every frame. Fract comes from
 * the scene object "Fraction_1" in Awake.
 */
using UnityEngine;

public class BoostBuild : MonoBehaviour {

    public NeutralBuildToWar NBTW;
    public PlantToUnit PTU;
    public TypeBuilds TypeBuild;
    public TypeCosts TypeCost;
    public bool FriendlyUnit = false;
    public int boostCost;
    public FractionSettingsLite Fract;

    public GameObject select;

    public enum TypeBuilds{MineGoldNeutral, MineMineralNeutral, MineTechnologyNeutral, MineGold, MineMineral, MineTechnology, barrackFree,  barrackUnit, HangarCar, HangarTank, HangarUnit}
    public enum TypeCosts {Money, Technology, Minerals, Army}

   // Use this for initialization
   
    void Awake()
    {
        // The scene must contain "Fraction_1" with a FractionSettingsLite, or this line throws and
        // every later use of Fract fails.
        Fract = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
    }

    /// <summary>
    /// Only one branch can match, because the enum name is a single value. Example: money 30 and
    /// boostCost 30 gives 30 - 30 = 0, which passes and leaves 0. The stock is charged even when
    /// NBTW is null.
    /// </summary>
    void SetBoost(int b)
    {
        if (TypeCost.ToString() == "Money")
        {
            if (Fract.money - boostCost >= 0)
            {
                Fract.money -= boostCost;
                if (NBTW != null)
                {
                    // Dividing by 10f keeps the fraction, so b = 5 lowers boost by 0.5 rather than
                    // by 0.
                    NBTW.boost -= b / 10f;
                }
               

                // Saving happens only on a successful charge; a refused charge only logs.
                Fract.SaveGame();

            }
            else
            {
                Debug.Log("NOT MONEY");
            }
        }
        if (TypeCost.ToString() == "Technology")
        {
            if (Fract.technology - boostCost >= 0)
            {
                Fract.technology -= boostCost;
                if (NBTW != null)
                {
                    NBTW.boost -= b / 10f;
                }


                Fract.SaveGame();
            }
            else
            {
                Debug.Log("NOT Technology");
            }
        }
        if (TypeCost.ToString() == "Minerals")
        {
            if (Fract.mineral - boostCost >= 0)
            {
                Fract.mineral -= boostCost;
                if (NBTW != null)
                {
                    NBTW.boost -= b / 10f;
                }
                Fract.SaveGame();
            }
            else
            {
                Debug.Log("NOT Minerals");
            }
        }
        if (TypeCost.ToString() == "Army")
        {
            if (Fract.Army - boostCost >= 0)
            {
                Fract.Army -= boostCost;
                if (NBTW != null)
                {
                    NBTW.boost -= b / 10f;
                }
                Fract.SaveGame();
            }
            else
            {
                Debug.Log("NOT Army");
            }
        }
    }

    void Update()
    {
        if (NBTW != null)
        {
            FriendlyUnit = NBTW.FriendlyUnit;
        }
        // PTU is read after NBTW, so when both are set, PTU's BuildFriend decides FriendlyUnit.
        if (PTU != null)
        {
            FriendlyUnit = PTU.BuildFriend;
        }
    }
}
