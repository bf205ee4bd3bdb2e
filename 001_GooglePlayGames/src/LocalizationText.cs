using UnityEngine;

/// <summary>
/// Локализация текста
/// </summary>
/// <remarks>
/// Прикрепляется к 2d тексту
/// </remarks>
public class LocalizationText : MonoBehaviour {
	// Текст 2d
	tk2dTextMesh LText;
	/// <summary>
	/// Английский текст
	/// </summary>
	public string L_EN = string.Empty;
	/// <summary>
	/// Русский текст
	/// </summary>
	public string L_RU = string.Empty;
	/// <summary>
	/// Runs once at Start, so the language is chosen a single time; a change of system language
	/// later is not picked up.
	/// </summary>
	private void Start () {
		LText = this.GetComponent<tk2dTextMesh>();
		// Если язык системы русский
		if (  Application.systemLanguage.ToString().Equals("Russian")  ) {
			// An empty translation only logs a warning and leaves the text from the prefab in
			// place.
			if(L_RU != string.Empty)
				LText.text = L_RU;
			else
				Debug.Log("<color=red>Нет русской локализации</color>", gameObject);
		}
		else {
			if(L_EN != string.Empty)
				LText.text = L_EN;
			else
				Debug.Log("<color=red>Нет английской локализации</color>", gameObject);
		}
		LText.Commit();
	}
}
