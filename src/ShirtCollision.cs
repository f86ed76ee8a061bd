/*
 * Fades in any sprite tagged "Sticker" while it stays in this trigger, then disables its collider
 * and lets its parent be dragged.
 */
using UnityEngine;

public class ShirtCollision : MonoBehaviour
{
	private void OnTriggerStay2D(Collider2D collider)
    {
        if(collider.transform.tag == "Sticker")
        {
            Color _color = collider.gameObject.GetComponent<SpriteRenderer>().color;
            if(_color.a < 1)
            {
                // Alpha grows by one unit per second, so a sticker starting at 0 becomes opaque
                // after about one second of contact; RGB is reset to white.
                collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, collider.gameObject.GetComponent<SpriteRenderer>().color.a + 1 * Time.deltaTime);
            }
            else
            {
                collider.enabled = false;
                collider.transform.parent.gameObject.GetComponent<ClothAttacherObjects>().isAllowToDrag = true;
            }
        }
    }
}
