/*
 * Draws strokes from bottles onto sticky pads. Pressing inside a bottle's collider bounds selects
 * it, and while the button stays held, that bottle's tip point is tracked. When the tip first
 * enters a pad, a dot prefab tinted for that bottle is spawned on the pad, and its LineRenderer
 * then grows by the tip position every frame. Releasing clears the selection so the next press
 * starts a new stroke, and each new line gets a higher sorting order so later strokes draw over
 * earlier ones.
 */
using UnityEngine;

public class DotManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it is null for anything reading it before this object's Start runs.
    /// </summary>
    public static DotManager instance;
    public GameObject dot1;
    public GameObject dot2;
    GameObject currentDot;
    LineRenderer currentLine;
    public int currentSortingOrder = 10;
    bool dotGenerated;
    Vector3 dotStartingPosition;
    public Collider2D[] stickypad;
    /// <summary>
    /// Shares indices with bottles: the tip tracked for bottle i is pointerToPoint[i].
    /// </summary>
    public Transform[] pointerToPoint;
    public GameObject[] bottles;


    Vector3 location;
    Camera myCamera;
    /// <summary>
    /// -1 means no bottle is held; it is only used as an index while stop is true.
    /// </summary>
    int currentSelectedBottle = -1;
    GameObject selectedItem;
    /// <summary>
    /// True while a bottle is held; it blocks reselection and enables drawing.
    /// </summary>
    bool stop;
    Vector3 previousPosition;
    // Use this for initialization
    void Start()
    {
        myCamera = Camera.main;
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Down, up and held are exclusive within a frame, so the press frame only selects and
        // drawing begins on the next frame.
        if (Input.GetMouseButtonDown(0))
        {
            OnTouchBegin();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            OnTouchEnded();

        }
        else if (Input.GetMouseButton(0))
        {
            OnTouchMoved();
        }
    }

    void OnTouchBegin()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0f;
        if (!stop)
        {

            for (int i = 0; i < bottles.Length; i++)
            {
                // The test uses the collider's axis-aligned bounds, not its polygon, and the first
                // bottle in array order whose box contains the click wins.
                bool isInBound = bottles[i].GetComponent<PolygonCollider2D>().bounds.Contains(location);
                if (isInBound)
                {
                    currentSelectedBottle = i;
                    print(currentSelectedBottle);
                    stop = true;

                    break;

                }
            }


        }

    }



    void OnTouchMoved()
    {
        if (stop)

        {



            location = myCamera.ScreenToWorldPoint(Input.mousePosition);
            location.z = 0f;

            for (int i = 0; i < stickypad.Length; i++)
            {
                // The pad test uses the bottle's tip, not the cursor, so the stroke starts where
                // the tip is.
                bool isInBound = stickypad[i].bounds.Contains(pointerToPoint[currentSelectedBottle].position);
                if (isInBound)
                {
                    if (!dotGenerated)
                    {
                        // Only one dot is spawned per press; later frames extend its line instead.
                        dotGenerated = true;
                        // Bottles 0 to 3 use dot1 and every other index uses dot2.
                        if (currentSelectedBottle == 0 || currentSelectedBottle == 1 || currentSelectedBottle == 2 || currentSelectedBottle == 3)
                        {
                            currentDot = Instantiate(dot1, stickypad[i].transform);
                        }
                        else
                        {

                            currentDot = Instantiate(dot2, stickypad[i].transform);
                        }
                        currentDot.transform.position = pointerToPoint[currentSelectedBottle].position;
                        // Indices above 8 keep the prefab's own color. Custom colors divide 0 to
                        // 255 components by 255; for example, 253/255f is about 0.99.
                        if (currentSelectedBottle == 0)
                        {
                            currentDot.GetComponent<Renderer>().material.color = Color.red;
                        }
                        else if (currentSelectedBottle == 1)
                        {
                            currentDot.GetComponent<Renderer>().material.color = Color.green;
                        }
                        else if (currentSelectedBottle == 2)
                        {
                            currentDot.GetComponent<Renderer>().material.color = Color.blue;
                        }
                        else if (currentSelectedBottle == 3)
                        {
                            currentDot.GetComponent<Renderer>().material.color = new Color(253/ 255f, 133/255f, 53/255f);
                        }



                        else if (currentSelectedBottle == 4)
                        {
                            currentDot.GetComponent<Renderer>().material.color = Color.red;
                        }
                        else if (currentSelectedBottle == 5)
                        {

                            currentDot.GetComponent<Renderer>().material.color = new Color(240/255f, 90/255f, 212/255f);
                        }
                        else if (currentSelectedBottle == 6)
                        {
                            currentDot.GetComponent<Renderer>().material.color = new Color(90/255f, 240/255f, 118/255f);
                        }
                        else if (currentSelectedBottle == 7)
                        {
                            currentDot.GetComponent<Renderer>().material.color = new Color(22/255f, 36/255f, 237/255f);
                        }
                        else if (currentSelectedBottle == 8)
                        {
                            currentDot.GetComponent<Renderer>().material.color = Color.black;
                        }


                        // The line starts at the tip. The post-increment gives the first line
                        // order 10, the next 11, and so on.
                        currentLine = currentDot.GetComponent<LineRenderer>();
                        currentLine.SetPosition(0, pointerToPoint[currentSelectedBottle].position);
                        currentLine.sortingOrder = currentSortingOrder++;
                 

                        // Leaving the pad loop right after spawning means the creation frame adds
                        // no extra points.
                        break;
                    }
                    // Appending grows the count by one and writes the new last slot; for example,
                    // count 3 becomes 4 and index 3 gets the tip.
                    currentLine.positionCount += 1;
                    currentLine.SetPosition(currentLine.positionCount - 1, pointerToPoint[currentSelectedBottle].position);
                }
                else if (currentDot != null)
                {
                    // Once a dot exists, every pad in the loop appends the tip even when the tip
                    // is outside that pad, so the line keeps following the tip off the pad.
                    currentLine.positionCount += 1;
                    currentLine.SetPosition(currentLine.positionCount - 1, pointerToPoint[currentSelectedBottle].position);
                }

            }

        }


    }

    void OnTouchEnded()
    {

        // The spawned dot and its line stay in the scene under their pad; only the references are
        // cleared.
        stop = false;
        if (currentDot != null)
        {

            

        }
        currentDot = null;
        currentLine = null;
        dotGenerated = false;
        currentSelectedBottle = -1;


    }


}
