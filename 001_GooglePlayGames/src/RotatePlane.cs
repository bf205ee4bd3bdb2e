using UnityEngine;

public class RotatePlane : MonoBehaviour
{
    public int Speed = 20;
    /// <summary>
    /// Speed is in degrees per second, independent of frame rate. A negative value reverses the
    /// spin.
    /// </summary>
    void Update()
    {
        // Rotate the object around its local Y axis
        transform.Rotate(Vector3.up, Speed * Time.deltaTime);
    }

}
