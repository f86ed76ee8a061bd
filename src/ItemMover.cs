/*
 * Turns pointer input from MainScript events into dragging of Interactable objects. On a press it
 * picks the draggable Interactable with the highest sorting order under the pointer, detaches it,
 * moves its renderers to "Drag_Layer" and undoes any earlier placement. While the pointer moves,
 * the object follows it at a fixed offset. On release, after 0.1 seconds, it hands the object to
 * Interactable.InteractedWith. The stop flag and CameraController.stop keep a second pickup and
 * camera movement out until that release finishes.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.EventSystems;

public class ItemMover : MonoBehaviour
{

	[Header ("For Checking")]
	public LayerMask interactableLayer;

	[HideInInspector]
	public static GameObject selectedItem;

	[Space(10)]
	public float upperScaleLimit;
	public float lowerLimit;

	public static Vector3 previousPosition;

	Camera myCamera;
	Vector3 location;
	bool stop;

	Vector3 offset;
	Vector3 curScreenPoint;
	Vector3 curPosition;
	float screenMaxHeight;

	public static ItemMover instance;
	void Awake(){
		instance = this;
	}
	void OnEnable()
	{
		MainScript.OnMouseDown += OnTouchBegin;
		MainScript.OnMouseMoved += OnTouchMoved;
		MainScript.OnMouseEnded += OnTouchEnded;
	}

	void OnDisable()
	{
		MainScript.OnMouseDown -= OnTouchBegin;
		MainScript.OnMouseMoved -= OnTouchMoved;
		MainScript.OnMouseEnded -= OnTouchEnded;
	}

	// Use this for initialization
	void Start ()
	{
		myCamera = Camera.main;
		screenMaxHeight = CameraController.maxHeight;
	}

	public void OnTouchBegin (Vector3 mosPos) 
	{
		location = myCamera.ScreenToWorldPoint (mosPos);
		location.z = 0;
		// Blocks a new pickup until ReleaseSelectedItem clears the flag.
		if (!stop) 
		{
			// Presses while a UI element is selected are ignored, so they never grab scene
			// objects.
			if (EventSystem.current.currentSelectedGameObject != null) 
			{
				return;
			}
			Collider2D[] detectedColliders = Physics2D.OverlapCircleAll (location, 0.1f, interactableLayer);
			// Starting at 0 means only objects whose highest order is above 0 can be picked, and
			// the one drawn on top wins.
			int maxOrder = 0; 
			int selectedIndex = -1;
			for (int i = 0, count = detectedColliders.Length; i < count; i++) 
			{
				if (detectedColliders [i].GetComponent <Interactable> () && detectedColliders [i].GetComponent <Interactable> ().isAllowToDrag && detectedColliders [i].GetComponent <Interactable> ().GetHighestSortingOrder () > maxOrder)
				{
					maxOrder = detectedColliders [i].GetComponent <Interactable> ().GetHighestSortingOrder ();
					selectedIndex = i;
				}
			}
			if (selectedIndex != -1) 
			{
				if (detectedColliders [selectedIndex].GetComponent <Interactable> ().tappingSound)
				{
					SoundManager.instance.PlayEffect (detectedColliders [selectedIndex].GetComponent <Interactable> ().tappingSound);
				}
				CameraController.stop = true;
				stop = true;
				selectedItem = detectedColliders [selectedIndex].gameObject;
				// Detaching frees the point the object occupied, and it also makes dragging happen
				// in world space.
				selectedItem.transform.parent = null;
				selectedItem.transform.localScale = selectedItem.GetComponent <Interactable> ().originalScale;
				selectedItem.transform.localRotation = selectedItem.GetComponent<Interactable> ().originalRotation;
				previousPosition = selectedItem.transform.position;
				var spriteArray = selectedItem.GetComponentsInChildren <SpriteRenderer> ();
				foreach (SpriteRenderer item in spriteArray) 
				{
					item.sortingLayerName = "Drag_Layer";
				}
				var boneSpriteArray = selectedItem.GetComponentsInChildren <Anima2D.SpriteMeshInstance> ();
				foreach (Anima2D.SpriteMeshInstance item in boneSpriteArray) 
				{
					item.sortingLayerName = "Drag_Layer";
				}
				// Keeps the grab point under the finger, so the object does not jump to centre on
				// the pointer.
				offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0F));
				if (selectedItem.GetComponent<ClothAttacherObjects>()) 
				{
					selectedItem.GetComponent<SpriteRenderer>().sprite = selectedItem.GetComponent<ClothAttacherObjects>().arrayofUnFoldedTexture[selectedItem.GetComponent<ClothAttacherObjects>().currentIndexHolding];
					print("OnTouchBegin Cloth");
					Destroy(selectedItem.GetComponent<BoxCollider2D>());
					if (selectedItem.GetComponent<BoxCollider2D>())
					{
						selectedItem.AddComponent<BoxCollider2D>();
					}
					if (selectedItem.transform.childCount != 0)
					{
						if (selectedItem.GetComponent<ClothAttacherObjects>().currentIndexHolding == 9 || selectedItem.GetComponent<ClothAttacherObjects>().currentIndexHolding == 10 || selectedItem.GetComponent<ClothAttacherObjects>().currentIndexHolding == 11 || selectedItem.GetComponent<ClothAttacherObjects>().currentIndexHolding == 12)
						{
							selectedItem.transform.GetChild(0).gameObject.SetActive (true);
						}
						selectedItem.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sortingLayerName = "Drag_Layer";
					}
				}
				if (selectedItem.GetComponent <CharacterManager> ())
				{
					// Enables the PlacingObjectData areas under a picked-up character so that
					// other objects can be dropped onto it.
					foreach (PlacingObjectData item in selectedItem.GetComponentsInChildren <PlacingObjectData>())
					{
						item.enabled = true;
					}
				}
				if (selectedItem.GetComponent <Interactable> ().isAllowToChangeAnimation && selectedItem.GetComponent <Animator> ())
				{
					selectedItem.GetComponent <Animator> ().Play (selectedItem.GetComponent <Animator> ().runtimeAnimatorController.animationClips [0].name);
				}
				if (selectedItem.GetComponent<Interactable> ())
				{
					selectedItem.GetComponent<Interactable> ().StopLoopSound ();
				}
				// Undoes the last placement: the area replays its first animation clip, may change
				// animation again and stops its loop sound, and the link is cleared.
				GameObject lastInteractedWithObject = selectedItem.GetComponent<Interactable> ().lastInteractedWithObject;
				if (lastInteractedWithObject != null && lastInteractedWithObject.GetComponent <Animator> ())
				{
					lastInteractedWithObject.GetComponent <Animator> ().Play (lastInteractedWithObject.GetComponent <Animator> ().runtimeAnimatorController.animationClips [0].name);
					if (lastInteractedWithObject.GetComponent <Interactable> ())
					{
						lastInteractedWithObject.GetComponent <Interactable> ().isAllowToChangeAnimation = true;
					}
					if (lastInteractedWithObject.GetComponent <PlacingObjectData> ())
					{
						lastInteractedWithObject.GetComponent <PlacingObjectData> ().StopLoopSound ();
					}
					selectedItem.GetComponent <Interactable> ().lastInteractedWithObject = null;
				}
			}
		}
	}

	void OnTouchMoved()
	{
		if (selectedItem != null) 
		{
			curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0F);
			curPosition = myCamera.ScreenToWorldPoint (curScreenPoint) + offset;
			// Only the vertical position is clamped, to maxHeight above or below the camera; x is
			// free.
			curPosition.y = Mathf.Clamp (curPosition.y, myCamera.transform.position.y - screenMaxHeight, myCamera.transform.position.y + screenMaxHeight);
			selectedItem.transform.position = curPosition;
		}
	}

	public void OnTouchEnded ()
	{
		StartCoroutine (ReleaseSelectedItem());
	}

	IEnumerator ReleaseSelectedItem()
	{
		// The 0.1-second delay runs before the drop is processed; the camera and new pickups stay
		// locked until then.
		yield return new WaitForSeconds (0.1f);
		if (selectedItem != null) 
		{
			GameObject target = selectedItem;
			// The static field is cleared before InteractedWith runs, so the object is no longer
			// treated as selected while it settles.
			selectedItem = null;
			Interactable interactable = target.GetComponent <Interactable> ();
			interactable.InteractedWith ();
		
		}
		CameraController.stop = false;

		stop = false;
	yield break;
	}
}
