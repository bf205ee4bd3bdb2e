using UnityEngine;
using System;

public class GarbageManager : MonoBehaviour {

	public int frameFreq = 30;
	
	// Update is called once per frame
	private void Update ()
	{
		// frameFreq must be non-zero, since a modulo by zero throws. With 30, a collection runs on
		// every 30th frame.
		if (Time.frameCount % frameFreq == 0)
		{
		GC.Collect();
		}
	}
}
