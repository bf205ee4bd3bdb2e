/*
 * Picks a quality level from system RAM in megabytes and shows the video memory and RAM sizes. The
 * checks overlap, so the last match wins: 726 MB ends at level 1 and 512 MB at level 3.
 */
using UnityEngine;

public class GetMemoryInfo : MonoBehaviour 
{
	public tk2dTextMesh TextMesh;
	void Awake() 
	{
		if(SystemInfo.systemMemorySize >= 726)
		{
			QualitySettings.SetQualityLevel(0);
		}
		
		if(SystemInfo.systemMemorySize <= 726 && SystemInfo.systemMemorySize >= 512)
		{
			QualitySettings.SetQualityLevel(1);
		}

		if(SystemInfo.systemMemorySize <= 512)
		{
			QualitySettings.SetQualityLevel(3);
		}
	}
	void Start() 
	{
		TextMesh.text = "Video Memory = " + SystemInfo.graphicsMemorySize.ToString() + " RAM = " + SystemInfo.systemMemorySize.ToString();
		TextMesh.Commit();
	}
	void Update () 
	{
	
	}
}
