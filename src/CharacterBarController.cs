/*
 * Runs a scrollable bar of standing points that holds characters and slides into view with the
 * camera when its panel button is pressed. Start places the bar below the camera, works out how
 * far it may scroll, collects the standing points and then closes the panel. While the panel is
 * open, Update turns mouse press, hold and release into OnTouchBegin, OnTouchMoved and
 * OnTouchEnded. These either scroll the bar or, when ItemMover holds a "Character", shift
 * occupants aside and drop the character into the nearest empty point. OpenPanel and ClosePanel
 * run the same three 0.8 second tweens in opposite directions, and the private stop flag blocks
 * input between them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterBarController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start; CharacterManager uses it to
    /// send a character back to a standing point.
    /// </summary>
    public static CharacterBarController instance;
    /// <summary>
    /// When set at Start, SetPanelRelatedSettings widens the sliced sprite once and then clears the
    /// flag.
    /// </summary>
    public bool isScrollingOff;
    /// <summary>
    /// Changed only in the tween completion callbacks, so it keeps its old value during the 0.8
    /// second open and close animations.
    /// </summary>
    [HideInInspector]
    public bool isCharacterPanelOpen;

    //V.V.V.V.V.V.V.V.V.Character Related Properties V.V.V.V.V.V.V.V.V.V.V.V.V
    [Header("For Character Properties In Panel")]
    public bool isAutoGetStandingPoints;
    /// <summary>
    /// A point holds its character as its first child and counts as empty when it has no children;
    /// the array order is the order in which occupants are shifted along.
    /// </summary>
    public Transform[] arrayOfStandingPoints;
    /// <summary>
    /// When set, Start writes CharacterScalingUpFactor into originalScale of every current
    /// occupant.
    /// </summary>
    public bool MakeScalingUpFactor_CharacterScale;
    //V.V.V.V.V.V.V.V.V.V.V.V.V.V.V For Panel Button V.V.V.V.V.V.V.V.V.V.V.V.V.V
    [Header("Panel Button Properties")]
    public Transform characterPanelTransform;
    /// <summary>
    /// Made non-interactable while the panel tweens run, so a second press cannot start the
    /// opposite tween halfway through.
    /// </summary>
    private Button characterPanelButton;
    /// <summary>
    /// Local y targets for the button tween in ClosePanel and OpenPanel.
    /// </summary>
    public float ButtonYPositionWithHiddenPanel;
    public float ButtonYPositionWithShowingPanel;

    private Camera myCamera;
    [HideInInspector]
    public SpriteRenderer myBarRenderer;
    /// <summary>
    /// Mouse position in world space with z forced to 0, so the 2D bounds checks compare points on
    /// the sprite plane.
    /// </summary>
    private Vector3 location;
    /// <summary>
    /// True from a press until its release; Update calls OnTouchMoved only while it is set.
    /// </summary>
    private bool onTouchMove = false;
    /// <summary>
    /// Whether the current press began inside the bar; only such a press scrolls the bar.
    /// </summary>
    private bool onBarTouch = false;
    /// <summary>
    /// Bar height in world units; opening moves the bar up and the camera down by this amount.
    /// </summary>
    private float panelHeight;
    private float originalPositionY;
    /// <summary>
    /// Both are read by CalculatePositionsData and serve as the closed-state tween targets.
    /// </summary>
    private float cameraInitPositionY;
    [Range(0, 2)]
    [Space(10)]
    public float CharacterScalingUpFactor = 0.7f;           //On Shelf Layout
    [Range(0, 2)]
    public float CharacterScalingDownFactor = 0.1f;         //InGame
    /// <summary>
    /// Clamp range for the bar's x while scrolling, computed in SetPanelRelatedSettings.
    /// </summary>
    private float minimum_BarX, maximum_BarX;
    /// <summary>
    /// ClosePanel sets it at once, and it is cleared only when the open tween finishes;
    /// PanelButtonFunction reads it to choose between opening and closing.
    /// </summary>
    bool stop = true;       // If no stop is added then before finishing of background bounds checking the Panel will be opened
    /// <summary>
    /// The scroll offset is measured from these press-time values rather than from frame to frame,
    /// so the bar tracks the pointer without accumulating error.
    /// </summary>
    private Vector3 TouchStartingPosition = Vector3.zero;
    private Vector3 currentTouchPosition = Vector3.zero;
    private Vector3 PanelStartingPostion = Vector3.zero;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Camera and renderer must exist before SetPanelRelatedSettings uses them, and
        // CalculatePositionsData runs after it so originalPositionY records the repositioned bar.
        myCamera = Camera.main;
        myBarRenderer = GetComponent<SpriteRenderer>();
        //Getting Panel Related Settings
        SetPanelRelatedSettings();
        CalculatePositionsData();
        // Replaces the inspector array with the direct children in hierarchy order; this must
        // happen before the scaling loop and ClosePanel, which both walk the array.
        if (isAutoGetStandingPoints)
        {
            int numberOfChilds = transform.childCount;
            arrayOfStandingPoints = new Transform[numberOfChilds];
            for (int i = 0; i < numberOfChilds; i++)
            {
                arrayOfStandingPoints[i] = transform.GetChild(i);
            }
        }
        if (MakeScalingUpFactor_CharacterScale)
        {
            for (int i = 0; i < arrayOfStandingPoints.Length; i++)
            {
                // Only the first child of a point is treated as its character, and it must carry a
                // CharacterManager.
                if (arrayOfStandingPoints[i].childCount!=0)
                {
                    arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager>().originalScale = new Vector3(CharacterScalingUpFactor, CharacterScalingUpFactor, 1);
                }
            }
        }
        //Subscribing to CharacterPanelButton Panel
        characterPanelButton = characterPanelTransform.GetComponent<Button>();
        characterPanelButton.onClick.AddListener(() =>
        {
            PanelButtonFunction();
        });
        //Changing the Layout Name of the Bar and its child
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
        {
            // GetComponentsInChildren without arguments skips inactive objects, so only active
            // renderers of the bar and its occupants are moved to "Character_Layer".
            renderer.sortingLayerName = "Character_Layer";
        }
        foreach (Anima2D.SpriteMeshInstance tempObject in GetComponentsInChildren<Anima2D.SpriteMeshInstance>())
        {
            tempObject.sortingLayerName = "Character_Layer";
        }
        // Starting closed also deactivates the bar once the close tween completes.
        ClosePanel();
    }

    // Update is called once per frame
    void Update()
    {
        // The branches exclude each other within a frame, so no move is handled on a press or
        // release frame, and no input at all is read while stop is true.
        if (!stop)
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchBegin();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnTouchEnded();
            }
            else if (onTouchMove)
            {
                OnTouchMoved();
            }
    }

    void OnTouchBegin()
    {

        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;
        // Returning here leaves onTouchMove unset, so a press on a selected UI element neither
        // scrolls nor rearranges anything.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            // Do nothing  due to UI Touch Begin.
            return;
        }
        // Dragging should happens here first…..then sorting and everything should be managed
        onBarTouch = myBarRenderer.bounds.Contains(location);
        // CameraController.stop stays true until OnTouchEnded; the stored start values anchor the
        // scroll offset.
        if (onBarTouch)
        {
            CameraController.stop = true;
            TouchStartingPosition = Input.mousePosition;
            PanelStartingPostion = transform.localPosition;
        }
        // Set even when the press misses the bar, so a character dragged onto the bar later can
        // still push occupants aside.
        onTouchMove = true;
    }

    void OnTouchMoved()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;
        // A held item takes priority: the bar never scrolls while ItemMover.selectedItem is set.
        if (ItemMover.selectedItem != null)
        {
            //Character Part is Begin Dragged 
            //But whether inside the range is not determined
            Transform objectDragged = ItemMover.selectedItem.transform;         // Object
            if (objectDragged.CompareTag("Character"))
            {
                if (myBarRenderer.bounds.Contains(objectDragged.position))
                {
                    //Rearranging Position Now
                    int indexWhereToProcess = FindTheNearestChildPoint(objectDragged.transform);
                    int numberOfStandingPoints = arrayOfStandingPoints.Length;
                    // If no point is empty, firstEmptyIndex stays 0.
                    int firstEmptyIndex = 0;
                    for (int i = 0; i < numberOfStandingPoints; i++)
                    {
                        if (arrayOfStandingPoints[i].childCount == 0)
                        {
                            firstEmptyIndex = i;
                            break;
                        }
                    }
                    if (firstEmptyIndex > indexWhereToProcess)
                    {
                        // Reparenting appends the moved character as the last child, so
                        // GetChild(0) of the next point is still that point's own occupant when
                        // the loop reaches it. Example: with points 0 to 3, 0, 1 and 2 filled and
                        // nearest 1, the occupant of 1 moves to 2, then the old occupant of 2
                        // moves to 3, leaving 1 free.
                        for (int i = indexWhereToProcess; i < firstEmptyIndex; i++)
                        {
                            if (arrayOfStandingPoints[i].childCount != 0)
                            {
                                Transform tempTransform = arrayOfStandingPoints[i].GetChild(0);
                                tempTransform.parent = arrayOfStandingPoints[i + 1].transform;
                                tempTransform.transform.DOLocalMoveX(0, 0.25f);
                            }
                        }
                    }
                    else if (firstEmptyIndex < indexWhereToProcess)
                    {
                        // The same shift in reverse. Example: with 0, 2 and 3 filled and nearest
                        // 3, the occupant of 3 moves to 2, then the old occupant of 2 moves to 1,
                        // leaving 3 free.
                        for (int i = indexWhereToProcess; i > firstEmptyIndex; i--)
                        {
                            if (arrayOfStandingPoints[i].childCount != 0)
                            {
                                Transform tempTransform = arrayOfStandingPoints[i].GetChild(0);
                                tempTransform.parent = arrayOfStandingPoints[i - 1].transform;
                                tempTransform.transform.DOLocalMoveX(0, 0.25f);
                            }
                        }
                    }
                    // Once the nearest point is the first empty one, neither branch runs, so
                    // calling this every frame stops shifting; the return also skips scrolling.
                    return;
                }
            }



        }
        else if (onBarTouch && myBarRenderer.bounds.Contains(location))
        {
            currentTouchPosition = Input.mousePosition;
            // Example: dragging 2 world units right from the press puts the bar at its press-time
            // local x plus 2, clamped to minimum_BarX..maximum_BarX, with y and z unchanged.
            Vector3 offset = myCamera.ScreenToWorldPoint(currentTouchPosition) - myCamera.ScreenToWorldPoint(TouchStartingPosition);
            Vector3 targetPosition = PanelStartingPostion + offset;
            transform.localPosition = new Vector3(Mathf.Clamp(targetPosition.x, minimum_BarX, maximum_BarX), transform.localPosition.y, transform.localPosition.z);
        }
    }

    void OnTouchEnded()
    {
        // Both flags are released on every release, whether or not a character is dropped.
        onTouchMove = false;
        CameraController.stop = false;

        if (ItemMover.selectedItem != null)
        {

            //Character Part is End Dragged
            //But whether inside the range is not determined
            Transform objectDragged = ItemMover.selectedItem.transform;         // Object

            if (objectDragged.CompareTag("Character"))
            {
                // The drop happens only for a "Character" whose position lies inside the bar;
                // otherwise nothing here changes the held item.
                if (myBarRenderer.bounds.Contains(objectDragged.position))
                {
                    //Rearranging Position Now
                    ItemMover.selectedItem = null;

                    //Changing my Sorting Layers
                    int numberOfSpriteRenderers = 0;
                    // Resetting the layer on every renderer makes the character draw with the bar
                    // again.
                    SpriteRenderer[] spriteRenderers = objectDragged.GetComponentsInChildren<SpriteRenderer>();
                    numberOfSpriteRenderers = spriteRenderers.Length;

                    for (int i = 0; i < numberOfSpriteRenderers; i++)
                    {
                        spriteRenderers[i].sortingLayerName = "Character_Layer";
                    }
                    //Changing My Mesh Renderers layers
                    Anima2D.SpriteMeshInstance[] spriteMeshInstances = objectDragged.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
                    numberOfSpriteRenderers = spriteMeshInstances.Length;
                    for (int j = 0; j < numberOfSpriteRenderers; j++)
                    {
                        spriteMeshInstances[j].sortingLayerName = "Character_Layer";
                    }


                    // Detaching first means a point it may still be parented to counts as empty in
                    // the search.
                    objectDragged.parent = null;
                    int indexToBePlaced = FindTheNearestChild_WithoutParent(objectDragged);
                    objectDragged.parent = arrayOfStandingPoints[indexToBePlaced];
                    objectDragged.localPosition = Vector3.zero;
                    // The scale is set at once rather than tweened, and the first clip of its
                    // animator controller is played by name.
                    objectDragged.localScale = new Vector3(CharacterScalingUpFactor, CharacterScalingUpFactor, 1);
                    objectDragged.GetComponent<Animator>().Play(objectDragged.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].name);

                    if (objectDragged.GetComponent<Interactable>())
                    {
                        objectDragged.GetComponent<Interactable>().StopLoopSound();
                    }

                    // For each of the two hands, an object held under the hand's first child has
                    // its loop sound stopped and is reset, then the hand is hidden; every hand
                    // needs at least one child for GetChild(0).
                    for (int i = 0; i < 2; i++)
                    {
                        if (objectDragged.GetComponent<CharacterManager>().arrayOfHands[i].GetChild(0).childCount != 0)
                        {
                            objectDragged.GetComponent<CharacterManager>().arrayOfHands[i].GetChild(0).GetChild(0).GetComponent<Interactable>().StopLoopSound();
                            objectDragged.GetComponent<CharacterManager>().arrayOfHands[i].GetChild(0).GetChild(0).GetComponent<Interactable>().ResetMe();

                        }
                        objectDragged.GetComponent<CharacterManager>().arrayOfHands[i].gameObject.SetActive(false);
                    }
                    // The character's own placing data is switched off while it stands on the bar.
                    if (objectDragged.GetComponent<PlacingObjectData>())
                    {
                        objectDragged.GetComponent<PlacingObjectData>().enabled = false;
                    }
                }
            }
           
        }
    }
    #region Utility Methods

    void SetPanelRelatedSettings()
    {
        // x..... Setting My Position Dynamically also.....
        float camWidth = myCamera.orthographicSize * Screen.width / Screen.height;

        panelHeight = myBarRenderer.bounds.size.y;
        // Puts the bar's top edge CameraController.maxHeight below the camera's y.
        myBarRenderer.transform.position =
            new Vector3(myBarRenderer.transform.position.x,
            (myCamera.transform.position.y - CameraController.maxHeight) - myBarRenderer.bounds.size.y / 2, myBarRenderer.transform.position.z);
        float leftXPosition = myBarRenderer.transform.position.x - myBarRenderer.bounds.size.x / 2;
        float rightmostXPosition = myBarRenderer.transform.position.x + myBarRenderer.bounds.size.x / 2;
        // Example: a bar 30 wide centred at x 0, with camWidth 8.89, gets minimum_BarX -6.11 and
        // maximum_BarX 6.11.
        minimum_BarX = leftXPosition + camWidth;
        maximum_BarX = rightmostXPosition - camWidth;

        //Checking If Scrolling is there we are changing its Scroll Type
        if (isScrollingOff)
        {
            // The flag is cleared before the recursive call, so the recursion runs once. Example:
            // a bar 10 wide at x 0 with unit scale has minimum_BarX 3.89, is widened by 7.78 to
            // 17.78 (the full view width), and the second pass yields a scroll range of 0 to 0.
            isScrollingOff = false;
            myBarRenderer.drawMode = SpriteDrawMode.Sliced;
            //changing the size of renderer and then assigning it
            myBarRenderer.size = new Vector3(myBarRenderer.size.x + (minimum_BarX) * 2, myBarRenderer.size.y); ;
            SetPanelRelatedSettings();
        }
    }

    /// <summary>
    /// Returns the index of the standing point closest to the object, occupied or not; the strict
    /// comparison keeps the lowest index on ties, and the array must not be empty.
    /// </summary>
    int FindTheNearestChildPoint(Transform objectDragged)
    {

        float[] distanceFromEachOther = new float[arrayOfStandingPoints.Length];
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            distanceFromEachOther[i] = Vector3.Distance(objectDragged.transform.position, arrayOfStandingPoints[i].position);
        }
        float minNumber = distanceFromEachOther[0];
        int minIndex = 0;
        for (int i = 0; i < distanceFromEachOther.Length; i++)
        {
            if (minNumber > distanceFromEachOther[i])
            {
                minNumber = distanceFromEachOther[i];
                minIndex = i;
            }
        }
        return minIndex;
    }

    //This function Returns the Index where character should be Placed that means empty index
    public int FindTheNearestChild_WithoutParent(Transform objectDragged)
    {
        // Occupied points get a distance of 100, so any empty point nearer than that wins; if
        // every point is occupied, all entries are 100 and index 0 is returned.
        int TotalNumberOfStandingPoints = arrayOfStandingPoints.Length;
        float[] distanceFromEachOther = new float[TotalNumberOfStandingPoints];
        for (int i = 0; i < TotalNumberOfStandingPoints; i++)
        {
            if (arrayOfStandingPoints[i].childCount == 0)
            {
                distanceFromEachOther[i] = Vector3.Distance(objectDragged.transform.position, arrayOfStandingPoints[i].position);
            }
            else
            {
                distanceFromEachOther[i] = 100f;
            }
        }

        //Getting the closets smallest value
        float minNumber = distanceFromEachOther[0];
        int minIndex = 0;
        for (int i = 0; i < distanceFromEachOther.Length; i++)
        {
            if (minNumber > distanceFromEachOther[i])
            {
                minNumber = distanceFromEachOther[i];
                minIndex = i;
            }
        }
        return minIndex;
    }

    /// <summary>
    /// Used when opening: occupants tween to CharacterScalingUpFactor over 0.8 seconds, their
    /// placing data is switched off, and both hands are hidden.
    /// </summary>
    void ScaleUpCharacter()
    {
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            if (arrayOfStandingPoints[i].childCount != 0)
            {
                arrayOfStandingPoints[i].GetChild(0).DOScale(CharacterScalingUpFactor, 0.8f);
                //.....To Disable The placing Properties......
                if (arrayOfStandingPoints[i].GetChild(0).GetComponent<PlacingObjectData>())
                {
                    arrayOfStandingPoints[i].GetChild(0).GetComponent<PlacingObjectData>().enabled = false;
                }
                for (int j = 0; j < 2; j++)
                {
                    arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager>().arrayOfHands[j].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Used when closing; only the scale changes.
    /// </summary>
    void ScaleDownCharacter()
    {
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            if (arrayOfStandingPoints[i].childCount != 0)
            {
                arrayOfStandingPoints[i].GetChild(0).DOScale(CharacterScalingDownFactor, 0.8f);
            }
        }
    }

    #endregion
    #region Main Helper Methods
    public void CalculatePositionsData()
    {
        // The values read here become the targets that ClosePanel returns the bar and camera to.
        myCamera = Camera.main;
        originalPositionY = transform.localPosition.y;
        cameraInitPositionY = myCamera.transform.position.y;
    }

    public void PanelButtonFunction()
    {
        //If character is in hand then .......
        if (ItemMover.selectedItem != null)
        {
            // A held character is dropped through OnTouchEnded first, so it lands on a point
            // before the bar moves.
            OnTouchEnded();
        }
        // stop is true while the panel is closed, closing or still opening, so any of those states
        // leads to OpenPanel.
        if (stop)
            OpenPanel();
        else
            ClosePanel();
    }

    public void OpenPanel()
    {
        // The bar is activated before its tweens start, since closing leaves it inactive; input
        // through Update resumes only in the completion callback.
        characterPanelButton.interactable = false;
        CameraController.stop = true;
        gameObject.SetActive(true);
        ScaleUpCharacter();

        characterPanelTransform.DOLocalMoveY(ButtonYPositionWithShowingPanel, 0.8f);
        transform.DOLocalMoveY(originalPositionY + panelHeight, 0.8f);
        myCamera.transform.DOMoveY(cameraInitPositionY - panelHeight, 0.8f).OnComplete(() =>
        {
            CameraController.stop = false;
            stop = false;
            characterPanelButton.interactable = true;
            isCharacterPanelOpen = true;
            // On completion, every current occupant is allowed to be dragged.
            for (int i = 0; i < arrayOfStandingPoints.Length; i++)
            {
                if (arrayOfStandingPoints[i].childCount != 0)
                {
                    arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager>().isAllowToDrag = true;
                }
            }
        });
    }

    public void ClosePanel()
    {
        // Now Making It False
        characterPanelButton.interactable = false;
        // stop is set at once, so Update ignores input for the whole close tween.
        CameraController.stop = true;
        stop = true;
        //Not letting allow current to grab is for prevent after character panel is open 
        //{current Object grabbing} Because if current objecting is grabbed then collsion is creating problem
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            // Occupants lose drag permission before they shrink.
            if (arrayOfStandingPoints[i].childCount!=0)
            {
                arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager>().isAllowToDrag = false;
            }
        }
        //Resetting .....
        foreach (AttacherObjects tempObject in transform.GetComponentsInChildren<AttacherObjects>())
        {
            // Every AttacherObjects under the bar, including those on occupants, is reset.
            tempObject.ResetAttacherObject();
        }
        ScaleDownCharacter();

        characterPanelTransform.DOLocalMoveY(ButtonYPositionWithHiddenPanel, 0.8f);
        transform.DOLocalMoveY(originalPositionY, 0.8f);
        myCamera.transform.DOMoveY(cameraInitPositionY, 0.8f).OnComplete(() =>
        {
            CameraController.stop = false;
            // Deactivating the object also stops Update on this component until OpenPanel
            // activates it again.
            gameObject.SetActive(false);
            characterPanelButton.interactable = true;
            isCharacterPanelOpen = false;
        });
    }
    #endregion
}
