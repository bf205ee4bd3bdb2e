using UnityEngine;

/// <summary>
/// Draws the shared controls read by roboGui and transparency: a toggle for the robot GUI and an
/// opacity slider from 0 to 1.
/// </summary>
public class sliders : MonoBehaviour {
	public static bool roboGui;
	public static float opacity = 1;

	void OnGUI () {
		roboGui = GUI.Toggle(new Rect(5,5,150,20), roboGui, "Robo GUI");
		opacity = GUI.HorizontalSlider(new Rect(5,30,150,20), opacity, 0, 1);
	}
}
