/*
 * Plays run clips on this object's Animation component, but only when no clip is playing, so a
 * clip already running is not cut off.
 */
using System;

[Serializable]
public class UnitAnimation : UnityEngine.MonoBehaviour
{
    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    private UnityEngine.Vector3 moveDirection = UnityEngine.Vector3.zero;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void AnimationRunFire()
    {
        if (!animation.isPlaying)
            animation.Play("Run_Rifle_1N");
    }

    public virtual void AnimationRun()
    {
        // The idle clip is stopped first; otherwise isPlaying stays true and the run clip below
        // never starts.
        if (animation.IsPlaying("Idle_1Stand"))
        {
            animation.Stop();
            UnityEngine.Debug.Log("Anim");
        }

        if (!animation.isPlaying)
            animation.Play("Run_Idle_1N");
    }

    public virtual void Main()
    {
    }
}
