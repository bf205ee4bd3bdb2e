/*
 * An empty MonoBehaviour that only imports the Unity Advertisements namespace.
 */
using UnityEngine;


using UnityEngine.Advertisements;

public class UnityAdsSample : MonoBehaviour
{
   
}
