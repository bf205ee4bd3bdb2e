/*
 * Draws two on-screen buttons that raise `EventManager.onPowered` with true or false.
 */
using UnityEngine;

public class SendMesager : MonoBehaviour
{
	void OnGUI()
	{
			if(GUI.Button(new Rect(5,5,150,40),"Powe Up"))
		    {
				EventManager.onPowered(true);
			}
		if(GUI.Button(new Rect(5,50,150,40),"Powe Up Over"))
		{
			EventManager.onPowered(false);
		}
	}
}
