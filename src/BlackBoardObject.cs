/*
 * Lets the player drag notepad sprites with the mouse inside this object's sprite bounds. On press
 * it picks the first notepad under the cursor and sets CameraController.stop so the camera does
 * not scroll. While the button is held it moves that notepad, clamped to the board, and on release
 * it frees the camera again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackBoardObject : MonoBehaviour {

    public bool getAutoChilds;
    public GameObject[] arrayOfNotepads;
    SpriteRenderer movementArea;
    float height, width;

    Camera myCamera;

    private Vector3 location;

    [HideInInspector]
    public GameObject selectedItem;
    bool stop;
    Vector3 previousPosition;
    Vector3 offset;
    Vector3 curScreenPoint;
    Vector3 curPosition;

    void Start()
    {
        myCamera = Camera.main;

        movementArea = GetComponent<SpriteRenderer>();
        // Half extents, so the clamp below measures from the board's transform position.
        width = movementArea.bounds.size.x/2;
        height = movementArea.bounds.size.y/2;

        // When set, every direct child replaces the inspector list as a draggable notepad.
        if (getAutoChilds)
        {
            int i, n = transform.childCount;

            arrayOfNotepads = new GameObject[n];

            for (i = 0; i < n; i++)
            {
                arrayOfNotepads[i] = transform.GetChild(i).gameObject;

            }
        }
    }

    void Update()
    {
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

        int i, n = arrayOfNotepads.Length;

        for (i = 0; i < n; i++)
        {
            if (arrayOfNotepads[i].GetComponent<SpriteRenderer>().bounds.Contains(location))
            {

                CameraController.stop = true;
                stop = true;
                selectedItem = arrayOfNotepads[i];

                // The grab offset stops the notepad from jumping so that its pivot sits under the
                // cursor.
                offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                break;
            }
        }
    }

    void OnTouchMoved()
    {


        if (selectedItem != null)
        {
            curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;

            //clamp
            curPosition.x = Mathf.Clamp(curPosition.x, movementArea.transform.position.x - width, movementArea.transform.position.x + width);
            // The lower limit is raised by 0.6 units; for example, with the board at y 0 and 4
            // units tall, y is held between -1.4 and 2.
            curPosition.y = Mathf.Clamp(curPosition.y, movementArea.transform.position.y  - (height - 0.6f), movementArea.transform.position.y + height);



            selectedItem.transform.position = curPosition;
        }
    }

    void OnTouchEnded()
    {
        // Only a release that ends a drag clears the camera stop.
        if (selectedItem != null)
        {
            CameraController.stop = false;
            selectedItem = null;
            stop = false;
        }
    }
}
