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
        // Inspector values replace these defaults.
        mouseMoveXMax = 150f;
        mouseMoveZMax = 150f;
        mouseMoveXMin = 150f;
        mouseMoveZMin = 150f;
    }

    public virtual void Update()
    {
        // Reaching a bound pushes the camera 10 units back inside rather than holding it on the
        // edge.
        if ((float) this.transform.position.x <= mouseMoveXMin)
        {   
            float num = (float) (mouseMoveXMin + 10);
            Vector3 position = this.transform.position;
            position.x = num;
            this.transform.position = position;
        }

        // Tests run in order, so this one sees the position already changed by the minimum test
        // above.
        if ((float) this.transform.position.x >= mouseMoveXMax)
        {   
            float num2 = (float) (mouseMoveXMax - 10);
            Vector3 position2 = this.transform.position;
            position2.x = num2;
            this.transform.position = position2;
        }

        if ((float)this.transform.position.z <= mouseMoveZMin)
        {   
            float num3 = (float)(mouseMoveZMin + 10);
            Vector3 position3 = this.transform.position;
            position3.z = num3;
            this.transform.position = position3;
        }

        if ((float) this.transform.position.z >= mouseMoveZMax)
        {   
            float num4 = (float) (mouseMoveZMax - 10);
            Vector3 position4 = this.transform.position;
            position4.z = num4;
            this.transform.position = position4;
        }
    }

    public virtual void Main()
    {
    }
}
