using UnityEngine;
using System;

public class EnemyAbility : MonoBehaviour {

    private bool have = false;
    private int fractLevel;

    void Start()
    {
        // The faction level is read once in Start. Later level changes are not picked up.
        fractLevel = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>().LevelFraction;
    }

    void OnTriggerExit (Collider other) 
    {
        int chance = UnityEngine.Random.Range(0, 100);
        // chance is fixed at 11, so the 30 check always passes.
        chance = 11;
        if (other.gameObject.layer == 9 && other.gameObject.tag == "enemy" && chance < 30 && have == false)
        {
            have = true;
            // Random.Range with ints excludes the upper bound, so roll is 0 to 99. Values 31 to 99,
            // or too low a faction level, grant nothing.
            int roll = UnityEngine.Random.Range(0, 100);
            if (roll >= 00 && roll <= 10)
            {
                if (fractLevel > 3)
                {
                    other.gameObject.SendMessage("SetAbility", 1);
                }
            }
            if (roll >= 11 && roll <= 20)
            {
                if (fractLevel > 5)
                {
                    other.gameObject.SendMessage("SetAbility", 2);
                }
            }
            if (roll >= 21 && roll <= 30)
            {
                if (fractLevel > 10)
                {
                    other.gameObject.SendMessage("SetAbility", 3);
                }
            }
            // The pickup is destroyed whether or not an ability was granted.
            Destroy(gameObject);

        }
	}
}
