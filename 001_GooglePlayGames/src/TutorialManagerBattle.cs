/*
 * Runs the battle tutorial as a chain of hint pairs and holds back enemy waves until it ends or
 * has been skipped before. Start acts only in the scene named "Tutorial": with the saved skip flag
 * it hides all hints and enables WE at once, otherwise it starts from TB1_1. Each GetTutorial call
 * hides every hint, shows the pair for ID_Tutorial, sets the next id and may pause or resume time.
 * SetTutorial, called by TutorialNextStepBattle, forwards to it until the flag is saved.
 */
using UnityEngine;

public class TutorialManagerBattle : MonoBehaviour
{
    public WaveEnemy WE;
   
    public GameObject T1_1, T1_1_a;
    public GameObject T1_2, T1_2_a;
    public GameObject T1_3, T1_3_a;
    public GameObject T1_4, T1_4_a;
    public GameObject T1_5, T1_5_a;
    public GameObject T1_6, T1_6_a;
    public GameObject T1_7, T1_7_a;
    public GameObject T1_8, T1_8_a;
    public GameObject T1_9, T1_9_a;
    public GameObject T1_10, T1_10_a;
    public GameObject T1_11, T1_11_a;
    public GameObject T1_12, T1_12_a;
    public GameObject T1_13, T1_13_a;
    public GameObject T1_14, T1_14_a;
    
    /// <summary>
    /// Progress is kept only in this field and not saved, so each run of the scene starts from
    /// TB1_1.
    /// </summary>
    public string ID_Tutorial = "TB1_1";

    void Start()
    {
        if (Application.loadedLevelName == "Tutorial")
        {
            if (PlayerPrefs.GetString("SkipTutorialBattle") == "Skip")
            {
                OffAllTutorial();
                WE.enabled = true;
            }
            else {
                ID_Tutorial = "TB1_1";
                StartTutorial();
            }            
        }
    }

   
    public void OffAllTutorial()
    {
        T1_1.SetActive(false);
        T1_1_a.SetActive(false);
        T1_2.SetActive(false);
        T1_2_a.SetActive(false);
        T1_3.SetActive(false);
        T1_3_a.SetActive(false);
        T1_4.SetActive(false);
        T1_4_a.SetActive(false);
        T1_5.SetActive(false);
        T1_5_a.SetActive(false);
        T1_6.SetActive(false);
        T1_6_a.SetActive(false);
        T1_7.SetActive(false);
        T1_7_a.SetActive(false);
        T1_8.SetActive(false);
        T1_8_a.SetActive(false);
        T1_9.SetActive(false);
        T1_9_a.SetActive(false);
        T1_10.SetActive(false);
        T1_10_a.SetActive(false);
        T1_11.SetActive(false);
        T1_11_a.SetActive(false);
        T1_12.SetActive(false);
        T1_12_a.SetActive(false);
        T1_13.SetActive(false);
        T1_13_a.SetActive(false);
        T1_14.SetActive(false);
        T1_14_a.SetActive(false);       
    }

    /// <summary>
    /// As in the main tutorial, the switch uses the ID_Tutorial field and ignores ID_T.
    /// </summary>
    public void GetTutorial(string ID_T)
    {
        OffAllTutorial();
        GetComponent<AudioSource>().Play();
        // Starting from TB1_1, the order is TB1_1, TB1_2, TB1_3, TB1_4, TB1_5, TB1_6, TB1_8,
        // TB1_7, then TB1_15, which finishes; steps 9 to 14 are shown only if ID_Tutorial is set
        // to them directly.
        switch (ID_Tutorial)
        {
            case "TB1_1":
                T1_1.SetActive(true);
                T1_1_a.SetActive(true);
                ID_Tutorial = "TB1_2";
                // Pauses the game while the first hint is up. WaitForSeconds uses scaled time, so
                // advancing from here needs a call that does not wait on scaled time.
                Time.timeScale = 0f;
                break;
            case "TB1_2":
                T1_2.SetActive(true);
                T1_2_a.SetActive(true);
                ID_Tutorial = "TB1_3";
                // Time resumes as soon as the second step appears, so the first hint is the only
                // one that holds the game paused early on.
                Time.timeScale = 1f;
                break;
            case "TB1_3":
                T1_3.SetActive(true);
                T1_3_a.SetActive(true);
                ID_Tutorial = "TB1_4";
                break;
            case "TB1_4":
                T1_4.SetActive(true);
                T1_4_a.SetActive(true);
                ID_Tutorial = "TB1_5";
                break;
            case "TB1_5":
                T1_5.SetActive(true);
                T1_5_a.SetActive(true);
                ID_Tutorial = "TB1_6";
                break;
            case "TB1_6":
                T1_6.SetActive(true);
                T1_6_a.SetActive(true);
                ID_Tutorial = "TB1_8";
                break;
            case "TB1_7":
                T1_7.SetActive(true);
                T1_7_a.SetActive(true);
                ID_Tutorial = "TB1_15";
                // TB1_7 pauses again, and time stays at 0 until TB1_15 runs.
                Time.timeScale = 0f;
                break;
            case "TB1_8":
                T1_8.SetActive(true);
                T1_8_a.SetActive(true);
                ID_Tutorial = "TB1_7";
                break;
            case "TB1_9":
                T1_9.SetActive(true);
                T1_9_a.SetActive(true);
                ID_Tutorial = "TB1_10";
                break;
            case "TB1_10":
                T1_10.SetActive(true);
                T1_10_a.SetActive(true);
                ID_Tutorial = "TB1_11";
                break;
            case "TB1_11":
                T1_11.SetActive(true);
                T1_11_a.SetActive(true);
                ID_Tutorial = "TB1_12";
                break;
            case "TB1_12":
                T1_12.SetActive(true);
                T1_12_a.SetActive(true);
                ID_Tutorial = "TB1_13";
                break;
            case "TB1_13":
                T1_13.SetActive(true);
                T1_13_a.SetActive(true);
                ID_Tutorial = "TB1_14";
                break;
            case "TB1_14":
                T1_14.SetActive(true);
                T1_14_a.SetActive(true);
                ID_Tutorial = "TB1_15";
                break;
            case "TB1_15":
                // Saving the flag makes SetTutorial ignore further calls and lets later Start
                // calls go straight to the waves.
                PlayerPrefs.SetString("SkipTutorialBattle", "Skip");
                Time.timeScale = 1f;
                // WE is turned on after time resumes, so the waves begin at normal speed.
                WE.enabled = true;
                break;
        }

    }

    /// <summary>
    /// Resets to the first step before showing it, so any call restarts the chain from TB1_1.
    /// </summary>
    public void StartTutorial() {
        ID_Tutorial = "TB1_1";
        SetTutorial();
    }

    public void SetTutorial()
    {
        if (PlayerPrefs.GetString("SkipTutorialBattle") != "Skip")
        {
            GetTutorial(ID_Tutorial);
        }
    }
}
