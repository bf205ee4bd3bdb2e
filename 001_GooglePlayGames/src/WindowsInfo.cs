/*
 * Gives a unit info window name-keyed access to its parts. Awake looks up fixed child paths under
 * this object's name and stores them in Data. OffIcon hides the three resource-block icons, and
 * OffAbility deactivates the assigned Ability objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsInfo : MonoBehaviour {

    /// <summary>
    /// Filled once in Awake. An entry can be null when GameObject.Find finds nothing, because Find
    /// returns only active objects whose path matches.
    /// </summary>
    public Dictionary<string, GameObject> Data = new Dictionary<string, GameObject>();
    public GameObject[] Ability;
    public tk2dButton ButtonBuy;
    public tk2dButton ButtonBuyFree;
    // Use this for initialization
    void Awake()
    {
        // Every path begins with this object's name, so lookups depend on the child hierarchy
        // keeping these exact names.
        Data.Add ("IUnit"   , GameObject.Find(this.gameObject.name + "/Button_Struct_Unit"));
        // These three lookups dereference the result. If the object is missing, Awake throws at
        // this point and the later entries are never added.
        Data.Add("IMinerals", GameObject.Find(this.gameObject.name + "/Button_Buy_Update/Button_Struct_BlockMineral").gameObject);
        Data.Add("ITech", GameObject.Find(this.gameObject.name + "/Button_Buy_Update/Button_Struct_BlockTech").gameObject);
        Data.Add("IMoney", GameObject.Find(this.gameObject.name + "/Button_Buy_Update/Button_Struct_BlockMoney").gameObject);
        Data.Add("ICost", GameObject.Find(this.gameObject.name + "/Button_Buy_Update/Cost"));
        Data.Add("IState", GameObject.Find(this.gameObject.name + "/Button_Buy_Update/State"));
        Data.Add("IAtackRange", GameObject.Find(this.gameObject.name + "/skills_unit_point/AtackRange"));
        Data.Add("IDamage", GameObject.Find(name + "/skills_unit_point/Damage"));
        Data.Add("IHP", GameObject.Find(name + "/skills_unit_point/HP"));
        Data.Add("ISpeed", GameObject.Find(name + "/skills_unit_point/Speed"));
        Data.Add("ITimeArrival", GameObject.Find(name + "/skills_unit_point/TimeArrival"));
        Data.Add("ICount", GameObject.Find(name + "/skills_unit_point/Count"));
        Data.Add("IName", GameObject.Find(name + "/Name"));

        Data.Add("IAbility1", GameObject.Find(name + "/Abilitys/Ability1"));
        Data.Add("IAbility2", GameObject.Find(name + "/Abilitys/Ability2"));
        Data.Add("IAbility3", GameObject.Find(name + "/Abilitys/Ability3"));
        Data.Add("IAbility1Cost", GameObject.Find(name + "/Abilitys/Ability1/Cost"));
        Data.Add("IAbility2Cost", GameObject.Find(name + "/Abilitys/Ability2/Cost"));
        Data.Add("IAbility3Cost", GameObject.Find(name + "/Abilitys/Ability3/Cost"));
        Data.Add("IAbility1Money", GameObject.Find(name + "/Abilitys/Ability1/Button_Struct_BlockMoney"));
        Data.Add("IAbility2Money", GameObject.Find(name + "/Abilitys/Ability2/Button_Struct_BlockMoney"));
        Data.Add("IAbility3Money", GameObject.Find(name + "/Abilitys/Ability3/Button_Struct_BlockMoney"));

    }
	
    /// <summary>
    /// These three entries are non-null whenever Awake finished, because Awake already dereferenced
    /// them.
    /// </summary>
    public void OffIcon()
    {
        Data["IMinerals"].SetActive(false);
        Data["ITech"].SetActive(false);
        Data["IMoney"].SetActive(false);
    }
    public void OffAbility()
    {
        // Null slots are skipped, and an empty array does nothing.
        for (int i = 0; i <= Ability.Length -1; i++)
        {
            if (Ability[i] != null)
            {
                Ability[i].SetActive(false);
            }
        }
    }

}
