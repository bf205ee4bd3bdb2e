using UnityEngine;

public class BlockSTart : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
		
		// Stays active only when FirstStart is stored as "false".
		if(PlayerPrefs.GetString("FirstStart")=="false"){
			
			} else
			{
			
			gameObject.SetActive(false);
			
				
			}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
