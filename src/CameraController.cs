/*
 * Scrolls the camera sideways by dragging with touch or mouse, keeping the view inside the
 * background sprite. Start computes the allowed x range from the background width and the visible
 * half width. A press records the start point, and each move shifts the camera by the opposite of
 * the pointer's world movement, clamped to that range. The static stop flag, set by other scripts,
 * freezes scrolling while they handle a drag.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    [Header("For Camera Working Type")]
    public bool isTouchEnabled;
    public bool isAllowToScrollCamera = true;

    public Transform bgTransform;

    Camera myCamera;

    /// <summary>
    /// Shared by all instances and set from other scripts such as BlackBoardObject; it is checked
    /// on press and on every move.
    /// </summary>
    public static bool stop;

    Vector3 TouchStartingPosition = Vector3.zero;
    Vector3 currentTouchPosition = Vector3.zero;
    Vector3 CameraStartingPostion = Vector3.zero;

    float minimum_CameraX;
    float maximum_CameraX;

    [HideInInspector]
    public static float maxHeight;

    bool onTouchMove;

    int currentFingerID;

    void OnEnable()
    {
        maxHeight = bgTransform.GetComponent<SpriteRenderer>().bounds.size.y / 2;
    }

    // Use this for initialization
    void Start()
    {
        myCamera = Camera.main;
        SetCameraRelatedSettings();

    }

    // Update is called once per frame
    void Update()
    {

        if (isAllowToScrollCamera)
        {
            if (isTouchEnabled)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        OnTouchBegin(touch.position);

                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        if (!stop)
                        {
                            // Only the finger recorded on the previous move frame drives the
                            // camera, so the first move of a different finger just records its ID.
                            if (touch.fingerId == currentFingerID)
                            {
                                currentTouchPosition = touch.position;

                                Vector3 diff = myCamera.ScreenToWorldPoint(currentTouchPosition) - myCamera.ScreenToWorldPoint(TouchStartingPosition);

                                // Negated so the scene appears to follow the pointer: dragging
                                // right moves the camera left.
                                diff *= -1f;

                                Vector3 destination = CameraStartingPostion + diff;

                                // Only x changes; y is kept and z is fixed at -10.
                                transform.position = new Vector3(Mathf.Clamp(destination.x, minimum_CameraX, maximum_CameraX), transform.position.y, -10);
                            }

                        }

                        currentFingerID = touch.fingerId;
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        OnTouchEnded();
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    OnTouchBegin(Input.mousePosition);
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
        }
    }


    void OnTouchBegin(Vector3 mousePosition)
    {

        // A press while a UI element is selected does not start a drag.
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }

        if (!stop)
        {
            TouchStartingPosition = mousePosition;
            CameraStartingPostion = transform.position;
            onTouchMove = true;

        }
    }

    void OnTouchMoved()
    {

        if (!stop)
        {
            currentTouchPosition = Input.mousePosition;

            Vector3 diff = myCamera.ScreenToWorldPoint(currentTouchPosition) - myCamera.ScreenToWorldPoint(TouchStartingPosition);

            diff *= -1f;

            Vector3 destination = CameraStartingPostion + diff;

            transform.position = new Vector3(Mathf.Clamp(destination.x, minimum_CameraX, maximum_CameraX), transform.position.y, -10);

        }

    }

    void OnTouchEnded()
    {
        onTouchMove = false;
    }



    void SetCameraRelatedSettings()
    {
        // The visible half width in world units is the orthographic size times the aspect ratio;
        // for example, size 5 at 1920x1080 gives about 8.89.
        float camHalfWidth = myCamera.orthographicSize * Screen.width / Screen.height;

        float minX = bgTransform.position.x - bgTransform.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        float maxX = bgTransform.position.x + bgTransform.GetComponent<SpriteRenderer>().bounds.size.x / 2;


        // Insetting by the half width makes the view's edges, not its centre, stop at the
        // background's edges.
        minimum_CameraX = minX + camHalfWidth;
        maximum_CameraX = maxX - camHalfWidth;

    }
}
