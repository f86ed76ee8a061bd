/*
 * Handles dropping a draggable clothing item. When released, it looks for colliders overlapping it
 * and acts on the first one that matches: it swaps garments with a character, snaps into a placing
 * area, or settles onto the ground. If nothing in the overlap decides, it casts a ray downward and
 * applies the same area and ground rules to what lies below. currentIndexHolding selects the
 * folded sprite shown, and it is exchanged with the character's shirt, pant or shoe number
 * depending on this object's own tag. GoToGround tweens the item down to the nearest Ground-tagged
 * object and then updates its sorting order.
 */
using UnityEngine;
using DG.Tweening;

public class ClothAttacherObjects : Interactable
{
    [Header("For Clothes")]
    public Sprite[] arrayOfFoldedTextures;
    /// <summary>
    /// The garment number this item currently carries; it is traded with the character's matching
    /// number on each swap.
    /// </summary>
    public int currentIndexHolding;
    [Space(5)]
    public string targetObjectTag;
    SpriteRenderer mySpriteRenderer;

    public Sprite[] arrayofUnFoldedTexture;

    void Start()
    {
        // This Start hides the base one, so the base setup is called explicitly before the
        // renderer is cached.
        base.Start();
        mySpriteRenderer = GetComponent<SpriteRenderer>();
      
    }

    public override void InteractedWith()
    {
    
        // The search radius is a quarter of the sprite's width around the pivot; for example, a
        // 2-unit-wide sprite checks a circle of radius 0.5.
        Collider2D[] allColliders = Physics2D.OverlapCircleAll(transform.position,mySpriteRenderer.bounds.size.x/4);
        // Each handled case below returns, so the first qualifying collider in the array decides
        // the outcome and later ones are ignored.
        for (int i = 0; i < allColliders.Length; i++)
        {

            // The character test comes first, so dropping onto a character wins over any area or
            // ground the same collider might also count as.
            if (allColliders[i].CompareTag(targetObjectTag))
            {
                CharacterManager chara = allColliders[i].GetComponent<CharacterManager>();
                print("Changing Clothes");


                //if player has no cloth to drag then 13 will be at index .
                //That's is now player will have 13 as cloth in hand means he has no cloth working
                if (currentIndexHolding != 13)
                {
    
                    if (gameObject.transform.tag == "Shirt")
                    {
                        // Swap example: the item holds 2 and the character wears shirt 5, so the
                        // character gets 2, the item keeps 5, and the sprite below shows folded
                        // garment 5.
                        int myStateShirtIndex = chara.currentShirtNumber;
                        chara.currentShirtNumber = currentIndexHolding;
                        currentIndexHolding = myStateShirtIndex;
                        chara.ChangeMyShirtTo(chara.currentShirtNumber);
                    }
                    else if (gameObject.transform.tag == "Pent")
                    {
                        // Same three-step swap as for shirts, using the pant number; the shoes
                        // branch below follows the same pattern.
                        int myStatePentIndex = chara.currentPentNumber;
                        chara.currentPentNumber = currentIndexHolding;
                        currentIndexHolding = myStatePentIndex;
                        chara.ChangeMyPentTo(chara.currentPentNumber);

                    }
                    else if (gameObject.transform.tag == "Shoes")
                    {
                        int myStateShoesIndex = chara.currentShoesNumber;
                        chara.currentShoesNumber = currentIndexHolding;
                        currentIndexHolding = myStateShoesIndex;
                        chara.ChangeMyShoesTo(chara.currentShoesNumber);

                    }
                }

                // This runs even when no swap happened, so the item always shows the folded sprite
                // of whatever it now holds.
                mySpriteRenderer.sprite = arrayOfFoldedTextures[currentIndexHolding];
          
                // Destroy is deferred to the end of the frame, so GetComponent below still finds
                // the old collider and a fresh BoxCollider2D is added, sized to the current
                // sprite.
                Destroy(GetComponent<BoxCollider2D>());
                if(gameObject.GetComponent<BoxCollider2D>())
                gameObject.AddComponent(typeof(BoxCollider2D));
                if (transform.childCount != 0)
                {
                    // The first child is hidden whenever the item folds, here, on the ground
                    // branch and in GoToGround.
                    transform.GetChild(0).gameObject.SetActive(false);
                }
                GoToGround();
                return;
          
            }

            // The ground test is an else-if of this one, so a collider carrying PlacingObjectData
            // is never treated as ground, even when it is not a listed area.
            if (allColliders[i].GetComponent<PlacingObjectData>())
            {

                int arrayLength = arrayOfAreasToCollideWith.Length;
          
                for (int j = 0; j < arrayLength; j++)
                {
                    // Only areas listed in arrayOfAreasToCollideWith are accepted, matched by the
                    // instance ID of the collider itself.
                    if (allColliders[i].GetInstanceID() == arrayOfAreasToCollideWith[j].GetInstanceID())
                    {
                        Debug.Log("Object is dragged inside an area");

                        PlacingObjectData placingData = allColliders[i].GetComponent<PlacingObjectData>();

                      
                        if (placingData.arrayOfPoints.Length != 0)
                        {
                           

                                // A result of -1 means the area has no free point; continue moves
                                // on to the next listed area instead of returning.
                                int index = FindNearestAvailableChildPointInArea(j);
                                if (index == -1)
                                    continue;
                                PlayARandomPlaceOrItemSound(placingData.arrayOfObjectPlacedSounds, placingData.isLoopType, placingData.myAudioSource);
                                Transform linePoint = placingData.arrayOfPoints[index];
                                // Assigning the parent keeps the world transform, so localScale is
                                // set back to originalScale explicitly before the 0.25 s move onto
                                // the point.
                                transform.parent = linePoint;
                                transform.localScale = originalScale;
                                ChangeMySortingOrderAccordingToPlace(placingData.getSortingOrderToPlace);
                                transform.DOMove(linePoint.position, 0.25f).OnComplete(() =>
                                {

                                });
                                // Reset areas shrink the item to zero, detach it, put it back at
                                // originalPosition and grow it back to originalScale over one
                                // second.
                                if (placingData.isTouchedObjectReset)
                                {
                                    transform.DOScale(0, 0.25f).OnComplete(() =>
                                    {
                                        transform.parent = null;
                                        transform.position = originalPosition;
                                        transform.DOScale(originalScale, 1);
                                    });
                                }
                                if (placingData.clipToPlay != null)
                                {
                                    // The clip is played by name on the Animator at the root of
                                    // this item's hierarchy.
                                    transform.root.GetComponent<Animator>().Play(placingData.clipToPlay.name);
                                }
                            
                        }
                        else
                        {
                            // Areas without points take the item as a child where it already is,
                            // with no movement.
                            transform.parent = placingData.transform;
                            transform.localScale = originalScale;
                            ChangeMySortingOrderAccordingToPlace(placingData.getSortingOrderToPlace);
         
                        }
                        return;
                    }
                  
                }
              
            }
            //THIS WILL RUN OVER HERE AFTER KEEPING OBJECT TO GROUND
            else if (allColliders[i].CompareTag("Ground"))
            {
                // On a ground hit the item folds and re-sorts in place, with no drop tween, unlike
                // GoToGround.
                mySpriteRenderer.sprite = arrayOfFoldedTextures[currentIndexHolding];
                Destroy(GetComponent<BoxCollider2D>());
                print("onGround");

                if (gameObject.GetComponent<BoxCollider2D>())
                    gameObject.AddComponent<BoxCollider2D>();
                if (transform.childCount != 0)
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                }
                ChangeMySortingOrder();
                return;
            }
        }

        //here if somehow object is kept onGround area then also it will work

        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector3.down, 3);
        // This is the fallback when no overlapping collider decided: it checks every hit within 3
        // units straight down, in order.
        for (int i = 0; i < hits.Length; i++)
        {

            if (hits[i].collider.GetComponent<PlacingObjectData>())
            {
                int arrayLength = arrayOfAreasToCollideWith.Length;

                for (int j = 0; j < arrayLength; j++)
                {
                    if (hits[i].collider.GetInstanceID() == arrayOfAreasToCollideWith[j].GetInstanceID())
                    {
                        Debug.Log("We raycasted and get an area with points or nor..");
                        PlacingObjectData placingObjectData = hits[i].collider.GetComponent<PlacingObjectData>();


                        if (placingObjectData.arrayOfPoints.Length != 0)
                        {
                            // As in the overlap path, -1 skips to the next listed area.
                            int index = FindNearestAvailableChildPointInArea(j);
                            if (index == -1)
                                continue;

                            Transform linePoint = placingObjectData.arrayOfPoints[index];
                            transform.parent = linePoint;
                            transform.localScale = originalScale;
                            ChangeMySortingOrderAccordingToPlace(placingObjectData.getSortingOrderToPlace);

                            transform.DOMove(linePoint.position, 0.25f).OnComplete(() =>
                            {

                            });



                            // Here the Animator is taken from this object itself, not from the
                            // root as in the overlap path.
                            if (placingObjectData.clipToPlay != null)
                            {
                                GetComponent<Animator>().Play(placingObjectData.clipToPlay.name);
                            }
                        }
                        else
                        {
                            
                            
                            transform.parent = placingObjectData.transform;
                            transform.localScale = originalScale;
                            ChangeMySortingOrderAccordingToPlace(placingObjectData.getSortingOrderToPlace);

                            // Without points, the item slides over 0.5 s to the area's y, keeping
                            // its own x and setting z to 0.
                            transform.DOMove(new Vector3(transform.position.x, hits[i].collider.transform.position.y, 0), 0.5f).OnComplete(() =>
                            {

                            });
                        }
                        return;
                    }
                }
  
            }
            else if (hits[i].collider.CompareTag("Ground"))
            {
                // For ground below, GoToGround picks the nearest ground object and drops the item
                // onto it.
                GoToGround();
                return;
            }
        }
    }

    public void GoToGround()
    {

        // At least one Ground-tagged object must exist; with none, reading element 0 below throws.
        GameObject[] arrayOfObjects = GameObject.FindGameObjectsWithTag("Ground");
        print("here in cloths");
        float[] arrayOfvalues = new float[arrayOfObjects.Length];
        for (int i = 0; i < arrayOfvalues.Length; i++)
        {
            arrayOfvalues[i] = Vector3.Distance(transform.position, arrayOfObjects[i].transform.position);
        }
        // This is a linear minimum search; for example, distances 4.2, 1.5 and 3.0 give index 1.
        // Ties keep the earlier object because the comparison is strict.
        float min = arrayOfvalues[0];
        int index = 0;
        for (int i = 1; i < arrayOfvalues.Length; i++)
        {
            if (min > arrayOfvalues[i])
            {
                min = arrayOfvalues[i];
                index = i;
            }
        }



        mySpriteRenderer.sprite = arrayOfFoldedTextures[currentIndexHolding];
       

        print("Going to Ground");
        if (transform.childCount != 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        // Only Y is tweened, so the item drops straight down to the chosen ground's height, and
        // its sorting order changes after the 0.5 s move finishes.
        transform.DOMoveY(arrayOfObjects[index].transform.position.y, 0.5f).OnComplete(() =>
                                {

                                    ChangeMySortingOrder();
                                });
    }

}
