/*
 * Holds placement settings for an object: its points, an animation clip, placement sounds, and the
 * sorting order and layer to use. Unless isManualMode is set, the order and layer are copied from
 * a reference SpriteRenderer or Anima2D.SpriteMeshInstance. The mesh instance wins when both are
 * assigned, and the order is one above the reference. Start forces the collider to be a trigger,
 * may add a looping AudioSource, and may re-sort all child renderers by world height.
 */
using UnityEngine;

public class PlacingObjectData : MonoBehaviour
{
    public bool isTouchedObjectReset;
    public bool isChangeSortingOrderAccordingToWorld;

    [Header("For Modes")]
    public bool isManualMode;
    public SpriteRenderer objectForReference_SP;
    public Anima2D.SpriteMeshInstance objectForReference_SMI;
    public int sortingOrderOfPlacingObject;
    public string sortingLayerNameOfPlacingObject;

    [Header("For Points Get")]
    public bool isAutoGet;
    public Transform[] arrayOfPoints;

    public AnimationClip clipToPlay;

    public AudioClip[] arrayOfObjectPlacedSounds;
    public bool isLoopType = false;
    [HideInInspector]
    public AudioSource myAudioSource;

    [Range(0, 1)]
    public float ClipVolume = 0.5f;

    /// <summary>
    /// Recomputed on each read outside manual mode, so it follows later changes to the reference; a
    /// reference order of 4 yields 5. With neither reference set, the stored field is returned as
    /// is.
    /// </summary>
    public int getSortingOrderToPlace
    {
        get
        {
            if (!isManualMode)
            {
                if (objectForReference_SP != null)
                {
                    sortingOrderOfPlacingObject = (objectForReference_SP.sortingOrder) + 1;
                }
                if (objectForReference_SMI != null)
                {
                    sortingOrderOfPlacingObject = (objectForReference_SMI.sortingOrder) + 1;
                }
                return sortingOrderOfPlacingObject;
            }
            return sortingOrderOfPlacingObject;
        }
    }

    /// <summary>
    /// Same rule as the order: the mesh instance's layer overrides the sprite's, and manual mode
    /// returns the stored name.
    /// </summary>
    public string getSortingLayerNameToPlace
    {
        get
        {
            if (!isManualMode)
            {
                if (objectForReference_SP != null)
                {
                    sortingLayerNameOfPlacingObject = objectForReference_SP.sortingLayerName;
                }
                if (objectForReference_SMI != null)
                {
                    sortingLayerNameOfPlacingObject = objectForReference_SMI.sortingLayerName;
                }
                return sortingLayerNameOfPlacingObject;
            }
            return sortingLayerNameOfPlacingObject;
        }
    }

    // Use this for initialization
    void OnEnable()
    {
        // Auto mode rebuilds the points from the direct children, in hierarchy order, each time
        // the object is enabled.
        if (isAutoGet)
        {
            int count = transform.childCount;
            arrayOfPoints = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                arrayOfPoints[i] = transform.GetChild(i);
            }
        }
        if (!isManualMode)
        {
            if (objectForReference_SP != null)
            {
                sortingOrderOfPlacingObject = (objectForReference_SP.sortingOrder) + 1;
            }

            if (objectForReference_SMI != null)
            {
                sortingOrderOfPlacingObject = (objectForReference_SMI.sortingOrder) + 1;
            }
        }
    }

    private void Start()
    {
        GetComponent<Collider2D>().isTrigger = true;
        if (isLoopType)
        {
            // Added only for the loop type, so StopLoopSound finds myAudioSource null otherwise
            // and does nothing.
            gameObject.AddComponent(typeof(AudioSource));
            myAudioSource = gameObject.GetComponent<AudioSource>();
            myAudioSource.playOnAwake = false;
            myAudioSource.loop = true;
            myAudioSource.volume = ClipVolume;
        }
        if (isChangeSortingOrderAccordingToWorld)
        {
            ChangeMySortingOrder();
        }
    }

    void ChangeMySortingOrder()
    {
        float yPos = transform.position.y;

        // Height in hundredths, mirrored around half the screen height in pixels: with y = 1.5 on
        // a 1080 pixel screen, 150 becomes |540 - 150| = 390.
        int yPos_Int = (int)(yPos * 100);
        yPos_Int = Mathf.Abs(Screen.height / 2 - yPos_Int);


        SpriteRenderer[] arrayOfSprites = GetComponentsInChildren<SpriteRenderer>(true);
        Anima2D.SpriteMeshInstance[] arrayOfSprite_SMI = GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
        if (arrayOfSprites.Length != 0)
        {
            // Orders are rebased on the first renderer found and keep their spacing, and every
            // layer is forced to Default: orders 3 and 5 with an offset of 390 become 390 and 392.
            int subtract = arrayOfSprites[0].sortingOrder;
            foreach (SpriteRenderer sp in arrayOfSprites)
            {
                sp.sortingLayerName = "Default";
                int tempOrder = sp.sortingOrder - subtract;
                sp.sortingOrder = (tempOrder) + yPos_Int;
            }
        }

        if (arrayOfSprite_SMI.Length != 0)
        {
            int subtract = arrayOfSprite_SMI[0].sortingOrder;
            foreach (Anima2D.SpriteMeshInstance sp in arrayOfSprite_SMI)
            {
                sp.sortingLayerName = "Default";
                int tempOrder = sp.sortingOrder - subtract;
                sp.sortingOrder = (tempOrder) + yPos_Int;
            }
        }
    }

    public void StopLoopSound()
    {
        if (myAudioSource != null)
        {
            myAudioSource.Stop();
            myAudioSource.clip = null;
        }
    }
}
