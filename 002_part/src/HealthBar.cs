/*
 * Keeps a health bar facing the screen every frame; SetHealthEnabled shows or hides it together
 * with its background and bar parts.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HealthBar : MonoBehaviour
{
    public GameObject healthBar;

    public GameObject background;

    public virtual void Update()
    {
        // Aiming along the camera's back vector, rather than at the camera, keeps the bar parallel
        // to the screen plane.
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }

    public virtual void SetHealthEnabled(bool enabled)
    {
        gameObject.SetActive(enabled);
        background.SetActive(enabled);
        healthBar.SetActive(enabled);
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }

    public virtual void Main()
    {
    }
}
