/*
 * Keeps the material alpha at 0.65 times sliders.opacity, set in Awake and applied again when
 * opacity changes; opacity 0.5 gives alpha 0.325.
 */
using UnityEngine;

public class transparency : MonoBehaviour {
	
	float a=1;
	
	void Awake () {
	
		a=sliders.opacity;
			renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,0.65f*a);
	
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(a!=sliders.opacity){
			
			a=sliders.opacity;
			
			renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,0.65f*a);
		
			}
	}
}
