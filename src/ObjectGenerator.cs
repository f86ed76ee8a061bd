using UnityEngine;

/// <summary>
/// Tapping puts the next object from arrayOfObjectsHolding at instantiationPoint, already being
/// dragged; objects are reused, not copied.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class ObjectGenerator : MonoBehaviour
{
    // maintaining the Index of active Gamobject to toggle Every time
    [HideInInspector] public int currentIndexToActive = 0;

    [Header("For Generation")]
    public Transform instantiationPoint;        //point for instantiating object

    [Header("For Sounds")]
    public AudioClip tappingSound;              //sound when clicked on objectGenerator

    [Header("For Objects Holding")]
    public GameObject[] arrayOfObjectsHolding = new GameObject[0];      //the list of gameObject to be instantiated
    public bool isObjectToHideAutoAtStart = false;                      //hiding object at start
    public bool isGenerateInfinite = true;
    public bool IsAllowToGenerate = true;

    //to initilise true value
    private void Start()
    {

        

        for (int i = 0; i < arrayOfObjectsHolding.Length; i++)
        {
            // Every held object needs an Interactable, and items stay undraggable until handed
            // out.
            arrayOfObjectsHolding[i].GetComponent<Interactable>().isAllowToDrag = false;           //making items draggble is false
            if (isObjectToHideAutoAtStart)
            {
                arrayOfObjectsHolding[i].SetActive(false);                           // Hiding the gameObject so that no random gameObject which is gonna be toggled appaears
            }
        }

    }

    private void OnMouseDown()
    {
        if (IsAllowToGenerate)
        {
            // The camera is stopped before the early returns, so OnMouseUp releases it in every
            // case.
            CameraController.stop = true;
        
            // Only one item may be dragged at a time.
            if (ItemMover.selectedItem != null)                              // if any other item is being dragged the dont let user to drag another thing
                return;

            if (tappingSound != null)                                        //turning on sound if available
            {
                SoundManager.instance.PlayEffect(tappingSound);
            }

                // In finite mode, once every object is handed out, a tap only hands out the child
                // at index 1, if any; with none left, taps do nothing.
                if (currentIndexToActive >= arrayOfObjectsHolding.Length && isGenerateInfinite == false)            //if index is exceeding thepre define value then
            {
                if (transform.childCount > 1)                                                                       // If the last generated objact is still holding then allow user to drag that object only    
                {
                    transform.GetChild(1).gameObject.SetActive(true);                   //activating the object
                    transform.GetChild(1).transform.position = instantiationPoint.position;                 //getting the object in hand
                    transform.GetChild(1).gameObject.GetComponent<Interactable>().isAllowToDrag = true;     //allow user to drag object in hand
                    transform.GetChild(1).gameObject.GetComponent<Interactable>().InteractedWith();         //set this object to be dragged
                    // Detaching it means the next tap sees one child fewer.
                    transform.GetChild(1).parent = null;            //setting parent null so that the object remain persistent in game
                }
                return;                                 //exit the function

            }
       
                // Infinite mode wraps back to the first object; the array must not be empty.
                if (currentIndexToActive >= arrayOfObjectsHolding.Length)                                        //if after all update the index is invalid the set to 0
                currentIndexToActive = 0;                                                               


            // Reusing the same object means that after wrapping, an item already placed is pulled
            // back to the hand.
            arrayOfObjectsHolding[currentIndexToActive].transform.parent = null;                                // detaching the object from the gameobject
            arrayOfObjectsHolding[currentIndexToActive].SetActive(true);                                        //activating the object
            arrayOfObjectsHolding[currentIndexToActive].transform.position = instantiationPoint.position;                    //getting the object in hand
            arrayOfObjectsHolding[currentIndexToActive].GetComponent<Interactable>().isAllowToDrag = true;                   //allow user to drag object in hand
            arrayOfObjectsHolding[currentIndexToActive].GetComponent<Interactable>().InteractedWith();                      //set this object to be dragged
            // With 3 objects, taps hand out 0, 1, 2 and then 0 again in infinite mode.
            currentIndexToActive++;                                                                             //increse the index by one

        }

    }

    void OnMouseUp()
    {
        CameraController.stop = false;
    }


}
