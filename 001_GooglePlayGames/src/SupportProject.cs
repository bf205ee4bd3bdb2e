/*
 * Shows a localized thank-you window and, once per id, adds stored bonus amounts plus fixed extra
 * resources to the saved player totals. Awake does all the work: it picks the text by system
 * language, reads the bonus and total values from PlayerPrefs, then either grants the reward and
 * marks it or hides the window. OffWindows closes the window afterwards.
 */
using UnityEngine;

public class SupportProject : MonoBehaviour {
	
	public GameObject WindowSupport;
	public tk2dTextMesh THead;
	public tk2dTextMesh TDescript;
	public int id;
   
	void Awake() {
		if (Application.systemLanguage.ToString() == "Russian")
		{
			THead.text = "Поддержка проекта" ;
			THead.Commit();
			TDescript.text = "Командир спасибо за вливание ваших средств в развитие нашей экономики, в знак нашей преданности мы присылаем Вам ресурсов. Мы будем и дальше развивать страну с Вашей помощью. " ;
			TDescript.Commit();
		}else{
			THead.text = "Support the project " ;
			THead.Commit();
			TDescript.text = "Command thank you for your infusion of funds into the development of our economy, as a sign of our commitment, we send you resources. We will continue to develop the country with your help." ;
			TDescript.Commit();
		}

        int AddPlayerMoney = (int)PlayerPrefs.GetInt("AddPlayerGold", 0);
        int AddPlayerMinerall = (int)PlayerPrefs.GetInt("AddPlayerMineral", 0);			
        int AddPlayerTechnologyy = (int)PlayerPrefs.GetInt("AddPlayerTechnology", 0);

        float _mineral = PlayerPrefs.GetFloat("ST_ID1mineral", 0);
        float _technology = PlayerPrefs.GetFloat("ST_ID1technology", 0);
        float _money = PlayerPrefs.GetFloat("ST_ID1money", 0);

        // The grant runs only if this id has no "true" flag and the gold bonus is positive; for
        // example, a mineral total of 500 with a bonus of 200 becomes 10700.
        if (PlayerPrefs.GetString("Game_Support_" + id.ToString(), "false") == "false" && AddPlayerMoney > 0)
        {
            PlayerPrefs.SetFloat("ST_ID1mineral", _mineral + AddPlayerMinerall + 10000);
            PlayerPrefs.SetFloat("ST_ID1technology", _technology + AddPlayerTechnologyy + 3000);
            PlayerPrefs.SetFloat("ST_ID1money", _money + AddPlayerMoney + 1000);
            // Once this flag is set, later loads with the same id skip the grant and hide the
            // window instead.
            PlayerPrefs.SetString("Game_Support_" + id.ToString(), "true");
        }else{
        WindowSupport.SetActive(false);	
        }
		
	}
	
	public void OffWindows() {
		WindowSupport.SetActive(false);
	}
	
	
	
}
