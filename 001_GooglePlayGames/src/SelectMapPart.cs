using UnityEngine;

/// <summary>
/// Sits on the campaign map's main camera. A click on a land selects it and fills the land panel;
/// the panel's attack button sends AtackLand, which starts the battle for the selected land.
/// </summary>
public class SelectMapPart : MonoBehaviour {
	public LandPartSettings[] LandParts;//все территории карты, задаются в сцене
	public LandPartSettings SelectedLandSettings;//последняя выбранная территория
	RaycastHit hit;
	GUIControlPanel GUIControlPanel;
	FractionSettings PlayerFractions;

	void Start () {
		// Same objects as FractionSettings and GlobalMapControl look up: the panel and the
		// player's faction.
		GUIControlPanel = GameObject.Find("GUIControlPanel").GetComponent<GUIControlPanel>();
		PlayerFractions = GameObject.Find("Fraction_1").GetComponent<FractionSettings>();
	}

	void Update () {
		// A land is selected when the button is released over its collider. A hit on anything
		// without LandPartSettings keeps the previous selection.
		if(Input.GetMouseButtonUp(0)) {
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				LandPartSettings land = hit.collider.gameObject.GetComponent<LandPartSettings>();
				if(land != null) {
					SelectedLandSettings = land;
					GUIControlPanel.DWFinanceText_SelectedLand(land.GetComponent<tk2dSprite>(), land, PlayerFractions);
				}
			}
		}
	}

	/// <summary>
	/// Sent by the land panel's attack button. Stores the owner's ID and the land's ID for the
	/// battle scene and the return to the map, then loads the land's SceneName.
	/// </summary>
	public void AtackLand() {
		if(SelectedLandSettings == null)
			return;
		PlayerPrefs.SetInt("PlayerAtackFaction", SelectedLandSettings.Fract.ID);
		PlayerPrefs.SetInt("PlayerAtackLand", SelectedLandSettings.ID_Land);
		Application.LoadLevel(SelectedLandSettings.SceneName);
	}
}
