/*
 * Runs a repeating enemy routine. Every LevelStrong seconds it gathers the objects tagged
 * "Bulding" and counts the units tagged "enemy". With more than 50 such units it sends each idle
 * one back to BaseTrasnsform. Otherwise it starts a coroutine that goes through the enemy units
 * one at a time, LevelStrong seconds apart, and sends each idle one toward a nearby building. A
 * unit counts as idle when its Vehicle has none of commandGO, commandZahvat or commandShoot set,
 * and every order is a StartPathAI message carrying a position.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]

public class MangerBuildAI : MonoBehaviour {


	public Array BuildBlue = new Array();
	public Array BuildRed = new Array();
	public Array BuildNetral = new Array();
	public Transform BaseTrasnsform;
	public Transform BaseTrasnsform2;
	public  bool  obrabotka ;
	/// <summary>
	/// Seconds between AI passes and also the pause before each unit's order, so raising it slows
	/// the whole routine.
	/// </summary>
	public float LevelStrong = 1;
	
	// Use this for initialization
	public void  Start (){
		
		StartCoroutine ( AI() );
		
	}
	
	public IEnumerator  AI (){
		ProverkaZdaniy ();
		yield return new WaitForSeconds (LevelStrong);
		
		
		// Restarts itself by name, so a new pass begins every LevelStrong seconds even while
		// sending coroutines from earlier passes are still waiting.
		StartCoroutine("AI");
	}
	
	
	public void  ProverkaZdaniy (){
		//looking if bulding have other
		
		//arrays and destroy it
		BuildBlue.Clear ();
		BuildRed.Clear ();
		BuildNetral.Clear ();
		
		// The same tagged buildings go into all three lists, so the neutral list is non-empty
		// whenever any building exists.
		GameObject[] Bulding = GameObject.FindGameObjectsWithTag ("Bulding");
		foreach (GameObject BD in Bulding) {
			BuildNetral.Add (BD);
			BuildRed.Add (BD);
			BuildBlue.Add (BD);
			
		} 
		
		
		//looking if this is strong enemy and retrit
		
		
		
		
		
		
		GameObject[] enemyz = GameObject.FindGameObjectsWithTag ("enemy");
		
		// Above 50 units only idle ones are pulled back; units already under a command keep it.
		if (enemyz.Length>50) {
		    foreach (GameObject az in enemyz) {
			   
			   if(!((Vehicle)az.GetComponent(typeof(Vehicle))).commandGO && !((Vehicle)az.GetComponent(typeof(Vehicle))).commandZahvat && !((Vehicle)az.GetComponent(typeof(Vehicle))).commandShoot)az.SendMessage ("StartPathAI" ,BaseTrasnsform.position );
                 }
		
		}
		else {
		
		
			 
			//looking if we have building then attack player
			if (BuildNetral.length >0 ) StartCoroutine(OtpravkaUnitNetral());
			else if (BuildRed.length >0) StartCoroutine(OtpravkaUnitRed());
		}
	}
	
	public IEnumerator  OtpravkaUnitNetral (){
		
		GameObject[] units = GameObject.FindGameObjectsWithTag("enemy");   
		int count = 0 ;
		if (BuildNetral.length>0 && units.Length>0){
		GameObject  BuildNetralMinDist = null;
		// Distances are kept truncated to int. A first building at 12.9 sets dist to 12, so a
		// later one at 12.4 is not taken even though it is nearer.
		int dist = 10000;
		GameObject lastObject = null;
		  foreach (GameObject ue in units) {
		     if (ue) {
		           // The wait sits inside the loop, so ordering N units takes N times LevelStrong
		           // seconds.
		           yield return new WaitForSeconds (LevelStrong);
		           dist = 10000;
		           foreach (GameObject goB in BuildNetral) {
	                     if(ue!=null && goB!=null){
		                   float  newDist = Vector3.Distance(ue.transform.position,goB.transform.position);
			               // Skipping lastObject spreads consecutive units. If unit A was sent to
			               // X, unit B goes to the nearest building other than X.
			               if (newDist < dist && lastObject!=goB)
			                	  {dist = (int)newDist;
				                  
				                  BuildNetralMinDist = goB ;}
				        }
				      } 
				 
				 
				 
				     //send to minimal satation
				     if(ue!=null){
				     lastObject = BuildNetralMinDist;
				     if(!((Vehicle)ue.GetComponent(typeof(Vehicle))).commandGO && !((Vehicle)ue.GetComponent(typeof(Vehicle))).commandZahvat && !((Vehicle)ue.GetComponent(typeof(Vehicle))).commandShoot)ue.SendMessage ("StartPathAI" ,lastObject.transform.position );
				     }
				 } 
		     }    
	    } 
	 
	}
	
	/// <summary>
	/// Same nearest-building pass as OtpravkaUnitNetral, but over BuildRed.
	/// </summary>
	public IEnumerator  OtpravkaUnitRed (){
	GameObject[] units = GameObject.FindGameObjectsWithTag("enemy");   
	int count = 0 ;
	   if (BuildRed.length>0 && units.Length>0){
	   GameObject  BuildRedMinDist = null;
		int dist = 10000;
		GameObject lastObject = null;
		  foreach (GameObject ue in units) {
		     if (ue) {
		           yield return new WaitForSeconds (LevelStrong);
		            dist = 10000;
		           foreach (GameObject goB in BuildRed) {
	                     if(ue){
		                   float  newDist = Vector3.Distance(ue.transform.position,goB.transform.position);
			               if (newDist < dist && lastObject!=goB)
			                 {
			                      dist = (int)newDist;
				                  
				                  BuildRedMinDist = goB ;
				             }
				             
				        }
				      } 
				 
				 
				 
				     //send to minimal satation
				     if(ue){
				     lastObject = BuildRedMinDist;
				     if(!((Vehicle)ue.GetComponent(typeof(Vehicle))).commandGO && !((Vehicle)ue.GetComponent(typeof(Vehicle))).commandZahvat && !((Vehicle)ue.GetComponent(typeof(Vehicle))).commandShoot)ue.SendMessage ("StartPathAI" ,lastObject.transform.position );
				     }
				 } 
		     }    
	    }
	}

	public void  Main (){}
}
