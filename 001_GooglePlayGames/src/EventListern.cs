/*
 * Tints its material red or gray when EventManager raises onPoweredUp, subscribing only while
 * enabled.
 */
using UnityEngine;

public class EventListern : MonoBehaviour {
	
	void OnEnable()
	{
		EventManager.onPoweredUp += onPoweredUp;
	}

	void OnDisable()
	{
		// Unsubscribing stops the static event from calling this object after it is disabled or
		// destroyed.
		EventManager.onPoweredUp -= onPoweredUp;
	}

	void onPoweredUp(bool isPoweredUp)
	{
		if (isPoweredUp)
		{
			renderer.material.color = Color.red;
		}
		else
		{
			renderer.material.color = Color.gray;
		}
	}
}
