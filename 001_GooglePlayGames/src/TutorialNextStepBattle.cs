/*
 * Works like the main tutorial's timed step, but calls the battle tutorial's SetTutorial after
 * TimeDeactive seconds.
 */
using System.Collections;
using UnityEngine;

public class TutorialNextStepBattle : MonoBehaviour
{

    public TutorialManagerBattle TU;
    public bool OnlyDeactivate = true;
    public float TimeDeactive = 1.0f; //Время деактивации

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        for (; ; )
        {
            // WaitForSeconds uses scaled time, so while a step has set Time.timeScale to 0, this
            // wait does not finish.
            yield return new WaitForSeconds(TimeDeactive);
            if (OnlyDeactivate)
            {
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
