/*
 * Each press toggles the sound, starting it on one press and stopping it on the next.
 */
using UnityEngine;

public class forStageSound : MonoBehaviour {

	bool isPlaying;
	public AudioSource dgSound;

	void OnMouseDown () {
		if (!isPlaying) {
			isPlaying = true;
			dgSound.Play ();
		} else {
			isPlaying = false;
			dgSound.Stop ();
		}
	}
}
