/*
 * Advances the main tutorial a set time after its object is enabled, then hides the object; if
 * OnlyDeactivate is false, it destroys the object without advancing.
 */
using System.Collections;
using UnityEngine;

public class TutorialNextStep : MonoBehaviour {

    public TutorialManager TU;
    public bool OnlyDeactivate = true;
    public float TimeDeactive = 1.0f; //Время деактивации

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive"); 
    }

    IEnumerator CheckIfAlive() {
        // The break ends the loop after one pass, so each enabling gives exactly one delayed
        // action.
        for (; ; )
        {
            yield return new WaitForSeconds(TimeDeactive);
            if (OnlyDeactivate) {
                TU.SetTutorial();
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
            break;
        }
    }
}
