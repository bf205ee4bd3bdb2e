using UnityEngine;

[System.Serializable]
public class  RotatePanel : MonoBehaviour {


	public void  Awake (){
		
		int angle = 90 ;
	
	    Quaternion _startRotation = transform.rotation;
	    // The turn about y is set to 90 degrees; the turns about x and z are kept.
	    _startRotation = Quaternion.Euler(_startRotation.eulerAngles.x, angle, _startRotation.eulerAngles.z);
	    transform.rotation = _startRotation;
	}
	// Use this for initialization
	public void  Start (){
		
		
		
	}

	// Update is called once per frame
	public void  Update (){
		
		
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	
		

	public void  Main (){}
}
