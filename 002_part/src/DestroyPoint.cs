/*
 * Removes its game object one second after the object awakes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyPoint : MonoBehaviour
{
    public virtual void Awake()
    {
        Destroy(gameObject, 1f);
    }

    public virtual void Main()
    {
    }
}
