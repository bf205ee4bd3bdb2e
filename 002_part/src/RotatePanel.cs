using UnityEngine;

[System.Serializable]
public class  RotatePanel : MonoBehaviour {


	public void  Awake (){
		
		int angle = 90 ;
	
	    Quaternion _startRotation = transform.rotation;
	    // 90 is written into the quaternion's raw y component, not as an Euler angle in degrees.
	    _startRotation.y = angle ;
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
