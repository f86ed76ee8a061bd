/*
 * Pressing on this object starts its sound and particles, and releasing stops both; isPlaying
 * stops repeated presses or releases from restarting them.
 */
using UnityEngine;

public class ForSprayBottles : MonoBehaviour {

	bool isPlaying;
	public AudioSource dgSound;
	public ParticleSystem particles;

	void OnMouseDown () {

		if (!isPlaying) {
			isPlaying = true;
			dgSound.Play ();
			particles.Play ();
		}
	}

	void OnMouseUp () {
		if (isPlaying) {
			isPlaying = false;
			dgSound.Stop ();
			particles.Stop ();
		}
	}
}
