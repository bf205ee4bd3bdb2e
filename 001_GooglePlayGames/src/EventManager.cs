/*
 * Holds a static power-up event; onPowered passes its flag to the subscribers, if any.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

	public delegate void PowerUpHandler(bool isPoweredUp);
	public static event PowerUpHandler onPoweredUp;

	public static void onPowered(bool i)
	{
	// With no subscribers the event is null, and raising it would throw.
	if (onPoweredUp != null)
		{
		if (i)
		{
			onPoweredUp(true);
		}
		else
		{
			onPoweredUp(false);
		}
		}
	}
}
