/*
 * Plays one clip chosen at random from `music` on `Awake`.
 */
using UnityEngine;

public class SetMusic : MonoBehaviour
{
	public AudioClip[] music;  
	public AudioSource AS;
	
	void Awake()
	{

		AS = GetComponent<AudioSource>();
		// The integer `Random.Range` leaves out its upper bound, so the index always falls inside
		// `music`.
		AS.clip=music[Random.Range(0,music.Length)];
		AS.Play();
	}
	
	
}
