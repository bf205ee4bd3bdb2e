/*
 * Moves a projectile toward PositionTarget at 1.5 × speedBullet units per second. On arrival it
 * spawns Explos once and destroys itself. A zero target leaves it in place.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public int speedBullet = 20;
    public Vector3 PositionTarget;
    public Transform Explos;
    public float Damage = 10;
    public float Distance = 10;
    public bool boom;

    void Boom()
    {
        // The boom flag stops a second explosion if Boom runs again before the destroy takes
        // effect.
        if (Explos != null && boom == false)
        {
            boom = true;
            Instantiate(Explos, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }

    void Update()
    {
        if (boom == false)
        {
            // Arrival is checked before the move, so the explosion comes on the frame after the
            // bullet reaches the target.
            if (transform.position == PositionTarget)
            {
                Boom();
            }

            if (PositionTarget != Vector3.zero)
            {
                transform.position = Vector3.MoveTowards(transform.position, PositionTarget, Time.deltaTime * speedBullet * 1.5f);
            }
        }
    }
}
