// Stand-in for the SoundManager plug-in: no audio here; each sound effect played is logged by name.
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static void PlaySFX(string clipName)
	{
		Debug.Log("SFX " + clipName);
	}

	public static void PlaySFX(string clipName, bool looping, float delay, float volume, float pitch, Vector3 location)
	{
		PlaySFX(clipName);
	}

	/// <summary>duckingSetting is the game's SoundDuckingSetting (the game defines that enum, so it comes in as Enum).</summary>
	public static void PlaySFX(string clipName, bool looping, float delay, float volume, float pitch, Vector3 location,
		Action runOnEndFunction, Enum duckingSetting, float duckVolume, float duckPitch)
	{
		PlaySFX(clipName);
	}

	public static void SetVolumeMusic(float volume) { }
}
