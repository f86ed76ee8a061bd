/*
 * Keeps a drawn thread between a fixed point and a moving point, and snaps the object onto a
 * placing area when it is released there. OnEnable spawns the thread and pins its first point, and
 * Update drags the thread's last point after endingMovingPoint every frame. InteractedWith tests
 * overlapping colliders against arrayOfAreasToCollideWith and parents the object either to a point
 * of the matched area or to the area itself. With no match it falls back to ResetAttacherObject,
 * which restores the start state saved in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


public class AttacherObjects : Interactable {

    [Header("Points to follow on")]
    public Transform startingStaticPoint;
    public Transform endingMovingPoint;

    [Header("For threads")]
    public GameObject ThreadPrefab;
    public Material threadMaterial;
    public Color threadColor;
    public float threadWidth;
    /// <summary>
    /// Thread instance spawned in OnEnable and destroyed in OnDisable, so each enable and disable
    /// pair creates and removes one thread.
    /// </summary>
    private ThreadRenderer threadUsing;

    /// <summary>
    /// Last entry of the thread's point array, cached so Update can move it every frame without
    /// looking it up.
    /// </summary>
    private Transform endPoint;

    [Header("For Sorting")]
    private Vector3 initialPosition;
    static TweenCallback tc;

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.4f);
        // The radius is a quarter of the sprite width, the same radius InteractedWith uses for its
        // overlap test, so the sphere shows the drop zone.
        Gizmos.DrawSphere(transform.position, (GetComponent<SpriteRenderer>().bounds.size.x) / 4);
    }

    void OnEnable()
    {
        GameObject thread = Instantiate(ThreadPrefab, null);
        thread.SetActive(true);

        threadUsing = thread.GetComponent<ThreadRenderer>();

        if (threadMaterial != null)
            threadUsing.GetComponent<LineRenderer>().material = threadMaterial;

        Gradient gradient = new Gradient();

        gradient.SetKeys(new GradientColorKey[] {
                    new GradientColorKey (threadColor, 0.0f),
                    new GradientColorKey (threadColor, 1.0f)
                 },
            new GradientAlphaKey[] {
                    new GradientAlphaKey (1,0.0f),
                    new GradientAlphaKey (1,1.0f)
            });

        threadUsing.GetComponent<LineRenderer>().colorGradient = gradient;

        threadUsing.GetComponent<LineRenderer>().SetWidth(threadWidth, threadWidth);

        // The first point is placed only once here, so moving startingStaticPoint after enable
        // leaves the thread anchored where it was.
        threadUsing.arrayOfThreadPoints[0].position = startingStaticPoint.position;

        endPoint = threadUsing.arrayOfThreadPoints[threadUsing.arrayOfThreadPoints.Length - 1];
    }

    void OnDisable()
    {
        if (threadUsing)
            Destroy(threadUsing.gameObject);
    }

    // Use this for initialization
    void Start () {
        base.Start();
        // Stored as a local position so that ResetAttacherObject tweens back to it relative to
        // initParent.
        initialPosition = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () {
        endPoint.position = endingMovingPoint.position;
	}

    public override void InteractedWith()
    {
        // Uses the same quarter-width radius as the gizmo; for example, a sprite 2 units wide
        // probes a circle of radius 0.5.
        Collider2D[] overlapinng = Physics2D.OverlapCircleAll(transform.position, (GetComponent<SpriteRenderer>().bounds.size.x) / 4);

        int i, n = overlapinng.Length;

        for (i = 0; i < n; i++)
        {
            if (overlapinng[i].GetComponent<PlacingObjectData>() == true)
            {

                int j, m = arrayOfAreasToCollideWith.Length;

                for (j = 0; j < m; j++)
                {
                    // An overlap counts only if its instance ID matches an entry of
                    // arrayOfAreasToCollideWith; other colliders carrying PlacingObjectData are
                    // ignored.
                    if (overlapinng[i].GetInstanceID() == arrayOfAreasToCollideWith[j].GetInstanceID())
                    {
                        Debug.Log("Object is dragged inside an area");
                        PlacingObjectData po = overlapinng[i].GetComponent<PlacingObjectData>();

                        if (po.arrayOfPoints.Length != 0)
                        {
                            // A result of -1 means area j offers no point, and the loop then tries
                            // the next area entry instead of giving up.
                            int indexRecieved = FindNearestAvailableChildPointInArea(j);

                            if (indexRecieved == -1)
                            {
                                continue;
                            }

                            Transform nearestPoint = po.arrayOfPoints[indexRecieved];

                            // Parenting to the point keeps the object attached if that point moves
                            // later, and the local scale is set back to originalScale under the
                            // new parent.
                            transform.parent = nearestPoint;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(po.sortingOrderOfPlacingObject, "Default");

                            transform.DOMove(nearestPoint.position, 0.25f).OnComplete(() => { });
                        }
                        else
                        {
                            // An area without points takes the object as a child where it was
                            // dropped, without moving it.
                            transform.parent = po.transform;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(po.sortingOrderOfPlacingObject, "Default");
                        }
                     
                        // Returning here stops at the first accepting area, so the reset below
                        // runs only when no area took the object.
                        return;
                    }

                }
            }

        }
        ResetAttacherObject();
    }

    public void ResetAttacherObject()
    {
        // Sorting order, parent, scale and rotation are restored at once, and only the position is
        // tweened, over 0.25 seconds.
        ChangeMySortingOrderAccordingToPlace(initSortingOrder, "Default");

        transform.parent = initParent;

        transform.localScale = originalScale;

        transform.localRotation = originalRotation;

        transform.DOLocalMove(initialPosition, 0.25f);
    }
}
