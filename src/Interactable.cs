/*
 * Lets a draggable 2D object settle where it is dropped. InteractedWith runs after a drag and
 * checks, in order, overlapping placement areas, nearby "Ground" colliders, and then areas and
 * ground found by a short downward raycast. A matching area either snaps the object to its nearest
 * free child point or re-parents it to the area; ground only re-sorts or lowers the object;
 * anything else sends it back through ResetMe. Start must run before the first drop, because it
 * records the parent, rotation, drag flag and sorting order that ResetMe restores, and creates the
 * looping AudioSource.
 */
using UnityEngine;
using DG.Tweening;

public class Interactable : MonoBehaviour 
{
	/// <summary>
	/// Only colliders listed here can accept the object; matching is by instance ID, and each index
	/// is reused to read that area's PlacingObjectData.
	/// </summary>
	public Collider2D[] arrayOfAreasToCollideWith = new Collider2D[0];
	[Header ("For Animation")]
	public AnimationClip animationToTrigger;
	[Header ("For Sounds")]
	public AudioClip tappingSound;
	public AudioClip[] arrayOfObjectPlacedSounds;
	public bool isLoopType = false;
	public bool isAllowToDrag = true;

	[HideInInspector]
	public AudioSource myAudioSource;
	[HideInInspector]
	public bool isAllowToChangeAnimation = true;
	[HideInInspector]
	public bool isAllowToResetAnimationOnTouch = true;
	[Space(10)]
	[HideInInspector]
	public Vector3 originalScale;
	[HideInInspector]
	public Vector3 originalPosition;
	[HideInInspector]
	public Quaternion originalRotation;
	protected Transform initParent;
	protected int initSortingOrder;
	protected bool initAllowToDrag;
	[HideInInspector]
	public GameObject lastInteractedWithObject;
	[Range(0.0f,1.0f)]
	public float ClipVolume = 0.5f;
	float screenHeightFromCenter;
	/// <summary>
	/// Scale and local position are captured in Awake, before anything can re-parent the object;
	/// ResetMe returns the object to these values.
	/// </summary>
	void Awake()
	{
		originalScale = transform.localScale;
		originalPosition = transform.localPosition;
	}
	public void Start()
	{
		// Half the screen height in pixels, used as an offset in ChangeMySortingOrder.
		screenHeightFromCenter = Screen.height / 2f;
		gameObject.layer = LayerMask.NameToLayer("InteractableObject");
		initParent = transform.parent;
		originalRotation = transform.localRotation;
		initAllowToDrag = isAllowToDrag;
		// Recorded once here; ResetMe shifts every renderer back so the lowest one sits at this
		// order again.
		initSortingOrder = GetLowesetSortingOrder();

		if (isLoopType)
		{
			// Only loop-type objects get their own AudioSource; PlayLoopSound and StopLoopSound do
			// nothing while it is null.
			gameObject.AddComponent(typeof(AudioSource));
			myAudioSource = gameObject.GetComponent<AudioSource>();
			myAudioSource.playOnAwake = false;
			myAudioSource.loop = true;
			myAudioSource.volume = ClipVolume;
		}

	}
	public virtual void InteractedWith()
	{
		
		bool groundDetected = false;
		// The search radius is a quarter of the sprite's width, so the object's centre must sit
		// well inside an area before the area counts.
		Collider2D[] detectedCollider = Physics2D.OverlapCircleAll(transform.position, GetComponent<SpriteRenderer>().bounds.size.x / 4);
		for (int i = 0; i < detectedCollider.Length; i++)
		{
			if (detectedCollider[i].GetComponent<PlacingObjectData>() && detectedCollider[i].GetComponent<PlacingObjectData>().enabled)
			{
				for (int j = 0, count = arrayOfAreasToCollideWith.Length; j < count; j++)
				{
					if (detectedCollider[i].GetInstanceID() == arrayOfAreasToCollideWith[j].GetInstanceID())
					{
						Debug.Log("Object is dragged inside an area");
						PlacingObjectData POD = detectedCollider[i].GetComponent<PlacingObjectData>();
						if (POD.arrayOfPoints.Length != 0)
						{
							int nearestAvailableChildIndex = FindNearestAvailableChildPointInArea(j);
							if (nearestAvailableChildIndex == -1)
							{
								// No free point in this area: the object tries the next listed
								// area, and then the remaining overlapping colliders.
								continue;
							}
							PlayARandomPlaceOrItemSound(POD.arrayOfObjectPlacedSounds, POD.isLoopType,POD.myAudioSource);
							Transform pointReference = POD.arrayOfPoints[nearestAvailableChildIndex];
							// Parenting to the point also marks the point as taken, because
							// FindNearestAvailableChildPointInArea treats any point with children
							// as occupied.
							transform.parent = pointReference;
							transform.localScale = originalScale;
							transform.localRotation = originalRotation;
							ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);
							transform.DOMove(pointReference.position, 0.25f);
							if(POD.isTouchedObjectReset)
							{
								transform.DOScale(0.0f, 0.25f).OnComplete(() => {
									ResetMe();
								});
							}
							if (POD.clipToPlay != null)
							{
								// Plays on the root's Animator, not this object's own, unlike the
								// raycast branch further down.
								transform.root.GetComponent<Animator>().Play(POD.clipToPlay.name);
							}
							else if (animationToTrigger && POD.enabled)
							{
								// Pausing the move tween and zeroing the local position snaps the
								// object onto the point at once, so the area's animation starts
								// with it in place.
								transform.DOPause();
								transform.localPosition = Vector3.zero;
								POD.GetComponent<Animator>().Play(animationToTrigger.name);
								if(POD.GetComponent<Interactable>())
								{
									// Stays false until ItemMover picks this object up again and
									// clears the link through lastInteractedWithObject.
									POD.GetComponent<Interactable>().isAllowToChangeAnimation = false;
								}
							}
						}
						else
						{
							transform.parent = POD.transform;
							transform.localScale = originalScale;
							ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);
						}
						// ItemMover reads this on the next pickup to reset the area's animation
						// and stop its loop sound.
						lastInteractedWithObject = POD.gameObject;
						return;
					}
				}
			}
			else if(detectedCollider[i].CompareTag("Ground"))
			{
				groundDetected = true;
			}
		}
		if (groundDetected)
		{
			// Touching ground needs no move, only a sorting order based on height.
			ChangeMySortingOrder();
		}
		else
		{
			bool groundDetectedByRaycast = false;
			// Fallback for objects dropped above an area or ground: looks up to 3 units straight
			// down.
			RaycastHit2D[] rayCastHit = Physics2D.RaycastAll(transform.position, Vector3.down, 3);
			for (int i = 0; i < rayCastHit.Length; i++)
			{
				if (rayCastHit[i].collider.GetComponent<PlacingObjectData>() && rayCastHit[i].collider.GetComponent<PlacingObjectData>().enabled)
				{
					for (int j = 0, count = arrayOfAreasToCollideWith.Length; j < count; j++)
					{
						if (rayCastHit[i].collider.GetInstanceID() == arrayOfAreasToCollideWith[j].GetInstanceID())
						{
							Debug.Log("We raycasted and get an area with points or nor..");
							PlacingObjectData POD = rayCastHit[i].collider.GetComponent<PlacingObjectData>();
							if (POD.arrayOfPoints.Length != 0)
							{
								int nearestAvailableChildIndex = FindNearestAvailableChildPointInArea(j);
								if (nearestAvailableChildIndex == -1)
								{
									continue;
								}
								PlayARandomPlaceOrItemSound(POD.arrayOfObjectPlacedSounds, POD.isLoopType,POD.myAudioSource);
								Transform pointReference = POD.arrayOfPoints[nearestAvailableChildIndex];
								transform.parent = pointReference;
								transform.localScale = originalScale;
								transform.localRotation = originalRotation;
								ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);
								transform.DOMove(pointReference.position, 0.25f).OnComplete(() => { });
								if (POD.isTouchedObjectReset)
								{
									transform.DOScale(0.0f, 0.25f).OnComplete(() => {
										ResetMe();
									});
								}
								if(POD.clipToPlay != null)
								{
									GetComponent<Animator>().Play(POD.clipToPlay.name);
								}
							}
							else
							{
								transform.parent = POD.transform;
								transform.localScale = originalScale;
								ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);
								// The object slides only vertically, down to the area's y
								// position, and keeps its x.
								transform.DOMove(new Vector3 (transform.position.x, rayCastHit[i].collider.transform.position.y, 0), 0.5f).OnComplete(() => { });
							}
							lastInteractedWithObject = POD.gameObject;
							return;
						}
					}
				}
				else if (rayCastHit[i].collider.CompareTag("Ground"))
				{
					groundDetectedByRaycast = true;
				}
			}
			if (groundDetectedByRaycast)
			{
				DetectNearestGround();
			}
			else
			{
				// Neither an area nor ground was found, so the object goes back to where it
				// started.
				ResetMe();
			}

		}
	}
		
	//Below function is used to chage sorting order by using the y position of holding object
	public void ChangeMySortingOrder()
	{
		float yOfObject = transform.position.y;
		int characterMaxOrder = 0;
		if (gameObject.GetComponent<CharacterManager>())
		{
			Collider2D[] charCollider = Physics2D.OverlapCircleAll(transform.position, 0.4f, LayerMask.GetMask("InteractableObject"));
			for (int i = 0; i < charCollider.Length; i++)
			{
				// Other characters are matched by name, so two objects with the same name skip
				// each other.
				if(charCollider[i].name != gameObject.name && charCollider[i].GetComponent<CharacterManager>())
				{	
						if (Vector3.Distance(charCollider[i].transform.position, transform.position) <= 0.5f)
						{
							int currentOrder = charCollider[i].GetComponent<CharacterManager>().GetHighestSortingOrder();
							if (currentOrder > characterMaxOrder)
							{
								characterMaxOrder = currentOrder;
							}
						}
				}
			}
		}
		int sortingOrderByHeight = (int)(yOfObject * 100) ;
		sortingOrderByHeight = sortingOrderByHeight - Mathf.Abs((int)screenHeightFromCenter);
		sortingOrderByHeight = Mathf.Abs (sortingOrderByHeight);

		ChangeMySortingOrderAccordingToPlace(sortingOrderByHeight + characterMaxOrder);

	}

	/// <summary>
	/// Scores each point: free points get their distance, the point the object already sits on gets
	/// −1 so it always wins, and other occupied points get 100. It returns the lowest score. For
	/// example, [100, 2.5, 1.0] starts at −1, then takes index 1, then index 2. If every score is
	/// 100, it returns −1.
	/// </summary>
	protected int FindNearestAvailableChildPointInArea(int Index)
	{
		PlacingObjectData POD = arrayOfAreasToCollideWith[Index].GetComponent<PlacingObjectData>();

		float[] distanceArray = new float[POD.arrayOfPoints.Length];

		for (int i = distanceArray.Length - 1; i >= 0; i--)
		{
			if(POD.arrayOfPoints[i].childCount == 0)
			{
				distanceArray[i] = Vector3.Distance(transform.position, POD.arrayOfPoints[i].position);
			}
			else
			{
				if (transform.parent != null)
				{
					if (transform.parent.GetInstanceID() == POD.arrayOfPoints[i].GetInstanceID())
					{
						distanceArray[i] = -1;
					}
					else
					{
						distanceArray[i] = 100;
					}
				}
				else
				{
					distanceArray[i] = 100;
				}
			}
		}

		float smallestDistance = distanceArray[0];
		int nearestDistanceIndex = (distanceArray[0] == 100 ? -1 : 0);
		for (int i = 1; i < distanceArray.Length; i++)
		{
			if (smallestDistance > distanceArray[i])
			{
				smallestDistance = distanceArray[i];
				nearestDistanceIndex = i;
			}
		}
		return nearestDistanceIndex;
	}

	/// <summary>
	/// Needs at least one SpriteRenderer or SpriteMeshInstance among the children (inactive ones
	/// included); with none, indexing element 0 throws.
	/// </summary>
	public int GetLowesetSortingOrder()
	{
		var spriteArray = GetComponentsInChildren<SpriteRenderer>(true);
		var boneSpriteArray = GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int currentSortingOrder = spriteArray.Length == 0 ? boneSpriteArray[0].sortingOrder : spriteArray[0].sortingOrder;
		for (int i = 0; i < spriteArray.Length; i++)
		{
			if (currentSortingOrder > spriteArray[i].sortingOrder)
			{
				currentSortingOrder = spriteArray[i].sortingOrder;
			}
		}
		for (int i = 0; i < boneSpriteArray.Length; i++)
		{
			if (currentSortingOrder > boneSpriteArray[i].sortingOrder)
			{
				currentSortingOrder = boneSpriteArray[i].sortingOrder;
			}
		}

		return currentSortingOrder;
	}

	public int GetHighestSortingOrder()
	{
		var spriteArray = GetComponentsInChildren<SpriteRenderer>(true);
		var boneSpriteArray = GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int currentSortingOrder = spriteArray.Length == 0 ? boneSpriteArray[0].sortingOrder : spriteArray[0].sortingOrder;
		for (int i = 0; i < spriteArray.Length; i++)
		{
			if (currentSortingOrder < spriteArray[i].sortingOrder)
			{
				currentSortingOrder = spriteArray[i].sortingOrder;
			}
		}
		for (int i = 0; i < boneSpriteArray.Length; i++)
		{
			if (currentSortingOrder < boneSpriteArray[i].sortingOrder)
			{
				currentSortingOrder = boneSpriteArray[i].sortingOrder;
			}
		}

		return currentSortingOrder;
	}

	/// <summary>
	/// Shifts every renderer so the lowest lands on sortingOrder and the gaps between them stay the
	/// same. For example, orders 5 and 7 with a target of 20 become 20 and 22. The lowest value is
	/// read before the loops, so the changes made inside them do not affect the delta.
	/// </summary>
	public void ChangeMySortingOrderAccordingToPlace(int sortingOrder, string sortingOrderLayer = "Default")
	{
		int lowestSortingOrder = GetLowesetSortingOrder();
		var spriteArray = GetComponentsInChildren<SpriteRenderer>(true);
		var boneSpriteArray = GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int delta = 0;

		for (int i = 0; i < spriteArray.Length; i++)
		{
			spriteArray[i].sortingLayerName = sortingOrderLayer;
			delta =  spriteArray[i].sortingOrder - lowestSortingOrder;
			spriteArray[i].sortingOrder = sortingOrder + delta;
		}
		for (int i = 0; i < boneSpriteArray.Length; i++)
		{
			boneSpriteArray[i].sortingLayerName = sortingOrderLayer;
			delta =  boneSpriteArray[i].sortingOrder - lowestSortingOrder;
			boneSpriteArray[i].sortingOrder = sortingOrder + delta;
		}
	}

	/// <summary>
	/// The area's own sounds take priority. This object's sounds are used only when the area has
	/// none, and then they loop on this object's source if it is loop-type.
	/// </summary>
	protected void PlayARandomPlaceOrItemSound(AudioClip[] PODSounds, bool isLoop,AudioSource mySource)
	{
		if (PODSounds.Length != 0)
		{
			if (isLoop)
			{
				mySource.clip = PODSounds [Random.Range (0, PODSounds.Length)];
				mySource.Play ();
			}
			else
			{
				AudioClip clipToPlay = PODSounds[Random.Range(0, PODSounds.Length)];
				SoundManager.instance.PlayEffect(clipToPlay);
			}
		}
		else if (arrayOfObjectPlacedSounds.Length != 0)
		{
			if (isLoopType)
			{
				PlayLoopSound ();
			}
			else
			{
				AudioClip clipToPlay = arrayOfObjectPlacedSounds[Random.Range(0, arrayOfObjectPlacedSounds.Length)];

				SoundManager.instance.PlayEffect(clipToPlay);
			}
		}
	}

	/// <summary>
	/// With onGround false, it moves to the closest "Ground" collider hit by the ray and then
	/// re-sorts once the move finishes. With true, it re-sorts at once if ground is within 0.1
	/// units, and otherwise falls back to the raycast path.
	/// </summary>
	protected void DetectNearestGround(bool onGround = false)
	{
		if(!onGround)
		{
			RaycastHit2D[] rayHit = Physics2D.RaycastAll(transform.position, Vector3.down * 3);
			float distance = 100;
			GameObject groundLocation = null;
			for (int i = 0; i < rayHit.Length; i++)
			{
				if (rayHit[i].collider.CompareTag("Ground") && distance > Vector3.Distance(transform.position, rayHit[i].transform.position))
				{
					distance = Vector3.Distance(transform.position, rayHit[i].transform.position);
					groundLocation = rayHit[i].collider.gameObject;
				}
			}
			// Assumes the raycast hit some ground; InteractedWith calls this only after its own
			// raycast found a "Ground" collider.
			transform.DOMoveY(groundLocation.transform.position.y, 0.5f).OnComplete(() => {
				ChangeMySortingOrder();
			});
		}
		else
		{
			Collider2D[] detectedCollider = Physics2D.OverlapCircleAll(transform.position, 0.1f);
			for (int i = 0; i < detectedCollider.Length; i++)
			{
				if (detectedCollider[i].CompareTag("Ground"))
				{
					ChangeMySortingOrder ();
					return;
				}
			}
			DetectNearestGround();
		}
	}

	public void ResetMe()
	{
		transform.parent = initParent;
		transform.localScale = originalScale;
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
		isAllowToDrag = initAllowToDrag;
		// Re-sorts from the current lowest order down to the one recorded in Start, undoing
		// drag-layer and placement changes.
		ChangeMySortingOrderAccordingToPlace(initSortingOrder);
	}

	public void PlayLoopSound()
	{
		if (myAudioSource != null) 
		{
			myAudioSource.clip = arrayOfObjectPlacedSounds[Random.Range (0, arrayOfObjectPlacedSounds.Length)];
			myAudioSource.Play ();
		}
	}

	public void StopLoopSound()
	{
		if (myAudioSource != null) 
		{
			myAudioSource.Stop ();
			// Clearing the clip means a later Play on this source plays nothing until
			// PlayLoopSound assigns a new clip.
			myAudioSource.clip = null;
		}
	}
}
