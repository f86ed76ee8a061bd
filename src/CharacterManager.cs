/*
 * Decides where a character lands after being released and tracks its outfit and arm sorting.
 * InteractedWith first looks for a listed placing area overlapping the character and parents it to
 * that area's nearest free point or to the area itself. Failing that, an overlapping "Ground" only
 * updates sorting; otherwise a 3 unit downward ray repeats the area search, and a ground hit below
 * defers to DetectNearestGround. With nothing found, ResetMyCharacter returns the character either
 * to a standing point on CharacterBarController.instance or to ItemMover.previousPosition,
 * retrying placement there once. The outfit methods keep one item of each kind active, and each
 * hand sorting method acts once until ResetMyAnimatorEventValues clears their shared flag.
 */
using Anima2D;
using DG.Tweening;
using UnityEngine;

public class CharacterManager : Interactable
{
    /// <summary>
    /// Start records the index of the active item of each list in the matching current number.
    /// </summary>
    [Header("For Dresses")]
    public GameObject[] arrayOfShirts = new GameObject[0];
    public GameObject[] arrayOfPents = new GameObject[0];
    public GameObject[] arrayOfShoes = new GameObject[0];
    public int currentShirtNumber;
    public int currentPentNumber;
    public int currentShoesNumber;
    [Header("For Auto Get Parts")]
    public bool AutoGetParts;
    [Space(10)]
    public Transform[] arrayOfHands = new Transform[2];
    /// <summary>
    /// Lets ResetMyCharacter call InteractedWith only one level deep.
    /// </summary>
    private bool stopRecursion;
    /// <summary>
    /// Set by the first hand sorting change, so later ones are ignored until
    /// ResetMyAnimatorEventValues.
    /// </summary>
    private bool stopAnimationEvent;

    // Use this for initialization
    void Start()
    {
        // Interactable's Start runs before parts and outfit indices are gathered.
        base.Start();
        if (AutoGetParts)
        {
            // The search includes this object itself and skips inactive children; a later match of
            // the same name overwrites an earlier one.
            Transform[] childs = gameObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < childs.Length; i++)
            {
                if (childs[i].name == "LeftArm_3")
                {
                    arrayOfHands[0] = childs[i].GetChild(0);
                }
                else if (childs[i].name == "RightArm_3")
                {
                    arrayOfHands[1] = childs[i].GetChild(0);
                }
            }
        }
        GetActiveShirtNumber();
        GetActivePentNumber();
        GetActiveShoesNumber();
    }
    public override void InteractedWith()
    {

        for (int i = 0; i < 2; i++)
        {
            // Hands hidden while on the bar are shown again on every placement attempt.
            arrayOfHands[i].gameObject.SetActive(true);
        }
        //For Character Happy Animation or orientation
        if (GetComponent<PlacingObjectData>())
        {
            GetComponent<PlacingObjectData>().enabled = true;
        }
        // Without permission to change animation, placement is handed to DetectNearestGround(true)
        // and no area search is done.
        if (isAllowToChangeAnimation == false)
        {
            DetectNearestGround(true);
            return;
        }
        bool groundDetected = false;

        // Collects colliders within 0.15 world units of the pivot.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 0.15f);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].GetComponent<PlacingObjectData>())
            {
                for (int count = arrayOfAreasToCollideWith.Length, coll = 0; coll < count; coll++)
                {
                    // An area is accepted only when this collider is the same object as an entry
                    // of arrayOfAreasToCollideWith, compared by instance id.
                    if (hitColliders[i].GetInstanceID() == arrayOfAreasToCollideWith[coll].GetInstanceID())
                    {
                        Debug.Log("Object is dragged inside an area");
                        PlacingObjectData tempData = hitColliders[i].GetComponent<PlacingObjectData>();

                        if (tempData.arrayOfPoints.Length != 0)
                        {
                            // FindNearestAvailableChildPointInArea takes the entry's index; -1
                            // means no free point, and continue moves to the next entry, so the
                            // search goes on without placing.
                            int indexNumber = FindNearestAvailableChildPointInArea(coll);
                            if (indexNumber == -1)
                            {
                                //No point available in this layer
                                continue;
                            }
                            PlayARandomPlaceOrItemSound(tempData.arrayOfObjectPlacedSounds, tempData.isLoopType, tempData.myAudioSource);
                            Transform tempTransform = tempData.arrayOfPoints[indexNumber];
                            // The character is parented to the point, restored to originalScale
                            // and tweened onto it over 0.25 seconds.
                            transform.parent = tempTransform;
                            transform.localScale = originalScale;
                            ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace, "Default");
                            transform.DOMove(tempTransform.position, 0.25f);
                            if (tempData.clipToPlay != null)
                            {
                                GetComponent<Animator>().Play(tempData.clipToPlay.name);
                            }
                        }
                        else
                        {
                            //For Placing Point!
                            transform.parent = tempData.transform;
                            // An area without points leaves the character where it was dropped,
                            // now parented to the area.
                            transform.localScale = originalScale;
                            // "DanceFloor" areas use ChangeMySortingOrder instead of the area's
                            // own sorting order.
                            if (hitColliders[i].gameObject.transform.tag == "DanceFloor")
                            {
                                print("danceFloor");
                                ChangeMySortingOrder();
                            }
                            else
                            {
                                ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace, "Default");
                            }
                            if (tempData.clipToPlay != null)
                            {
                                GetComponent<Animator>().Play(tempData.clipToPlay.name);
                            }
                        }
                        // The first matching collider in the overlap results wins.
                        lastInteractedWithObject = tempData.gameObject;
                        return;
                    }
                }
            }
            else if (hitColliders[i].CompareTag("Ground"))
            {
                // Ground is only noted here, so a listed area anywhere in the overlap results
                // still takes priority.
                groundDetected = true;
            }
        }


        //If no area found then 

        if (groundDetected)
        {
            // Over ground, the character stays where it was dropped and only its sorting changes.
            ChangeMySortingOrder();
            return;
        }

        bool detectGround = false;
        // Ray casting the Area
        RaycastHit2D[] hit2D = Physics2D.RaycastAll(transform.position, Vector3.down, 3);
        for (int i = 0; i < hit2D.Length; i++)
        {
            if (hit2D[i].collider.GetComponent<PlacingObjectData>())
            {
                for (int count = arrayOfAreasToCollideWith.Length, coll = 0; coll < count; coll++)
                {
                    if (hit2D[i].collider.GetInstanceID() == arrayOfAreasToCollideWith[coll].GetInstanceID())
                    {
                        Debug.Log("We raycasted and get an area with points or nor..");
                        PlacingObjectData tempData = hit2D[i].collider.GetComponent<PlacingObjectData>();

                        if (tempData.arrayOfPoints.Length != 0)
                        {
                            int indexNumber = FindNearestAvailableChildPointInArea(coll);
                            if (indexNumber == -1)
                            {
                                //No point available in this layer
                                continue;
                            }
                            PlayARandomPlaceOrItemSound(tempData.arrayOfObjectPlacedSounds, tempData.isLoopType, tempData.myAudioSource);
                            Transform tempTransform = tempData.arrayOfPoints[indexNumber];
                            transform.parent = tempTransform;
                            transform.localScale = originalScale;
                            ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace, "Default");
                            transform.DOMove(tempTransform.position, 0.25f).OnComplete(() =>
                            {
                            });
                            if (tempData.clipToPlay != null)
                            {
                                GetComponent<Animator>().Play(tempData.clipToPlay.name);
                            }
                        }
                        else
                        {
                            //For Placing Point!
                            transform.parent = tempData.transform;
                            transform.localScale = originalScale;
                            if (hit2D[i].collider.gameObject.transform.tag == "DanceFloor")
                            {
                                print("danceFloor");
                                ChangeMySortingOrder();
                            }
                            else
                            {
                                ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace, "Default");
                            }
                            // Without points, the character slides over 0.5 seconds to the area's
                            // y, keeping its x and setting z to 0.
                            transform.DOMove(new Vector3(transform.position.x, hit2D[i].collider.transform.position.y, 0), 0.5f).OnComplete(() =>
                            {
                            });
                            if (tempData.clipToPlay != null)
                            {
                                GetComponent<Animator>().Play(tempData.clipToPlay.name);
                            }
                        }
                        lastInteractedWithObject = tempData.gameObject;
                        return;
                    }
                }
            }
            else if (hit2D[i].collider.CompareTag("Ground"))
            {
                detectGround = true;
            }
        }
        // Ground lies below but no listed area does.
        if (detectGround)
        {
            DetectNearestGround(false);
            return;
        }

        // Nothing usable overlaps the character or lies below it.
        ResetMyCharacter();
    }
    //Store the current shirt or any dresss
    //Store the current Shirt
    public void GetActiveShirtNumber()
    {
        // The last active shirt wins; with none active, the number keeps its old value.
        for (int i = 0; i < arrayOfShirts.Length; i++)
        {
            if (arrayOfShirts[i].activeSelf)
            {
                currentShirtNumber = i;
            }
        }
    }
    //Store the current Pent 
    public void GetActivePentNumber()
    {
        // Same rule as for shirts.
        for (int i = 0; i < arrayOfPents.Length; i++)
        {
            if (arrayOfPents[i].activeSelf)
            {
                currentPentNumber = i;
            }
        }
    }
    //Store The Shoes
    public void GetActiveShoesNumber()
    {
        // Same rule as for shirts.
        for (int i = 0; i < arrayOfShoes.Length; i++)
        {
            if (arrayOfShoes[i].activeSelf)
            {
                currentShoesNumber = i;
            }
        }
    }
    //Set the Shirt.
    public void ChangeMyShirtTo(int index)
    {
        // All shirts are turned off before the chosen one is turned on; an index outside the array
        // throws IndexOutOfRangeException after the others are already off.
        for (int i = 0; i < arrayOfShirts.Length; i++)
        {
            arrayOfShirts[i].SetActive(false);
        }
        arrayOfShirts[index].SetActive(true);
    }
    //Set the Pent.
    public void ChangeMyPentTo(int index)
    {
        // Same pattern as ChangeMyShirtTo.
        for (int i = 0; i < arrayOfPents.Length; i++)
        {
            arrayOfPents[i].SetActive(false);
        }
        arrayOfPents[index].SetActive(true);
    }
    //Set the Shoes.
    public void ChangeMyShoesTo(int index)
    {
        // Same pattern as ChangeMyShirtTo.
        for (int i = 0; i < arrayOfShoes.Length; i++)
        {
            arrayOfShoes[i].SetActive(false);
        }
        arrayOfShoes[index].SetActive(true);
    }
    //Won't give to Ground .....For Placing All Characters.... on Restart of the game Those position will be set again.
    void ResetMyCharacter()
    {
        Debug.Log("Resetting the Character Position.");
        transform.rotation = originalRotation;
        // A previous y at or below -3.5 sends the character back to the nearest empty standing
        // point on the bar, with its initial sorting order on "Character_Layer".
        if (ItemMover.previousPosition.y <= -3.5f)
        {
            int indexToBePlaced = CharacterBarController.instance.FindTheNearestChild_WithoutParent(transform);
            transform.parent = CharacterBarController.instance.arrayOfStandingPoints[indexToBePlaced];
            transform.localPosition = Vector3.zero;
            ChangeMySortingOrderAccordingToPlace(initSortingOrder, "Character_Layer");
        }
        else
        {
            // Otherwise the character returns to ItemMover.previousPosition and placement is tried
            // again; a nested call that ends here skips InteractedWith because stopRecursion is
            // set, and the flag is cleared afterwards.
            transform.parent = null;
            transform.position = ItemMover.previousPosition;
            if (!stopRecursion)
            {
                stopRecursion = true;
                InteractedWith();
            }
            stopRecursion = false;
        }
        // Applied in both branches, after any nested placement, so the character ends at the bar's
        // scale-up factor.
        transform.localScale = new Vector3(CharacterBarController.instance.CharacterScalingUpFactor, CharacterBarController.instance.CharacterScalingUpFactor, 1);
    }

    public void ChangeLeftHandSorting(int orderNumber)
    {
        // Only the first call after ResetMyAnimatorEventValues has any effect, and it also blocks
        // ChangeRightHandSorting because both share the flag.
        if (!stopAnimationEvent)
        {

            stopAnimationEvent = true;
            // Example: 1 with a highest order of 12 gives 13, drawing the arm in front; any other
            // value puts it one below the lowest order.
            if (orderNumber == 1)
            {
                orderNumber = GetHighestSortingOrder() + 1;
            }
            else
            {
                orderNumber = GetLowesetSortingOrder() - 1;
            }
            transform.Find("SpriteMeshes").Find("LeftArm_2").GetComponent<SpriteMeshInstance>().sortingOrder = orderNumber;
        }
    }
    public void ChangeRightHandSorting(int orderNumber)
    {
        if (!stopAnimationEvent)
        {
            stopAnimationEvent = true;
            if (orderNumber == 1)
            {
                orderNumber = GetHighestSortingOrder() + 1;
            }
            else
            {
                orderNumber = GetLowesetSortingOrder() - 1;
            }
            // The arm is found by the path "SpriteMeshes/RightArm_2" under this object.
            transform.Find("SpriteMeshes").Find("RightArm_2").GetComponent<SpriteMeshInstance>().sortingOrder = orderNumber;
        }
    }
    public void ResetMyAnimatorEventValues()
    {
        // Re-enables both hand sorting methods.
        stopAnimationEvent = false;
    }
}
