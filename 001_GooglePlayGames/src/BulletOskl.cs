/*
 * Sizes its sphere trigger to Distance at start. Then, on each physics step, it damages every
 * layer-9 collider inside the trigger.
 */
using UnityEngine;

public class BulletOskl : MonoBehaviour {

    public SphereCollider RadOskl;
    public float Damage = 10f;
    public float Distance = 10f;
	
    void Start()
    {
        RadOskl.radius = Distance;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 9 && other != null)
        {
            // Every layer-9 collider must carry UnitSettings, or GetComponent returns null and the
            // call throws.
            other.GetComponent<UnitSettings>().DamageUnit(Damage,0,new Vector3(-1000,-1000,-1000));
        }
    }
}
