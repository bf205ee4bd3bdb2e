/*
 * Runs a capture point. Every 3 seconds UnitsDist counts the "my" and "enemy" units from
 * UnitManager.allUnitsList within distanceToTarget + 10. Also every 3 seconds, Analiz lets the
 * side with more units claim the point through ZahvatZdanie. A point tagged BaseRed or BaseBlue
 * always claims for side 1 or 2. A claim runs the TimeObject countdown. When it shows "00:00" and
 * the same side claimed on the previous pass, the flag and border change, Territoria records the
 * owner, and the Zavod factory is switched on for that side.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class  TrigerStay :MonoBehaviour {

	public GameObject TimeObject;
	public int ColiderMy;
	public int ColiderEnemy;
	public int Pobeditel;
	public int Territoria;
	public Material[] Flag; 
	public Material[] Granica;
	public GameObject Zavod;
	public UnitManager UnitManagerScript;
	
	/// <summary>
	/// The gizmo sphere shows this radius, but counting reaches 10 further, so with 40 units are
	/// counted out to 50.
	/// </summary>
	public int distanceToTarget = 40;
	public GameObject FlagO;
	public GameObject GranicaO;
	public void OnDrawGizmos() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, distanceToTarget);
    }
	public void  Awake (){
	  // Stops and hides the capture timer before any counting; TimeObject must be assigned.
	  RestTimerBuild();
	  ColiderMy =0;
	  ColiderEnemy =0;
	}
	
	
	public void  Start (){
		// Needs an object named "UnitManager" with a UnitManager component.
		UnitManagerScript = (UnitManager)GameObject.Find("UnitManager").GetComponent(typeof(UnitManager));
        StartCoroutine(UnitsDist());
        StartCoroutine(Analiz());
	}
	
	public IEnumerator UnitsDist () {
		ColiderMy = 0 ;
		ColiderEnemy = 0;
			// Counts are rebuilt from zero each pass, and destroyed units are skipped by the null
			// check.
			foreach (GameObject unit in UnitManagerScript.allUnitsList){
				if (unit){
				if (unit.tag == "enemy"){
					if (Vector3.Distance(transform.position,unit.transform.position) < distanceToTarget+10){
						ColiderEnemy++;
					}
				}
				if (unit.tag == "my"){
					if (Vector3.Distance(transform.position,unit.transform.position) < distanceToTarget+10){
						ColiderMy++;
					}
				}
				}
			}
			yield return new WaitForSeconds(3);
	        StartCoroutine("UnitsDist");
			
	}
	
	public IEnumerator Analiz () {
 	   if (tag == "BaseRed"){ZahvatZdanie(1);}
 	   if (tag == "BaseBlue"){ZahvatZdanie(2);}
 	       // Example: 3 "my" against 1 "enemy" calls ZahvatZdanie(1); 2 against 2 claims for
 	       // nobody.
 	       if (ColiderMy > 0 || ColiderEnemy > 0) {
 	               if (ColiderMy != ColiderEnemy) {
 	                      OnUpdateBuild ();
 	                   }
 	       }
 	       if (ColiderMy > 0 || ColiderEnemy > 0) {
 	               // A tie resets the timer only while the point is unowned; on an owned point the
 	               // timer and Pobeditel are left as they are.
 	               if(ColiderMy == ColiderEnemy && Territoria == 0 ) {
 	                     RestTimerBuild();
 	                     Pobeditel = 0 ;
 	                   }
 	       }
 	       if (ColiderMy == 0 && ColiderEnemy == 0 && Territoria == 0  ) {
 	                      RestTimerBuild();
 	                      
 	                      Pobeditel = 0 ;
 	               }
 	      yield return new WaitForSeconds(3);
 	      StartCoroutine ("Analiz");
	}	
	
	public void  RestTimerBuild (){
		bool trueS = true ;
	// Acts only while TimeObject is active: it stops the timer, resets it and hides it.
	if (TimeObject.activeSelf == trueS){
		((timer)TimeObject.GetComponent(typeof(timer))).isTimerRunning = false ;
		((timer)TimeObject.GetComponent(typeof(timer))).ResetTimer();
		TimeObject.SetActive(false);
		}
	}
	
	
	public void  OnUpdateBuild (){
		// Side 1 is "my" and side 2 is "enemy"; Territoria and Pobeditel use the same numbers.
		if (ColiderMy > ColiderEnemy){ ZahvatZdanie(1) ;}
		if (ColiderMy < ColiderEnemy){ ZahvatZdanie(2) ;}
	}
	
	public void  ZahvatZdanie ( int kto ){
	
	// A change of claimant restarts the countdown. For example, with Pobeditel 1 and kto 2, the
	// running timer is reset and hidden, then restarted below.
	if (kto != Pobeditel ) RestTimerBuild();
	
		if (!TimeObject.activeSelf){ 
		        TimeObject.SetActive(true);
			    ((timer)TimeObject.GetComponent(typeof(timer))).isTimerRunning = true ;
			    ((timer)TimeObject.GetComponent(typeof(timer))).ResetTimer();
		}
		// Capture needs the timer to read "00:00" and the same side to have claimed on the
		// previous pass, so one side must hold the majority for the whole countdown.
		if (((timer)TimeObject.GetComponent(typeof(timer))).TimeText.text == "00:00" && Pobeditel == kto) {
			
			
			
		    ((MeshRenderer)FlagO.GetComponent(typeof(MeshRenderer))).renderer.material  = Flag[Pobeditel]  ;
		    ((MeshRenderer)GranicaO.GetComponent(typeof(MeshRenderer))).renderer.material  = Granica[Pobeditel]  ;
            Territoria = Pobeditel;
		    Zavod.SetActive(true);
		    // The factory timer is reset only if it was stopped, so a recapture does not restart a
		    // running production timer.
		    if (!((timer)Zavod.GetComponent(typeof(timer))).isTimerRunning)
		                   ((timer)Zavod.GetComponent(typeof(timer))).ResetTimer();
		    ((timer)Zavod.GetComponent(typeof(timer))).isTimerRunning = true;
		    ((CreateUnit)Zavod.GetComponent(typeof(CreateUnit))).Comanda = Territoria;
		    RestTimerBuild();
		}
		// Recorded last, so the next pass compares against this claim.
		Pobeditel = kto;
	}


	public void  Main (){}
}
