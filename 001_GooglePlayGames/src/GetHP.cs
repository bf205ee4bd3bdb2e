/*
 * Health pickup: when a layer 9 object tagged "my" whose UnitSettings has Hero set enters the
 * trigger, its HP is restored to StartHP and the pickup is destroyed.
 */
using UnityEngine;

public class GetHP : MonoBehaviour
{
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.layer == 9)
		{
			if(other.gameObject.tag == "my") 
			{
				if(other.gameObject.GetComponent<UnitSettings>().Hero) 
				{
					other.gameObject.GetComponent<UnitSettings>().HP = other.gameObject.GetComponent<UnitSettings>().StartHP;
					Destroy(gameObject);
				}
			}
		}
	}
}
