/*
 * Plays the attached audio once at a random pitch between 0.7 and 1.3 by default, and destroys the
 * object after explosionTime, two seconds by default.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Explosion : MonoBehaviour
{
    public float explosionTime;

    public float audioPitchRange;

    public Explosion()
    {
        explosionTime = 2f;
        audioPitchRange = 0.3f;
    }

    public virtual void Start()
    {
        Destroy(gameObject, explosionTime);
        audio.pitch = 1f + UnityEngine.Random.Range(-audioPitchRange, audioPitchRange);
        audio.Play();
    }

    public virtual void Main()
    {
    }
}
