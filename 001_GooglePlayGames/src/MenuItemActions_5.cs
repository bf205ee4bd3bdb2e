/*
 * OnSelect accepts a command string and does nothing with it.
 */
using UnityEngine;

public class MenuItemActions_5 : MonoBehaviour {
	void OnSelect(string command) {
	}
}
