/*
 * Spawns a Solders copy at this position every Tim seconds and marks each one hostile through
 * UnitSettings; Awake starts the timer.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	public GameObject Solders;
	
	public float Tim=0.5f;
	
	public float TimN=1;

	void Awake () {
		TimN=Time.time;
	}

	// Update is called once per frame
	void Update () {
		
		if(TimN+Tim<=Time.time){
			
			GameObject NewSolder=Instantiate(Solders, transform.position, Quaternion.identity) as GameObject;
			NewSolder.GetComponent<UnitSettings>().FriendlyUnit=false;
			TimN=Time.time;
		
		}
	}
}
