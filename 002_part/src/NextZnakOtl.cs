/*
 * Shows the rank material Znaki[zvanie], starting at index 0. NextZvanie raises the rank up to
 * index 8, so Znaki needs at least nine entries.
 */
using UnityEngine;
[System.Serializable]

public class NextZnakOtl : MonoBehaviour {
	public Material[] Znaki;
	public int zvanie ;
	
	// Use this for initialization
	public void  Start (){
		zvanie = 0;
		((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).renderer.material  = Znaki[zvanie];
		
	}
	
	public void  NextZvanie (){
	    if (zvanie != 8) {
	        zvanie ++ ;
	        ((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).renderer.material  = Znaki[zvanie];
	    }
	}


	public void  Main (){}
}
