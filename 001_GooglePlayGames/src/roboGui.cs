/*
 * Shows or hides the object through its material alpha, following sliders.roboGui. Hidden sets
 * alpha to 0, and shown sets it to a, which follows sliders.opacity while shown.
 */
using UnityEngine;

public class roboGui : MonoBehaviour {
	
	
	float a=1;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(sliders.roboGui==true){
		
		if(renderer.material.color.a==0)renderer.material.color = new Color(1,1,1,1*a);
			
		
		}
		if(sliders.roboGui==false){
		
		if(renderer.material.color.a==1*a)renderer.material.color = new Color(1,1,1,0);
			
		
		}
		
		if(a!=sliders.opacity && sliders.roboGui==true){
			
			a=sliders.opacity;
			
			renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,1*a);
		
			}
	
	}
}
