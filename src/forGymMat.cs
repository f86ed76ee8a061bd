/*
 * When the first child slot gains children, every PlacingObjectData below it is disabled once;
 * HasChild resets when the slot empties, so the next arrival repeats this.
 */
using UnityEngine;

public class forGymMat : MonoBehaviour {

	bool HasChild;
	void Update () {
		if (transform.GetChild (0).childCount != 0 && !HasChild) {
			HasChild = true;
			foreach (PlacingObjectData child in transform.GetChild(0).transform.GetComponentsInChildren<PlacingObjectData> ()) {
				child.enabled = false;
			}
		}
		if (transform.GetChild (0).childCount == 0 && HasChild) {
			HasChild = false;
		}
	}
}
