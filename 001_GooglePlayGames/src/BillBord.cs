/*
 * Turns the object every physics step to face along the camera's view.
 */
using UnityEngine;

public class BillBord : MonoBehaviour {
	
	void FixedUpdate () {
	
		transform.LookAt(transform.position+Camera.main.transform.rotation*Vector3.back,Camera.main.transform.rotation*Vector3.up);
	
	}
	
	
}
