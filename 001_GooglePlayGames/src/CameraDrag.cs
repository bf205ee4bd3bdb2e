using UnityEngine;

public class CameraDrag : MonoBehaviour 
{
	// A position marking the origin of the dragging action in world space
	private Vector3 dragOrigin;
	// The last measured translation
	private Vector3 translate;
	
	public float dragSpeed = 2;
	public float touchModifier = 1;
	private bool isSwipe;
	
	private Vector2 startPos;
	private float startTime;
	
	void Update() 
	{
		// Only the first touch drives the camera. With no touch, nothing moves.
		if(Input.touchCount == 0)
			return;

		Touch touch = Input.touches[0];

		switch(touch.phase) 
		{
			case TouchPhase.Began:
				isSwipe = true;
				startPos = touch.position;
				startTime = Time.time;
			break;
			
			case TouchPhase.Moved:
				// We don't care whether the finger has moved or not, just create the translation
				translate = -new Vector3(touch.deltaPosition.x / touchModifier * Time.deltaTime, 0, 0);
			
				// Move the camera
				camera.transform.position += translate;
			break;
			
			case TouchPhase.Ended:
				// The Ended phase does nothing with the swipe flag or the stored start values.
				if(isSwipe) {
			}
			break; 
		}
	}
}
