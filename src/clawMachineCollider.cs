/*
 * A Toy-tagged object entering the trigger disables the claw's edge collider and becomes its
 * child, snapped to the claw's position.
 */
using UnityEngine;

public class clawMachineCollider : MonoBehaviour {
  
	void OnTriggerEnter2D(Collider2D col){
		if (col.transform.tag == "Toy") {
			
			gameObject.GetComponent<EdgeCollider2D> ().enabled = false;
			col.transform.parent = gameObject.transform;
			col.transform.position = gameObject.transform.position;
		}
	}
}
