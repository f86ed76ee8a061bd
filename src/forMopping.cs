/*
 * A patch fades while an object named "mop" touches it, with the mop sound playing during contact.
 */
using UnityEngine;

public class forMopping : MonoBehaviour {

	public AudioSource moping;

	void Start () {
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform.name == "mop" && !moping.isPlaying) {
			moping.Play ();
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if (col.transform.name == "mop") {
			moping.Stop ();
		}
	}

	void OnTriggerStay2D (Collider2D col) {
		if (col.transform.name == "mop") {
			Color temp = gameObject.GetComponent<SpriteRenderer> ().color;
			if (temp.a > 0) {
				// Alpha falls by one per second of contact, so a fully opaque patch is gone after
				// about a second.
				gameObject.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, gameObject.GetComponent<SpriteRenderer> ().color.a - 1 * Time.deltaTime);
			} else {
				// At zero alpha the collider is turned off, so the patch stops reacting to the
				// mop.
				gameObject.GetComponent<BoxCollider2D> ().enabled = false;
				moping.Stop ();
			}
		}
	}
}
