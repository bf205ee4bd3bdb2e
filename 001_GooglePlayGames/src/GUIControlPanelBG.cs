/*
 * Drives an in-game control panel: it toggles the quest, mercenary and exit windows, pauses play
 * through Time.timeScale while the exit window is open, and shows one of two joystick objects
 * picked by an int stored in PlayerPrefs under "JoisticContorl".
 */
using UnityEngine;

public class GUIControlPanelBG : MonoBehaviour {

	public GameObject WindowsMerc;

	public GameObject WindowsExit;
	public GameObject Joy1;
	public GameObject Joy2;
	public GameObject WindowsQuest;

	void Start () 
	{
		// With no stored value, the default 0 selects Joy1; SetJoy also closes the exit window and
		// sets timeScale to 1.
		SetJoy(PlayerPrefs.GetInt("JoisticContorl", 0));
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetString("SkipTutorialBattle", "Skip");
		PlayerPrefs.Save(); 
	}

	void Update () 
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Joy1.SetActive(false);
			Joy2.SetActive(false);
			WindowsExit.SetActive(!WindowsExit.activeSelf);
			// Play stays paused exactly while the exit window is open; closing it re-shows the saved layout.
			if(!WindowsExit.activeSelf)
				SetJoy(PlayerPrefs.GetInt("JoisticContorl", 0));
			else
				Time.timeScale = 0;
		}
	}

	public void ShowQuest()
	{
		WindowsQuest.SetActive (!WindowsQuest.activeSelf);
	}

	public void ShowWindowsMerc()
	{
		WindowsMerc.SetActive (!WindowsMerc.activeSelf);
	}

	public void ShowWindowsToBank()
	{
		WindowsMerc.SetActive (false);
	}

	public void CloseAll()
	{
		WindowsMerc.SetActive (false);	
	}

	public void ShowWindowsExit()
	{
		Joy1.SetActive(false);
		Joy2.SetActive(false);

		WindowsExit.SetActive(!WindowsExit.activeSelf);
		if(!WindowsExit.activeSelf)
			Time.timeScale = 1f;
		else
			Time.timeScale = 0f;
		
		// Unlike the Escape path, this shows the saved joystick again whether the window just
		// opened or closed.
		if(PlayerPrefs.GetInt("JoisticContorl", 0) == 0)
			Joy1.SetActive(true);
		if(PlayerPrefs.GetInt("JoisticContorl", 0) == 1)
			Joy2.SetActive(true);
	}

	public void SetJoy(int n)
	{
		Joy1.SetActive(false);
		Joy2.SetActive(false);

		if(n == 0)
			Joy1.SetActive(true);
		if(n == 1)
			Joy2.SetActive(true);
		
		// Any value other than 0 or 1 leaves both joysticks hidden, yet it is still stored.
		PlayerPrefs.SetInt("JoisticContorl", n);
		WindowsExit.SetActive(false);
		Time.timeScale = 1f;
	}
}
