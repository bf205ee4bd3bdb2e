/*
 * Gives targets to units that have none. On each physics step, every live unit on either side
 * without a target scans the opposing list.
 */
using UnityEngine;

public class SetTarget : MonoBehaviour
{
	public UnitManager UnitsAll;
	int z;
	
	void Start()
	{
		UnitsAll=GameObject.Find("UnitManager").GetComponent<UnitManager>();
	}
	void FixedUpdate()
	{
		
		//UnitMy
		foreach(GameObject u in UnitsAll.allUnitsListMy)
		{
			if(u)
			{
			
				ShotingInTarget SIU=u.GetComponent<ShotingInTarget>();
				if(SIU.Target==null)
				{
				foreach(GameObject u1 in UnitsAll.allUnitsListEnemy)
				{
					
					if(u1)
					{
					// The first enemy within `DistanceToTarget` that also wins a coin flip (0 or
					// 1) becomes the target. Enemies in range that lose the flip are skipped and
					// checked again on the next step.
					if(Vector3.Distance(u1.transform.position,u.transform.position)<SIU.DistanceToTarget &&  Random.Range(0,2)==1)
					{
						SIU.Target=u1;
						break;
					}
					}
				}
				}
			}
		}
		//Unit Enemy
		foreach(GameObject u in UnitsAll.allUnitsListEnemy)
		{
		   if(u)
		    {
			
				ShotingInTarget SIU=u.GetComponent<ShotingInTarget>();
				if(SIU.Target==null)
				{
				foreach(GameObject u1 in UnitsAll.allUnitsListMy)
				{
					
					if(u1)
					{
					if(Vector3.Distance(u.transform.position,u1.transform.position)<SIU.DistanceToTarget && Random.Range(0,2)==1)
					{
						SIU.Target=u1;
						break;
					}
					}
				}
				}
			}
		}
	}
}
