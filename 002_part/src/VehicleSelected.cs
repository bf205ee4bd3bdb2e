/*
 * When selected, passes its vehicle to the object named UnitManager as an AddSelectedUnit message;
 * this throws if no such object exists.
 */
using System;

[Serializable]
public class VehicleSelected : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject vehicle;

    public virtual void SetSelected()
    {
        print("I got selected... " + vehicle.name);
        UnityEngine.GameObject go = UnityEngine.GameObject.Find("UnitManager");
        go.SendMessage("AddSelectedUnit", vehicle);
    }

    public virtual void Main()
    {
    }
}
