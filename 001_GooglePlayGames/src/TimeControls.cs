/*
 * Sets game speed and camera zoom, and shows the current speed as localized text.
 */
using UnityEngine;

public class TimeControls : MonoBehaviour {

	public tk2dTextMesh SpeedText;
    public Camera MC;

    // Use this for initialization
	void Start () {
		if (Application.systemLanguage.ToString() == "Russian") 
		{
			SpeedText.text = "скорость игры "+ Time.timeScale+"x";
		}else{
			SpeedText.text = "speed of the game "+ Time.timeScale+"x";
		}
		SpeedText.Commit();
	}
	
	void SetTime(int t){
		Time.timeScale = t;
		// An argument of 15 selects 0.5x, a fraction the int parameter cannot pass directly.
		if (t == 15)
		{
			Time.timeScale = 0.5f;
		}		
		if (Application.systemLanguage.ToString() != "Russian") 
		{
			SpeedText.text = "speed of the game "+ Time.timeScale+"x";
		}else{
			SpeedText.text = "скорость игры "+ Time.timeScale+"x";
		}
		SpeedText.Commit();
	}

    void SetZoom(int zoom)
    {
        MC.orthographicSize += zoom;

        // Clamps the size to 25..80; for example, 78 plus 5 gives 83, which is stored as 80.
        if (MC.orthographicSize < 25) MC.orthographicSize = 25;
        if (MC.orthographicSize > 80) MC.orthographicSize = 80;

    }

	void OnDestroy() {
		// Restores normal speed so a changed scale does not carry over past this object's life.
		Time.timeScale = 1;
	}
}
