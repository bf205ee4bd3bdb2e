/*
 * Drives a unit's animation and audio from its speed, but only while the main camera is within 150
 * units. Start puts the clips on looping playback and stops them, so nothing plays until SetSpeed
 * is called. Each SetSpeed call then picks the shooting, running or idle state and cross-fades to
 * that clip.
 */
using UnityEngine;

public class AIAnimation : MonoBehaviour {
    public Animation RunUnit;
    public bool shoot = false;
    
    public AnimationClip IdleUnit;
    
    public AudioSource runAudio;
    public AudioSource idleAudio;
    public float minimumRunSpeed = 1.0f;
	public float distanceThreshold = 50.0f;

	public void Start() {
		if(animation)
		{
			animation.wrapMode = WrapMode.Loop;
			
			// All three clips go on the same layer -1, so each CrossFade in SetSpeed blends out
			// whichever of them was playing.
			animation["Idle"].layer = -1;
            animation["Idle_Shoot"].layer = -1;
            animation["Run"].layer = -1;
			
			// Stop off the animations since we want to handle that ourselves
			animation.Stop();
		}
	}
	
	public void StopAudio() {
	
		if (runAudio)
			runAudio.Stop();
		
		if (idleAudio)
			idleAudio.Stop();

	}

    public void SetSpeed(float speed)
    {
		// Beyond 150 units, all sound and animation stop. They resume on the first nearby call.
		if (Vector3.Distance(Camera.main.transform.position, transform.position) < 150.0f) {

            // While shooting, the clip is always Idle_Shoot, whatever the speed. Speed only picks
            // which audio source starts, and the other source is not stopped here.
            if (shoot) {
                if (speed > minimumRunSpeed){
                    if (runAudio && !runAudio.isPlaying) {
                        runAudio.Play();
                    }
                }
                else {
                    if (idleAudio && !idleAudio.isPlaying) {
                        idleAudio.Play();
                    }
                }

                if(animation)
                {
                    animation.CrossFade("Idle_Shoot");
                }

            }
            else if (speed > minimumRunSpeed) {
                if (runAudio && !runAudio.isPlaying) {
                    // Both sources stop before the run audio starts, so an idle loop never
                    // overlaps it. This only happens when the run audio is not already playing, so
                    // repeated calls don't restart it.
                    StopAudio();

                    runAudio.Play();
                }

                if(animation)
                {
                    animation.CrossFade("Run");
                }
            }
            else {
                if (idleAudio && !idleAudio.isPlaying) {
                    StopAudio();

                    idleAudio.Play();
                }

                if(animation)
                {
                    animation.CrossFade("Idle");
                }
            }
		} else {
			StopAudio();
			
			if(animation)
			{
				animation.Stop();
			}
		}
    }
}
