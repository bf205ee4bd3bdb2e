/*
 * Handles the Escape key on the global map. One press closes any open hero, study, action-point,
 * land-info or buy-quest window. When none is open, the same press saves the faction and returns
 * to the Main scene. Quitting the app marks the tutorial as skipped.
 */
using UnityEngine;

public class GlobalMapControl : MonoBehaviour {

	public FractionSettings PlayerFractions;
	public GUIControl GUIControl;
	// Use this for initialization
	void Start () {
		PlayerFractions = GameObject.Find("Fraction_1").GetComponent<FractionSettings>();
		GUIControl = GameObject.Find("GUIControlPanel").GetComponent<GUIControl>();
		}

	void OnApplicationQuit() {
		PlayerPrefs.SetString("SkipTutorial", "Skip");
		PlayerPrefs.Save();
	}
	// Update is called once per frame
	void Update () {
			if(Input.GetKeyUp(KeyCode.Escape)) {
			// If any one window is open, all five are closed together, so a second Escape is
			// needed to leave the map.
			if(
				GUIControl.WindowHero.activeSelf 
				|| GUIControl.WindowStudy.activeSelf 
				|| GUIControl.WindowActionPoint.activeSelf 
				|| GUIControl.DWLandInfo.WindowsLandInfo.activeSelf 
				|| GUIControl.WindowsBuy.WindowBuyQuest.activeSelf
			) {
				GUIControl.WindowHero.SetActive(false);
				GUIControl.WindowStudy.SetActive(false);
				GUIControl.WindowActionPoint.SetActive(false);
				GUIControl.DWLandInfo.WindowsLandInfo.SetActive(false);
				GUIControl.WindowsBuy.WindowBuyQuest.SetActive(false);
			} else {
				Application.LoadLevel ("Main");
				PlayerFractions.SaveGame();
				if(PlayerPrefs.GetString("SkipTutorial") != "Skip") {
					PlayerPrefs.SetString("SkipTutorial", "Skip");
					Application.LoadLevel("Main");
				}
			}
		}
	}
}
