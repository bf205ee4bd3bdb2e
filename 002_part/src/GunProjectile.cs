/*
 * Handles a projectile's first collision. If it hits an object tagged as a base, it takes
 * destroyLife from that base's LiveBuild. If it hits anything else while whoShoot is set, it
 * stores the Vehicle of the matching UnitManager.allUnitsList entry in collisionVeh. It then
 * spawns the explosion prefab at the first contact point and destroys itself. If nothing is hit,
 * DestroyNow removes it after timeOut seconds.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GunProjectile : MonoBehaviour
{
    public float timeOut;

    public bool detachChildren;

    public GameObject explosion;

    public int destroyLife;

    public GameObject whoShoot;

    public Vehicle collisionVeh;

    public LiveBuild collisionLiveBuild;

    public int distanceRange;

    public UnitManager UnitManagerScript;

    public GunProjectile()
    {
        float range = 2.5f;
        timeOut = 1f;
        destroyLife = 5;
        // The int cast truncates 2.5, so distanceRange starts at 2.
        distanceRange = (int) range;
    }

    public virtual void Start()
    {
        UnitManagerScript = (UnitManager) GameObject.Find("UnitManager").GetComponent(typeof(UnitManager));
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "BaseRedBuild" || collision.gameObject.tag == "BaseBlueBuild")
        {
            collisionLiveBuild = (LiveBuild) collision.gameObject.GetComponent(typeof(LiveBuild));
            // LiveMinus is an iterator and only runs when started as a coroutine. Starting it on
            // the building rather than on this projectile lets it keep running after the
            // projectile is destroyed below.
            collisionLiveBuild.StartCoroutine(collisionLiveBuild.LiveMinus(destroyLife));
        }
        else 
            if (whoShoot)
        {
            foreach (GameObject vehic in UnitManagerScript.allUnitsList)
            {
                if (vehic == collision.gameObject)
                {
                    collisionVeh = (Vehicle) vehic.gameObject.GetComponent(typeof(Vehicle));
                }
            }
        }
        if (explosion) Instantiate(explosion, collision.contacts[0].point, Quaternion.identity);
        Destroy(gameObject);
    }

    public virtual void bah(Collision collision)
    {
        if (explosion)
        {
            ContactPoint contact = collision.contacts[0];
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
            GameObject hitFX = (GameObject) Instantiate(explosion, contact.point, rot);
        }
    }

    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        // When detachChildren is set, children are unparented first so they are not destroyed
        // along with the projectile.
        if (detachChildren) transform.DetachChildren();
        DestroyObject(gameObject);
    }

    public virtual void Main()
    {
    }
}
