/*
 * On tap, applies this object's sprite as a sticker to the garment hanging on Hanger. The
 * garment's first child gets the sprite fully transparent with its collider enabled, and the
 * garment's currentIndexHolding is then set from StateChangerObject's touchCount. Only garments
 * whose index is already 9 to 13 are changed.
 */
using UnityEngine;

public class shirtStickerSetter : MonoBehaviour
{
    public GameObject Hanger;
    GameObject ObjectOnHanger;
	void Start()
    {
        // Caches the garment present at start; OnMouseDown reads Hanger again before using it, so
        // this cache is replaced on the first tap.
        if(Hanger.transform.childCount != 0)
        {
            ObjectOnHanger = Hanger.transform.GetChild(0).gameObject;
        }
    }
    private void OnMouseDown()
    {
        if(Hanger.transform.childCount != 0)
        {
            ObjectOnHanger = Hanger.transform.GetChild(0).gameObject;
            if (ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding == 9 || ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding == 10 || ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding == 11 || ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding == 12 || ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding == 13)
            {
                ObjectOnHanger.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                ObjectOnHanger.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                ObjectOnHanger.transform.GetChild(0).gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                // Counts 1 to 4 map to indices 9 to 12, e.g. a count of 3 sets 11; any other count
                // leaves the index unchanged.
                if (GetComponent<StateChangerObject>().touchCount == 1)
                {
                    print(9);

                    ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding = 9;
                }
                else if (GetComponent<StateChangerObject>().touchCount == 2)
                {
                    print(10);

                    ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding = 10;
                }
                else if (GetComponent<StateChangerObject>().touchCount == 3)
                {
                    print(11);

                    ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding = 11;
                }
                else if (GetComponent<StateChangerObject>().touchCount == 4)
                {
                    print(12);

                    ObjectOnHanger.GetComponent<ClothAttacherObjects>().currentIndexHolding = 12;
                }
            }

        }
    }
    private void OnMouseUp()
    {
        // Clears the reference after each tap; the next tap looks the garment up again.
        ObjectOnHanger = null;
    }
}
