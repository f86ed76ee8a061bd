/*
 * Tapping enables the PolygonCollider2D on the object's first child.
 */
using UnityEngine;

public class skateBoard : MonoBehaviour
{

    void OnMouseDown()
    {
        transform.GetChild(0).gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }
}
