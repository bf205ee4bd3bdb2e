using UnityEngine;
/// <summary>
/// Меню зданий
/// </summary>
public class ManagerBuildGUI : MonoBehaviour {
	public Camera radar;
	public Camera Menu;
	/// <summary>
	/// Маска для зданий
	/// </summary>
	public LayerMask mask;
	RaycastHit hit;
	/// <summary>
	/// Камера карты
	/// </summary>
	Camera MCamera;
	/// <summary>
	/// Кнопка улучшения захвата зданий
	/// </summary>
	public tk2dButton NeutralBuildBoostButton;
	/// <summary>
	/// цена улучшения захвата зданий
	/// </summary>
	public tk2dTextMesh NeutralBuildBoostCostText;
	/// <summary>
	/// Иконка ресурса за который покупается улучшение
	/// </summary>
	public tk2dSprite NeutralBuildBoostCostIcon;
	/// <summary>
	/// Первое открытое окно улучшения здания
	/// </summary>
	public BoostBuild firstSelect; //первое открытое окно захвата
	/// <summary>
	/// Start
	/// </summary>
	void Start () {
		MCamera = Camera.mainCamera;
		// Replaces the inspector value with the camera on the object tagged Radar, so that object
		// must exist when Start runs.
		radar = GameObject.FindGameObjectWithTag("Radar").camera;
	}
	/// <summary>
	/// Update
	/// </summary>
	/// <remarks>
	/// Скрытие доп.меню захвата зданий при нажатии на левую кнопку мыши
	/// </remarks>
	void Update () {
		if (Input.GetKeyUp("mouse 0")) {
			// Clicks inside the radar or menu camera viewports are ignored, so pressing buttons
			// there does not close windows.
			if(!radar.pixelRect.Contains(Input.mousePosition)){
				if(!Menu.pixelRect.Contains(Input.mousePosition)){
					Ray ray = MCamera.ScreenPointToRay(Input.mousePosition);
					// Any other click hides the first opened capture window. The boost button is
					// hidden only when the ray hits nothing on the building mask.
					if(firstSelect!=null)
						firstSelect.select.SetActive(false);
					if (Physics.Raycast(ray,out hit,1000, mask)) {
						
					}
					else {
						//Закрыть окно
 						NeutralBuildBoostButton.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
