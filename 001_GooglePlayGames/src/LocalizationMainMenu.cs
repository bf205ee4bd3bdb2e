/*
 * Sets the main menu's five button captions in Russian or English, based on the system language,
 * and then commits them and asks Unity to unload unreferenced assets.
 */
using UnityEngine;

public class LocalizationMainMenu : MonoBehaviour {

	
	public tk2dTextMesh LCompany;
	public tk2dTextMesh LClear;

	
	public tk2dTextMesh LRandomBattle;

	
	public tk2dTextMesh LOnlaneGame;
	
	public tk2dTextMesh LNewGame;
	
	
	// Use this for initialization
	void Start () {
		// Only the enum value Russian selects Russian; any other language gets English.
		if(Application.systemLanguage.ToString() == "Russian")
		{
			RusLang();	
		}
		else{
			EngLang();
		}
		
		CommitText();
	}
	
	public void RusLang()
	{
		LCompany.text = "КОМПАНИЯ";
		LClear.text = "зачистка территории";

		
		LRandomBattle.text = "случайный бой";

		
		LOnlaneGame.text = "онлайн игра";
		
		LNewGame.text = "НОВАЯ ИГРА";
		
		
	}

	public void EngLang()
	{
		LCompany.text = "campaign map";
		LClear.text = "mopping";


		
		LRandomBattle.text = "random battle";


		
		LOnlaneGame.text = "online game";
		
		LNewGame.text = "new game";
		

	}

	void CommitText()
	{
		LCompany.Commit();
		LClear.Commit();

		LRandomBattle.Commit();

		LOnlaneGame.Commit();
		
		LNewGame.Commit();
		
		
		// Called after the commits. The AsyncOperation it returns is not awaited.
		Resources.UnloadUnusedAssets();
	}
}
