/*
 * Keeps the camera over Hero on x and z each frame while its own height stays fixed.
 */
using UnityEngine;

public class CameraMoveTohero : MonoBehaviour {

    public Transform Hero;
    void Update()
    {
        if (Hero != null)
        {
            transform.position = new Vector3(Hero.position.x,transform.position.y,Hero.position.z);
        }
    }
}
