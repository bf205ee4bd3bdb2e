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
        // Full health. The bar scale in LiveMinus divides by this same 5000.
        Live = 5000;
    }

    public virtual void Awake()
    {
        // Fire starts inactive because its state later guards the destruction sequence.
        Fire.SetActive(false);
    }

    public virtual void Start()
    {
        healthBar = (GameObject) Instantiate(healthBarPrefab, transform.position, Quaternion.identity);
        // Parented so the bar follows the base, then raised 30 units above it.
        healthBar.transform.parent = gameObject.transform;
        float height = healthBar.transform.position.y + 30;
        Vector3 ref_pos = healthBar.transform.position;
        ref_pos.y = height;
        healthBar.transform.position = ref_pos;
        ((HealthBar) healthBar.GetComponent(typeof(HealthBar))).SetHealthEnabled(true);
    }

    public virtual IEnumerator LiveMinus(int minus)
    {
        Live -= minus;
        // Bar width tracks health: Live 4000 gives scale 0.8. It goes negative once Live drops
        // below 0.
        float newx = Live / 5000f;
        Vector3 ref_localScale = healthBar.transform.localScale;
        ref_localScale.x = newx;
        healthBar.transform.localScale = ref_localScale;
        // Triggers only below zero, so exactly 0 does not count. Once Fire is active, further hits
        // never restart the sequence.
        if (Live < 0 && !Fire.activeSelf)
        {
            // When the red base falls, the camera moves over it in x and z and keeps its height.
            if (tag == "BaseRedBuild")
            {
                float ref_x = transform.position.x;
                Vector3 ref_position = Camera.mainCamera.transform.position;
                ref_position.x = ref_x;
                Camera.mainCamera.transform.position = ref_position;
                float ref_z = transform.position.z;
                Vector3 ref_position2 = Camera.mainCamera.transform.position;
                ref_position2.z = ref_z;
                Camera.mainCamera.transform.position = ref_position2;
            }
            Fire.SetActive(true);
            Instantiate(explosion, transform.position, Quaternion.identity);
            // Loss is shown for the red base and win otherwise after 3 seconds. Scene 0 reloads 2
            // seconds later.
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
