/*
 * Lets a unit pick its own target from contact. While another collider stays in this child's
 * trigger or touches it, the parent's Vehicle is checked. If AutoChangeTarget is on and the
 * Vehicle has no target, the other object becomes the target when it is on the opposing side:
 * "enemy" for a "my" unit, "my" for an "enemy" unit. Since a target is set only while none is
 * held, the first opposing contact keeps the target until something clears it. The object must
 * have a parent with a Vehicle.
 */
using UnityEngine;

[System.Serializable]
public class  TargetChange : MonoBehaviour {
	
	/// <summary>
	/// Holds the last AutoChangeTarget value read from the parent.
	/// </summary>
	public bool targetchange;


	public void OnTriggerStay (Collider collision ) {	
	    targetchange = ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).AutoChangeTarget;
	    bool trueS = true ;
	 	if (targetchange == trueS ){
		      if (transform.parent.gameObject.tag == "my"){
		         if (((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target == null) {
		               if (collision.gameObject.tag == "enemy"){
			               ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target = collision.gameObject;}
			       }
			   }
		      if (transform.parent.gameObject.tag == "enemy"){
		         if (((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target == null) {
		               if (collision.gameObject.tag == "my"){
			               ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target = collision.gameObject;}
			       }
			   }
		        
		    } 

	  
	
}

/// <summary>
/// Same rule as OnTriggerStay for solid contacts; collision.collider is the other object's
/// collider.
/// </summary>
public void OnCollisionStay (Collision collision ) {	
    Collider mycol = collision.collider ;
	targetchange = ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).AutoChangeTarget;
 	bool trueS = true ;
 	if (targetchange == trueS ){
	      if (transform.parent.gameObject.tag == "my"){
	         if (((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target == null) {
	               if (mycol.gameObject.tag == "enemy"){
		               ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target = mycol.gameObject;}
		       }
		   }
	      if (transform.parent.gameObject.tag == "enemy"){
	         if (((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target == null) {
	               if (mycol.gameObject.tag == "my"){
		               ((Vehicle)transform.parent.gameObject.GetComponent(typeof(Vehicle))).target = mycol.gameObject;}
		       }
		   }
	        
	    }    
	
}
	public void  Main (){}
}
