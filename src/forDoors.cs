/*
 * A press plays the sound matching this object's name, "doorClose" or "doorOpen", then calls
 * reverseTouch on its SwitcherObject.
 */
using UnityEngine;

public class forDoors : MonoBehaviour {

	public AudioSource doorClose;
	public AudioSource doorOpen;

	void OnMouseDown () {
		if (transform.name == "doorClose") {
			doorClose.Play ();
		} 
		if(transform.name == "doorOpen") {
			doorOpen.Play ();
		}
		gameObject.GetComponent<SwitcherObject> ().reverseTouch ();
	}
}
