/*
 * Handles selection commands for the factory object Zavod: each unit command sets the cooldown on
 * Zavod's timer and the prefab its CreateUnit uses next, then restarts that timer, while
 * "TochkaSbora" hands the rally point to the main camera's Clicker.
 */
using UnityEngine;
public class MenuItemActions_3 : MonoBehaviour {
	public GameObject UnitRed;
	public GameObject HummerRed;
	public GameObject TowerRed;
	public GameObject TankRed;
	public GameObject Zavod;
	public GameObject TochkaSbora;

	void OnSelect(string command) {
		if(command == "1")
			return;
		// Only this command also spawns one UnitRed at once, at this object's position, besides
		// setting the cooldown to 80.
		if(command == "2" || command == "Unit") {
			Instantiate(UnitRed, transform.position, Quaternion.identity);
			Zavod.GetComponent<timer>().cdTime = 80;
			Zavod.GetComponent<CreateUnit>().UnitRed = UnitRed;
		}
		if(command == "3") {
			Zavod.GetComponent<timer>().cdTime = 100;
			Zavod.GetComponent<CreateUnit>().UnitRed = HummerRed;
		}
		if(command == "4" || command == "Tower") {
			Zavod.GetComponent<timer>().cdTime = 200;
			Zavod.GetComponent<CreateUnit>().UnitRed = TowerRed;
		}
		if(command == "5") {
			Zavod.GetComponent<timer>().cdTime = 120;
			Zavod.GetComponent<CreateUnit>().UnitRed = TankRed;
		}
		if(command=="TochkaSbora") {
			Camera.mainCamera.GetComponent<Clicker>().Tochka = TochkaSbora;
		}
		// Reached by every command except "1" and "TochkaSbora", unknown strings included, so the
		// timer restarts even when no setting changed.
		if (command != "TochkaSbora")
			Zavod.GetComponent<timer>().ResetTimer();
	}
}
