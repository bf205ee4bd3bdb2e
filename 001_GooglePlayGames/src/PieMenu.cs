/*
 * While the left mouse button is held, a ray from the main camera that hits this object sets
 * UIB.target, shows Panels and asks PieMenuManager to show this menu; hitting another object hides
 * Panels, and a miss changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieMenu : MonoBehaviour {
	public float iconSize = 64;
	public float spacing  = 12;
	public List<string> commands;
	public List<Texture> icons;
	public float speed   = 8;
	public GUISkin skin;
	[HideInInspector]
	public float scale;
	[HideInInspector]
	public float angle;
	/// <summary>
	/// Менеджер активных меню
	/// </summary>
	PieMenuManager manager;
	/// <summary>
	/// RaycastHit позиция и т.д
	/// </summary>
	RaycastHit hit;
	public GameObject Panels;
	public Camera cameraGui;
	public UnitsUIBuild UIB;
	void Awake () {
		manager = PieMenuManager.Instance;
	}
	void Update () {
		if (Input.GetMouseButton(0)) { 
			Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 1000)) {
					if (hit.transform == transform) {
						UIB.target = transform;
						Panels.SetActive(true);
						// Called every frame the button stays held over this object, not only on
						// the first click.
						PieMenuManager.Instance.Show(this);
	                }
					else  {
						Panels.SetActive(false);
					}
				}
		}
	}
}
