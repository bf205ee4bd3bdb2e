/*
 * While the left mouse button is held, a ray from the main camera that hits this object makes it
 * UnitsUIBuild's target and shows PanelForCapitan; hitting anything else hides the panel, and a
 * miss changes nothing.
 */
using UnityEngine;

public class PanelShow : MonoBehaviour {
	RaycastHit hit;
	public UnitsUIBuild UIB;
	public GameObject PanelForCapitan;
	void Awake () {
		UIB = FindObjectOfType(typeof(UnitsUIBuild)) as UnitsUIBuild;
		PanelForCapitan = GameObject.Find("PanelForCapitan");
		// Found by name before being hidden, since GameObject.Find skips inactive objects.
		PanelForCapitan.SetActive(false);
	}
	void Update () {
		if(Input.GetMouseButton(0)) {
			Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 1000)) {
				if(hit.transform==this.transform){
					UIB.target = this.transform;
					PanelForCapitan.SetActive(true);
				}
				else
					PanelForCapitan.SetActive(false);
			}
		}
	}
}
