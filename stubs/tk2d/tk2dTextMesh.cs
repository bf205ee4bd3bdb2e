// Stand-in for 2D Toolkit's tk2dTextMesh: a text label whose new text shows only after Commit().
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string pending = "";
	string shown = "";

	/// <summary>The text as last set; the label shows it after Commit.</summary>
	public string text
	{
		get { return pending; }
		set { pending = value ?? ""; }
	}

	public Color color = Color.white;

	/// <summary>What the label shows: the text at the last Commit.</summary>
	public string displayedText { get { return shown; } }

	/// <summary>Rebuilds the label with the current text.</summary>
	public void Commit() { shown = pending; }
}
