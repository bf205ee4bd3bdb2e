// Stand-in for 2D Toolkit's tk2dButton (as changed by the game, with value_1): on mouse up an enabled button sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	/// <summary>The object that receives messageName when the button is released.</summary>
	public GameObject targetObject;
	public string messageName = "";
	/// <summary>Passed with the message to a handler that takes a value (an index, an ability number).</summary>
	public int value_1;

	void OnMouseUp()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (targetObject == null || string.IsNullOrEmpty(messageName)) return;
		targetObject.SendMessage(messageName, value_1);
	}
}
