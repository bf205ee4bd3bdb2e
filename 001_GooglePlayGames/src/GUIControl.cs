/*
 * Manages a set of pop-up windows whose objects are assigned in the Unity inspector. Each Show
 * method first hides every window through CloseAll and then activates one, so at most one of them
 * is open at a time. Update recomputes WINShow every frame from the visibility of three of those
 * windows. Voited opens a store page and then hides everything.
 */
using UnityEngine;

public class GUIControl : MonoBehaviour {
	
	public GameObject WindowHero;
	public GameObject WindowStudy;
	public GameObject WindowFleet;
	public GameObject WindowStudyTower;
	public GameObject WindowStudyShipTower;
	public GameObject WindowBank;
	public GameObject WindowActionPoint;

	public GameObject DialogWindowsToBank;
	public GameObject WindowsVoited;
	public GameObject WindowShip;

	public bool WINShow;


	public DialogWindowsLandInfo DWLandInfo;


	public DialogWindowsBuy WindowsBuy;


	/// <summary>
	/// Serializable lets Unity show and save these nested reference groups in the inspector, under
	/// the WindowsBuy and DWLandInfo fields.
	/// </summary>
	[System.Serializable]
	public class DialogWindowsBuy {
		public GameObject WindowBuyQuest;

		public tk2dSprite IconRes;
	}
	[System.Serializable]
	public class DialogWindowsLandInfo {
		public GameObject WindowsLandInfo;

		// Панель
		public tk2dSprite Panel_Land_Texture;
		public tk2dTextMesh Panel_Land_Name;
		public tk2dSprite Panel_Land_Icon_Mineral;
		
		// Финансы
		public tk2dTextMesh Money_InfoNalog;
		public tk2dTextMesh Money_Now; // Информация о текущих деньгах

		// Награда 
		public tk2dTextMesh Award_food;
		public tk2dTextMesh Award_energy;
		public tk2dTextMesh Award_mineral;
		public tk2dTextMesh Award_technology;
		public tk2dTextMesh Award_Money;

		// Возможности
		public tk2dSprite Abbility1;
		public tk2dSprite Abbility2;
		public tk2dSprite Abbility3;
		public tk2dSprite Abbility4;
		public tk2dSprite Abbility5;
		public tk2dSprite Abbility6;
		public tk2dSprite Abbility7;
		public tk2dSprite Abbility8;
		public tk2dSprite Abbility9;
		public tk2dSprite Abbility10;
		public tk2dSprite Abbility11;
		public tk2dSprite Abbility12;
		public tk2dSprite Abbility13;
		public tk2dSprite Abbility14;
		public tk2dSprite Abbility15;
		public tk2dSprite Abbility16;
		public tk2dSprite Abbility17;
		public tk2dSprite Abbility18;
		public tk2dSprite Abbility19;
		public tk2dSprite Abbility20;
		public tk2dTextMesh LevelDifficulty;
	}


	public void ShowWindowsStudy()
	{
		// CloseAll has just deactivated the window, so the negated activeSelf is always true.
		// Calling this again while the window is open therefore keeps it open rather than toggling
		// it closed, and the same holds for every Show method here.
		CloseAll();
		WindowStudy.SetActive(!WindowStudy.activeSelf);
	}

	public void ShowWindowsFleet()
	{
		CloseAll();
		WindowFleet.SetActive(!WindowFleet.activeSelf);
	}
	public void ShowWindowsStudyTower()
	{
		CloseAll();
		WindowStudyTower.SetActive(!WindowStudyTower.activeSelf);
	}
	public void ShowWindowsStudyShipTower()
	{
		CloseAll();
		WindowStudyShipTower.SetActive(!WindowStudyShipTower.activeSelf);
	}
	public void ShowWindowsVoited()
	{
		CloseAll();
		WindowsVoited.SetActive(!WindowsVoited.activeSelf);
	}

	// Показываем окно покупки
	public void ShowWindowsBuyQuest(int ID)
	{
		CloseAll();
		WindowsBuy.WindowBuyQuest.SetActive(!WindowsBuy.WindowBuyQuest.activeSelf);
		// ID is written straight into the icon's spriteId, so it must be a valid sprite index in
		// that sprite's collection.
		WindowsBuy.IconRes.spriteId = ID;
	}

	public void ShowWindowsHero()
	{
		CloseAll();
		WindowHero.SetActive(!WindowHero.activeSelf);
	}

	public void ShowWindowsShip()
	{
		CloseAll();
		WindowShip.SetActive(!WindowShip.activeSelf);
	}

	public void ShowWindowsBank()
	{
		CloseAll();
	}

	public void ShowDWLandInfo()
	{
		CloseAll();
		DWLandInfo.WindowsLandInfo.SetActive(!DWLandInfo.WindowsLandInfo.activeSelf);
	}
	public void CloseAll()
	{
		// Every window a Show method opens is hidden here, which is what keeps them exclusive. A
		// newly added window needs its own line here too.
		WindowFleet.SetActive(false);
		WindowStudy.SetActive(false);
		WindowsVoited.SetActive(false);
		WindowShip.SetActive(false);
		WindowsBuy.WindowBuyQuest.SetActive(false);
		WindowStudyShipTower.SetActive(false);
		WindowStudyTower.SetActive(false);
		WindowHero.SetActive(false);
		DWLandInfo.WindowsLandInfo.SetActive(false);
	}


	public void Voited()
	{
		// Opens the URL outside the game, then hides the windows.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
		CloseAll();
	}


	void Update()
	{

		// Reset every frame and set only by the Study, Hero and land-info windows, so other open
		// windows leave it false.
		WINShow = false;
		if(WindowStudy.activeSelf)
			WINShow = true;

		if(WindowHero.activeSelf)
			WINShow = true;

		if(DWLandInfo.WindowsLandInfo.activeSelf)
			WINShow = true;

	}
}
