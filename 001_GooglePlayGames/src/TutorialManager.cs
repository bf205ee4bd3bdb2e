/*
 * Steps the main tutorial through pairs of hint objects and saves both progress and the skip
 * choice in PlayerPrefs. Start either hides everything, when skipping was chosen, or resumes at
 * the saved step. Each GetTutorial call hides all hints, shows the pair for the current
 * ID_Tutorial and advances it. SetTutorial is the entry used by TutorialNextStep, and it does
 * nothing once the skip flag is stored. Reaching T1_12 stores that flag for good.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{

    public GUIControlPanel GUIControlPanel;
    public GUIControl GUIC;
    public FractionSettings PlayerFractions;
    public LandPartSettings SelectedLandSettings;

    public SelectMapPart SMP;
    public tk2dSprite SelectedLand;
    public GameObject ButtonSkip;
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
    /// <summary>
    /// Id of the step that GetTutorial shows next; that call advances it, not the caller.
    /// </summary>
    public string ID_Tutorial = "T1_1";

    void Start() {
        if (PlayerPrefs.GetString("SkipTutorial") == "Skip")
        {
            OffAllTutorial();
        }
        else {
            // After the first run the saved step is used, so a restart shows again the step that
            // was on screen when the game closed.
            if (PlayerPrefs.GetString("FirstStartTutorial") == "false")
            {
                ID_Tutorial = PlayerPrefs.GetString("TutorialStep");
            }
            else {
                ID_Tutorial = "T1_1";
            }
            GetTutorial(ID_Tutorial);
            // Written after the first GetTutorial call so that later starts take the resume path.
            PlayerPrefs.SetString("FirstStartTutorial", "false");
        }

    }
    void SkipTutorialFull()
    {
        OffAllTutorial();
        PlayerPrefs.SetString("SkipTutorial", "Skip");
    }

    void SkipTutorial() {
        OffAllTutorial();
        PlayerPrefs.SetString("SkipTutorial", "Skip");
    }

    /// <summary>
    /// Every step hides all 22 objects first, so only the pair chosen afterwards stays visible.
    /// </summary>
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
    }

    /// <summary>
    /// The switch reads the ID_Tutorial field, not ID_T, so the argument has no effect on which
    /// step is shown.
    /// </summary>
    public void GetTutorial(string ID_T)
    {       
        OffAllTutorial();
        GetComponent<AudioSource>().Play();
        // Saved before the switch advances the id, so the stored value is the step now being
        // shown.
        PlayerPrefs.SetString("TutorialStep", ID_Tutorial);

        // Starting from T1_1, the chain runs T1_1, T1_2, T1_3, T1_4, T1_5, T1_10, then T1_12,
        // which ends the tutorial; T1_10 also closes the open GUI windows first.
        switch (ID_Tutorial)
        {
            case "T1_1":
                T1_1.SetActive(true);
                T1_1_a.SetActive(true);
                ID_Tutorial = "T1_2";
                break;
            case "T1_2":
                T1_2.SetActive(true);
                T1_2_a.SetActive(true);
                ID_Tutorial = "T1_3";
                break;
            case "T1_3":
                T1_3.SetActive(true);
                T1_3_a.SetActive(true);
                ID_Tutorial = "T1_4";
                break;
            case "T1_4":
                T1_4.SetActive(true);
                T1_4_a.SetActive(true);
                ID_Tutorial = "T1_5";
                break;
            case "T1_5":
                T1_5.SetActive(true);
                T1_5_a.SetActive(true);
                ID_Tutorial = "T1_10";
                break;
            case "T1_6":
                T1_6.SetActive(true);
                T1_6_a.SetActive(true);
                ID_Tutorial = "T1_7";
                break;
            case "T1_7":
                T1_7.SetActive(true);
                T1_7_a.SetActive(true);
                ID_Tutorial = "T1_8";
                break;
            case "T1_8":
                T1_8.SetActive(true);
                T1_8_a.SetActive(true);
                ID_Tutorial = "T1_9";
                break;
            case "T1_9":
                T1_9.SetActive(true);
                T1_9_a.SetActive(true);
                ID_Tutorial = "T1_10";
                break;
            case "T1_10":
                GUIC.CloseAll();
                T1_10.SetActive(true);
                T1_10_a.SetActive(true);
                ID_Tutorial = "T1_12";
                break;
            case "T1_11":
                T1_11.SetActive(true);
                T1_11_a.SetActive(true);
                ID_Tutorial = "T1_12";
                break;

            case "T1_12":
                // Ends the tutorial. ID_Tutorial stays at T1_12, but SetTutorial blocks any
                // further calls because of the skip flag.
                SkipTutorialFull();
                break;
        }
      
    }
    public void SetTutorial()
    {
        if (PlayerPrefs.GetString("SkipTutorial") != "Skip") {
            GetTutorial(ID_Tutorial);
        }
    }
}
