/*
 * Keeps three counters in PlayerPrefs and posts four scores to Google Play Games leaderboards
 * through Unity's Social API. Awake restores the counters, and Start activates the platform and
 * signs in. PostLeaderBoard runs only after sign-in, either from the sign-in callback or at once
 * if already signed in. It rebuilds each score from PlayerPrefs keys written elsewhere, so the
 * Army and PowerHero scores come from research counts and hero levels rather than from the
 * increment methods.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlay : MonoBehaviour {

    public int incrementalCount = 5;
	private string leaderboard_Strateg = "YOUR_LEADERBOARD_ID_STRATEG";
	private string leaderboard_Winner = "YOUR_LEADERBOARD_ID_WINNER";
	private string leaderboard_Army = "YOUR_LEADERBOARD_ID_ARMY";
	private string leaderboard_PowerHero = "YOUR_LEADERBOARD_ID_POWERHERO";
	private string achievement = "Your unique achievement id";
	private string incremental = "Your unique achievement id";

	public int StrategCount = 0;
	public int WinnerCount = 0;
	public int ArmyCount = 0;
	public int PowerHero = 0;

	void Awake()
	{
		Load();
	}

	private void Save()
	{
		PlayerPrefs.SetInt("StrategCount", StrategCount);
		PlayerPrefs.SetInt("WinnerCount", WinnerCount);
		PlayerPrefs.SetInt("ArmyCount", ArmyCount);
	}
	/// <summary>
	/// Each stored value falls back to the field's current value, which is 0 unless set in the
	/// Inspector; PowerHero is never stored.
	/// </summary>
	private void Load()
	{
		StrategCount = PlayerPrefs.GetInt("StrategCount", StrategCount);
		WinnerCount = PlayerPrefs.GetInt("WinnerCount", WinnerCount);
		ArmyCount = PlayerPrefs.GetInt("ArmyCount", ArmyCount);
	}
	public void StrategCountInc()
	{
		StrategCount++;
		Save ();
	}
	public void WinnerCountInc()
	{
		WinnerCount++;
		Save ();
	}
	public void ArmyCountInc()
	{
		ArmyCount++;
		Save ();
	}

    void Start() 
    {
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Attempt to sign in; the scores are posted once signed in, by the callback or at once
        if(!Social.localUser.authenticated)
        Social.localUser.Authenticate((bool success) =>
        {
            // handle success or failure
	        if (success)
	        {
	            Debug.Log("You've successfully logged in");
	            PostLeaderBoard();
	        }
	        else
	        {
	            Debug.Log("Login failed for some reason");
	        }
        });
        else {
				PostLeaderBoard() ;
			}
    }

	//показать список лидеров
	public void ShowLeaderBoard() {
		Social.ShowLeaderboardUI();
	}
	//запись в список лидеров
	public void PostLeaderBoard() {
		// The Army score is reset and then summed over nine research counters, with each missing
		// key adding 0; the value that ArmyCountInc built is replaced here.
		ArmyCount = 0;
		ArmyCount += PlayerPrefs.GetInt("Structuring_0_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_1_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_2_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_4_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_5_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_10_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_12_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_13_ResearchCount",0);
		ArmyCount += PlayerPrefs.GetInt("Structuring_14_ResearchCount",0);

		WinnerCount = PlayerPrefs.GetInt("WinnerCount", WinnerCount);

		// The strategy score comes from a separate key and keeps the current StrategCount if that
		// key is absent.
		StrategCount = PlayerPrefs.GetInt("ST_ID1PointFractionAll", StrategCount);

		PowerHero = 0;
		// PowerHero is the sum of five hero levels; with all five at 1 the score is 5.
		PowerHero = PlayerPrefs.GetInt("HP_Hero_level",0);
		PowerHero += PlayerPrefs.GetInt("Damage_Hero_level",0);
		PowerHero += PlayerPrefs.GetInt("AtackRange_Hero_level",0);
		PowerHero += PlayerPrefs.GetInt("TimeRech_Hero_level",0);
		PowerHero += PlayerPrefs.GetInt("Speed_Hero_level",0);

		// Each report checks authentication again because PostLeaderBoard is public and can be
		// called without sign-in; the callbacks ignore the result.
		if(Social.localUser.authenticated) {
			Social.ReportScore(StrategCount, leaderboard_Strateg, (bool success) => {
			if (success) {
        	}
     		});	
		}
		if(Social.localUser.authenticated) {
			Social.ReportScore(WinnerCount, leaderboard_Winner, (bool success) => {
			if (success) {
	        	}
	     	});
		}
		if(Social.localUser.authenticated) {
			Social.ReportScore(ArmyCount, leaderboard_Army, (bool success) => {
			if (success) {
			    }
			});
		}
		if(Social.localUser.authenticated) {
			Social.ReportScore(PowerHero, leaderboard_PowerHero, (bool success) => {
				if (success) {
				}
			});
		}
	}
}
