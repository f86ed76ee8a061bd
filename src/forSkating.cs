/*
 * Runs this object's Animator only while the slot at child 0's child 0 holds something, switching
 * on the frame its contents appear or vanish.
 */
using UnityEngine;

public class forSkating : MonoBehaviour {

	bool HaveChild;
	// Update is called once per frame
	void Update () {
	
		if (transform.GetChild (0).GetChild(0).childCount != 0 && !HaveChild) {
			HaveChild = true;
			GetComponent<Animator> ().enabled = true;
		}

		if (transform.GetChild (0).GetChild(0).childCount == 0 && HaveChild) {
			HaveChild = false;
			GetComponent<Animator> ().enabled = false;
		}
	}
}
