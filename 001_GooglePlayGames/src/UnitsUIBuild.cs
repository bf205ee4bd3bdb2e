/*
 * Spawns the UnitRed prefab, unrotated, at target's position when CreateUnit runs.
 */
using UnityEngine;

public class UnitsUIBuild : MonoBehaviour {


    public GameObject UnitRed;

    void CreateUnit()
    {

        Instantiate(UnitRed, target.position, Quaternion.identity);


    }


    public Transform target;
	
	
}
