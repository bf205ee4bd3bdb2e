/*
 * Keeps the object inside an X-Z rectangle each frame: a coordinate at or beyond a limit is set 10
 * units back inside it, and height is never touched.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraMovement : MonoBehaviour
{
    public float mouseMoveXMax;
    public float mouseMoveZMax;
    public float mouseMoveXMin;
    public float mouseMoveZMin;

    public CameraMovement()
    {
        mouseMoveXMax = 150f;
        mouseMoveZMax = 150f;
        mouseMoveXMin = 150f;
        mouseMoveZMin = 150f;
    }

    public virtual void Update()
    {
        // The four checks run in order on the updated position, so with limits 0 and 150 an x of
        // 155 becomes 140 and an x of -3 becomes 10.
        if (this.transform.position.x <= mouseMoveXMin)
        {   
            Vector3 position = this.transform.position;
            position.x = mouseMoveXMin + 10;
            this.transform.position = position;
        }

        if (this.transform.position.x >= mouseMoveXMax)
        {   
            Vector3 position = this.transform.position;
            position.x = mouseMoveXMax - 10;
            this.transform.position = position;
        }

        if (this.transform.position.z <= mouseMoveZMin)
        {   
            Vector3 position = this.transform.position;
            position.z = mouseMoveZMin + 10;
            this.transform.position = position;
        }

        if (this.transform.position.z >= mouseMoveZMax)
        {   
            Vector3 position = this.transform.position;
            position.z = mouseMoveZMax - 10;
            this.transform.position = position;
        }
    }

    public virtual void Main()
    {
    }
}
