/*
 * While the left mouse button is held over the radar camera's screen area, casts a ray from that
 * camera up to 1000 units. A hit strictly inside the X range 50–350 and the Z range 70–700 moves
 * ObjectMove to the hit's X and Z and keeps its height. The same hit puts target exactly at the
 * hit point. The radar camera is found by the "Radar" tag at start.
 */
using UnityEngine;

[System.Serializable]
public class  PerehodPoKarte : MonoBehaviour {

	// Public properties
	public  Camera radar ;
	public  GameObject ObjectMove;
	public float mouseMoveXMax = 350.0f ;
    public float mouseMoveZMax = 700.0f ;        
    public float mouseMoveXMin = 50.0f ;
    public float mouseMoveZMin = 70.0f ;
	public GameObject target;
	
	
	// Use this for initialization 
	public void  Start (){
		// Needs an object tagged "Radar" that has a camera; without one, Update fails on radar.
		radar = GameObject.FindGameObjectWithTag("Radar").camera;
		
	}

	// Update is called once per frame
	public void  Update (){
	  if(Input.GetMouseButton(0)){
	    if (radar.pixelRect.Contains(Input.mousePosition)) {
	        Ray  ray = radar.ScreenPointToRay(Input.mousePosition);
	        RaycastHit  hit = new RaycastHit();
	        if (Physics.Raycast(ray, out hit, 1000)) {
	            if (hit.point.x > mouseMoveXMin) {
	                if (hit.point.x < mouseMoveXMax) {
	                    if (hit.point.z > mouseMoveZMin) {
	                        if (hit.point.z < mouseMoveZMax) {
	                        
	                        
	                        Vector3 movePosition = ObjectMove.transform.position;
	                        movePosition.x = hit.point.x;
	                        movePosition.z = hit.point.z;
	                        ObjectMove.transform.position = movePosition;
	                        target.transform.position = hit.point ;
	                        }
	                   }
	               }
	           }
	       }  
	   }
	  }
	  
	}

	public void  Main (){}
}
