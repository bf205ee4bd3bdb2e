/*
 * Spins the object each frame by ten times its quaternion y difference from its grandparent, and
 * logs it.
 */
using UnityEngine;

public class pulse_rotation : MonoBehaviour {
	
	float rot;
	
	void Start(){
		
	}
	
	void Update(){
		
		rot=transform.rotation.y-transform.parent.parent.rotation.y;
		
		print(rot + " " + transform.parent.rotation.x + " " + transform.rotation.x);
		
		transform.Rotate(Vector3.forward,rot*10);
		
	}
}
