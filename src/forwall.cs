/*
 * Two seconds after start, gives the object held under this wall's first child the sorting order
 * stored in this object's PlacingObjectData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class forwall : MonoBehaviour
{
	void Start()
    {
        StartCoroutine(waitforS());
    }
    IEnumerator waitforS()
    {
        yield return new WaitForSeconds(2);
        if (this.transform.GetChild(0).childCount != 0)
        {
            this.transform.GetChild(0).GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = this.GetComponent<PlacingObjectData>().sortingOrderOfPlacingObject;
        }
    }
}
