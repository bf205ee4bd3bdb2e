/*
 * Spawns units each time the timer component on the same object reads 00:00. Update restarts the
 * timer and starts Create. After one second, Create either adds one to the main camera's
 * ControlUnitsMassiv.TowerCount or instantiates a unit at Spawn and sends it StartPathAI toward
 * TochkaSbora. Comanda 1 uses UnitRed and Comanda 2 uses UnitBlue.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CreateUnit : MonoBehaviour
{
    public int Comanda;

    public GameObject UnitRed;

    public GameObject UnitBlue;

    public GameObject Spawn;

    public GameObject TochkaSbora;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (((timer) GetComponent(typeof(timer))).GetFormattedTime(2) == "00:00")
        {
            // For Comanda 2 the next cooldown depends on the prefab name: 80 for UnitBlue, 100 for
            // HyummerBlue and 120 for TankBlue. Any other name keeps the current cdTime.
            if (Comanda == 2)
            {
                if (UnitBlue.name == "UnitBlue") ((timer) GetComponent(typeof(timer))).cdTime = 80;
                if (UnitBlue.name == "HyummerBlue") ((timer) GetComponent(typeof(timer))).cdTime = 100;
                if (UnitBlue.name == "TankBlue") ((timer) GetComponent(typeof(timer))).cdTime = 120;
            }
            ((timer) GetComponent(typeof(timer))).ResetTimer();
            StartCoroutine(Create());
        }
    }

    public virtual System.Collections.IEnumerator Create()
    {
        yield return new WaitForSeconds(1f);
        GameObject go = null;
        // A red prefab named TowerRedPower creates no object and only raises TowerCount by one;
        // any other red prefab is spawned.
        if (UnitRed.name == "TowerRedPower" && Comanda == 1) ((ControlUnitsMassiv) Camera.mainCamera.GetComponent(typeof(ControlUnitsMassiv))).TowerCount = ((ControlUnitsMassiv) Camera.mainCamera.GetComponent(typeof(ControlUnitsMassiv))).TowerCount + 1;
    else 
        if (Comanda == 1)
        {
            go = (GameObject) Instantiate(UnitRed, Spawn.transform.position, Quaternion.identity);
            go.SendMessage("StartPathAI", TochkaSbora.transform.position);
        }
        if (Comanda == 2)
        {
            go = (GameObject) Instantiate(UnitBlue, Spawn.transform.position, Quaternion.identity);
            go.SendMessage("StartPathAI", TochkaSbora.transform.position);
        }
    }

    public virtual void Main()
    {
    }
}
