/*
 * Initializes Unity Ads on start with precaching on and test mode off, or logs unsupported
 * platforms.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {
	
	void Awake (){
	
		InitAds();
	
	}

	void  InitAds(){
		
		
		if (!Advertisement.isSupported) {
			
			Debug.Log("Platform not supported");
		
		} else {
			
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
			
		}
	}

}
