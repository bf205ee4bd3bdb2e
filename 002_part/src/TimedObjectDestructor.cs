/*
 * Destroys its GameObject timeOut seconds after Awake, one second by default; with detachChildren
 * set, children are unparented first so they outlive it.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut;
    public bool detachChildren;

    public TimedObjectDestructor()
    {
        timeOut = 1f;
    }

    public virtual void Awake()
    {
        Invoke("DestroyNow", this.timeOut);
    }

    public virtual void DestroyNow()
    {
        if (detachChildren)
        {
            base.transform.DetachChildren();
        }
        DestroyObject(base.gameObject);
    }

    public virtual void Main()
    {
    }
}
