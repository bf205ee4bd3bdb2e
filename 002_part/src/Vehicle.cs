/*
 * Holds one unit's selection state, its current target and its opposing base. Start finds the
 * UnitManager and picks the base by this object's tag. SetUnitSelected shows or hides the
 * selection marker for own units and notifies other components on the same object. Enemy units
 * keep their marker on the whole time.
 */
using System;

[Serializable]
public class Vehicle : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject BuildingNow;

    public UnitManager UnitManagerScript;

    public bool commandGO = false;
    public bool commandZahvat = false;
    public bool commandShoot = false;

    public bool moveToTarget = false;

    public UnityEngine.Vector3 targetPosition = new UnityEngine.Vector3();

    public bool DeadInc = false;

    public UnityEngine.GameObject target = null;

    public UnityEngine.GameObject VragBase;

    public bool AutoChangeTarget = false;

    private UnityEngine.GameObject healthBar;

    public bool isSelected;
    public UnityEngine.MeshRenderer SelectedUnits;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        UnitManagerScript = ((UnitManager)(UnityEngine.GameObject.Find("UnitManager").GetComponent(typeof(UnitManager))));
        // Units tagged enemy get the red base building, and every other tag gets the blue one.
        if (tag == "enemy") VragBase = UnityEngine.GameObject.FindGameObjectWithTag("BaseRedBuild");
        else
        VragBase = UnityEngine.GameObject.FindGameObjectWithTag("BaseBlueBuild");
        // An enemy's marker is switched on here and never changed by SetUnitSelected.
        if (tag == "enemy") SelectedUnits.enabled = true;//UnitControler.SelectedUnits set
        else
        SelectedUnits.enabled = false;//UnitControler.SelectedUnits not set
    }

    public virtual void SetUnitSelected(bool selected)
    {
        isSelected = selected;

        if (tag != "enemy") SelectedUnits.enabled = isSelected;//UnitControler.SelectedUnits set dlya ostalnih chelov

        // With the default SendMessage options, Unity logs an error if no component on this object
        // has a SetSelectedUnit method.
        SendMessage("SetSelectedUnit");
    }

    public virtual void SetSelected()
    {
    }

    public virtual void SetTarget(UnityEngine.GameObject newTarget)
    {
        target = newTarget;
    }

    public virtual void ClearTarget()
    {
        target = null;
    }

    public virtual void Main()
    {
    }
}
