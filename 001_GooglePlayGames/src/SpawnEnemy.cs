/*
 * Holds an array of spawn objects; Start and Update do nothing.
 */
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
    public GameObject[] spawn;

    void Start ()
    {
    }
    void Update ()
    {
    }
}
