/*
 * Tracks a base building's hit points. Start attaches a health bar 30 units above the building.
 * The first time Live drops below zero, LiveMinus lights Fire and spawns an explosion. Three
 * seconds later it shows Lost for the red base and Win otherwise, and two seconds after that it
 * loads scene 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LiveBuild : MonoBehaviour
{
    public int Live;

    public GameObject explosion;

    public GameObject Fire;

    public GameObject Lost;

    public GameObject Win;

    public GameObject healthBarPrefab;

    private GameObject healthBar;

    public LiveBuild()
    {
        Live = 5000;
    }

    public virtual void Awake()
    {
        // Fire also acts as the already-destroyed flag in LiveMinus, so it has to start inactive.
        Fire.SetActive(false);
    }

    public virtual void Start()
    {
        healthBar = (GameObject) Instantiate(healthBarPrefab, transform.position, Quaternion.identity);
        healthBar.transform.parent = gameObject.transform;
        Vector3 position = healthBar.transform.position;
        position.y = healthBar.transform.position.y + 30;
        healthBar.transform.position = position;
        ((HealthBar) healthBar.GetComponent(typeof(HealthBar))).SetHealthEnabled(true);
    }

    public virtual IEnumerator LiveMinus(int minus)
    {
        Live -= minus;
        Vector3 scale = healthBar.transform.localScale;
        // The bar's width is Live divided by 5000, so 4995 after one 5-point hit gives 0.999. Once
        // Live is negative the scale turns negative.
        scale.x = Live / 5000f;
        healthBar.transform.localScale = scale;
        // Later hits still lower Live and rescale the bar, but the active Fire blocks a second
        // end-of-game sequence.
        if (Live < 0 && !Fire.activeSelf)
        {
            if (tag == "BaseRedBuild")
            {
                Vector3 cameraPosition = Camera.mainCamera.transform.position;
                cameraPosition.x = transform.position.x;
                Camera.mainCamera.transform.position = cameraPosition;
                cameraPosition = Camera.mainCamera.transform.position;
                cameraPosition.z = transform.position.z;
                Camera.mainCamera.transform.position = cameraPosition;
            }
            Fire.SetActive(true);
            Instantiate(explosion, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(3);
            if (tag == "BaseRedBuild") Lost.SetActive(true);
    else Win.SetActive(true);
            yield return new WaitForSeconds(2);
            Application.LoadLevel(0);
        }
    }

    public virtual void Main()
    {
    }
}
