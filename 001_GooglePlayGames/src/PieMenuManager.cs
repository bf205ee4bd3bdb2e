using UnityEngine;

/// <summary>
/// The one manager of the pie menus. It shows the commands of the menu last clicked as buttons on
/// a circle around it, and a chosen button sends OnSelect(command) to that menu's object.
/// </summary>
public class PieMenuManager : MonoBehaviour {
	public static PieMenuManager Instance;
	PieMenu menu;//открытое меню
	Vector2 center;//центр меню на экране, в координатах GUI

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Opens menu m. PieMenu calls this every frame the button is held on it, so the same menu
	/// is not reopened.
	/// </summary>
	public void Show(PieMenu m) {
		if(menu == m)
			return;
		menu = m;
		menu.scale = 0;
		// Screen y goes up and GUI y goes down.
		Vector3 p = Camera.main.WorldToScreenPoint(menu.transform.position);
		center = new Vector2(p.x, Screen.height - p.y);
	}

	void Update () {
		if(menu == null)
			return;
		// The menu opens from 0 to full size, in 1/speed seconds.
		menu.scale = Mathf.Min(1, menu.scale + Time.deltaTime * menu.speed);
	}

	void OnGUI () {
		if(menu == null || menu.commands == null)
			return;
		if(menu.skin != null)
			GUI.skin = menu.skin;
		int count = menu.commands.Count;
		float radius = menu.spacing * menu.scale;
		float size = menu.iconSize * menu.scale;
		for(int i = 0; i < count; i++) {
			// Buttons go counter-clockwise from angle (degrees), evenly spaced.
			float a = (menu.angle + 360f * i / count) * Mathf.Deg2Rad;
			Rect r = new Rect(center.x + Mathf.Cos(a) * radius - size / 2, center.y - Mathf.Sin(a) * radius - size / 2, size, size);
			bool chosen;
			if(menu.icons != null && i < menu.icons.Count && menu.icons[i] != null)
				chosen = GUI.Button(r, menu.icons[i]);
			else
				chosen = GUI.Button(r, menu.commands[i]);
			if(chosen) {
				// The menu closes before the message, so OnSelect may open another one.
				PieMenu selected = menu;
				menu = null;
				selected.gameObject.SendMessage("OnSelect", selected.commands[i]);
				return;
			}
		}
	}
}
