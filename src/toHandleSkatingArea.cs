/*
 * Keeps the PolygonCollider2D of the object two levels under each occupied child slot disabled, at
 * start and again every frame, so objects placed later are also covered.
 */
using UnityEngine;

public class toHandleSkatingArea : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
		for(int i=0;i<transform.childCount;i++)
        {
            if(transform.GetChild(i).transform.childCount != 0)
            {
                // Only the first child of each slot's first child is affected.
                transform.GetChild(i).transform.GetChild(0).GetChild(0).gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }
    }
	// Update is called once per frame
	void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).transform.childCount != 0)
            {
                transform.GetChild(i).transform.GetChild(0).GetChild(0).gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            }
        }
    }
}
