using System;

[Serializable]
public class VehicleSelected : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject vehicle;

    public virtual void SetSelected()
    {
        #pragma warning disable 219
        // vehicle must be assigned in the inspector, or the name lookup here fails.
        UnityEngine.MonoBehaviour.print(("I got selected... " + vehicle.name));
        #pragma warning restore 219
        #pragma warning disable 219
        UnityEngine.GameObject go = UnityEngine.GameObject.Find("UnitManager");
        #pragma warning restore 219
        // Requires an object named "UnitManager" in the scene to receive the added unit.
        go.SendMessage("AddSelectedUnit", vehicle);
    }

    public virtual void Main()
    {
    }
}
