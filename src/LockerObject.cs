/*
 * Opens and closes a locker from MainScript's touch events. In angle-based mode, a tap on the
 * sprite rotates the object to rotationAngleY or back to its starting Y angle over one second, and
 * items inside are draggable only while it stands open. Otherwise, a tap inside the bounds of the
 * current state's image swaps the open and closed images. Assigning CurrentState plays the sound
 * and does the open or close work. An accepted touch holds CameraController.stop true until any
 * touch ends.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LockerObject : MonoBehaviour {

	lockerState currentState;
	/// <summary>
	/// The setter acts on every assignment, even one repeating the current state, so each write
	/// replays the sound and the open or close work.
	/// </summary>
	public lockerState CurrentState
	{
		get{
			return currentState;
		}
		set{
			currentState = value;
			if(currentState==lockerState.open)
				OpenTheLocker();
			else if(currentState == lockerState.close)
				CloseTheLocker();
		}
	}

	[Range(-360,360)]
	public float rotationAngleY;
	/// <summary>
	/// Y angle captured in Start and used as the closed pose.
	/// </summary>
	float defaultRotationY;

	/// <summary>
	/// Set on an accepted angle-mode tap and cleared only when the rotation completes, so taps
	/// during the one-second tween do not toggle again.
	/// </summary>
	bool stop;

	[Header("Object Turn Based")]
	public GameObject OpenStateImage;
	public GameObject CloseStateImage;

	/// <summary>
	/// Cached once in Start, so moving the images later does not move the tap areas.
	/// </summary>
	Bounds openStateBound;
	Bounds closeStateBound;
	public bool isColliderBased;


	[Header ("For Sounds")]

	public AudioClip openingSound;
	public AudioClip closingSound;

	List<Interactable> arrayOfObjectsToLock=new List<Interactable>();
	public bool isAngleBased=true;

	[Header("Angle Based")]
	public Collider2D[] arrayOfAreaUnderConsidration=new Collider2D[0];

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled locker from reacting to
	/// touches.
	/// </summary>
	void OnEnable()
	{
		MainScript.OnMouseDown += OnTouchBegin;
		MainScript.OnMouseEnded += OnTouchEnded;
	}
	void OnDisable()
	{
		MainScript.OnMouseDown -= OnTouchBegin;
		MainScript.OnMouseEnded -= OnTouchEnded;
	}
	void Start () {

		defaultRotationY = transform.rotation.eulerAngles.y;
		LockObjects();

		if(!isAngleBased)
		{
			if(isColliderBased)
			{
				openStateBound = OpenStateImage.GetComponent<Collider2D>().bounds;
				closeStateBound = CloseStateImage.GetComponent<Collider2D>().bounds;
			}
			else
			{
				openStateBound = OpenStateImage.GetComponent<SpriteRenderer>().bounds;
				closeStateBound = CloseStateImage.GetComponent<SpriteRenderer>().bounds;
			}
		}
		// In angle mode this close rotates to defaultRotationY, the current angle, so nothing
		// visibly turns, but the closing sound still plays.
		CurrentState = lockerState.close;
	}

	void OnTouchBegin(Vector3 mousePosition)
	{
		if(isAngleBased)
		{
			Vector3 position =Camera.main.ScreenToWorldPoint(mousePosition);
			position.z=0;
			// A tap outside this sprite is ignored and leaves the camera free.
			if( !GetComponent<SpriteRenderer>().bounds.Contains(position) )
				return;
			// The camera is held even when stop rejects the toggle.
			CameraController.stop=true;
			if(!stop)
			{
				stop=true;
				if(CurrentState == lockerState.close)
				{
					CurrentState = lockerState.open;
				}
				else
				{
					CurrentState = lockerState.close;
				}
			}
		}
		else
		{
			Vector3 position =Camera.main.ScreenToWorldPoint(mousePosition);
			position.z=0;

			// Only the current state's image counts: while closed, a tap inside the open image's
			// bounds does nothing.
			if(CurrentState == lockerState.close)
			{
				if( closeStateBound.Contains(position) )
				{
					CameraController.stop=true;
					CurrentState = lockerState.open;
				}
			}
			else
			{
				if( openStateBound.Contains(position) )
				{
					CameraController.stop=true;
					CurrentState = lockerState.close;
				}
			}
		}
	}

	void OnTouchEnded()
	{
		// Releases the camera on any touch end, even one that began elsewhere.
		CameraController.stop=false;
	}

	void OpenTheLocker(){
		SoundManager.instance.PlayEffect(openingSound);

		if(isAngleBased)
		{
			// Items are unlocked only after the door has fully turned open.
			transform.DOLocalRotate(
				new Vector3(transform.rotation.eulerAngles.x, rotationAngleY, transform.rotation.eulerAngles.z),
				1).OnComplete(()=>{
					UnlockObjects();
					stop = false;
				});
		}
		else
		{
			CloseStateImage.SetActive(false);
			OpenStateImage.SetActive(true);
		}
	}



	void CloseTheLocker(){
		SoundManager.instance.PlayEffect(closingSound);

		if(isAngleBased)
		{
			// Items are locked before the door starts closing, so nothing can be dragged during
			// the swing.
			LockObjects();
			transform.DOLocalRotate(
				new Vector3(transform.rotation.eulerAngles.x, defaultRotationY, transform.rotation.eulerAngles.z),
				1).OnComplete(()=>{
					stop = false;
				});
		}
		else
		{
			OpenStateImage.SetActive(false);
			CloseStateImage.SetActive(true);
		}
	}

	/// <summary>
	/// For each area collider, the Interactable items below it lose dragging, then every area
	/// collider is disabled. When the area's PlacingObjectData has no points, the items are its
	/// direct children; otherwise they are the first grandchild under each of its first N children.
	/// </summary>
	public void LockObjects(){

		int areaCount = arrayOfAreaUnderConsidration.Length;

		for(int i=0;i<areaCount;i++)
		{
			if(arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length==0)
			{
				int childCount =  arrayOfAreaUnderConsidration[i].transform.childCount;
				for(int j=0;j<childCount;j++)
				{
					arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetComponent<Interactable>().isAllowToDrag=false;
				}
			}
			else
			{
				// N is the point count: with three points, children 0 to 2 are treated as slots,
				// and only slots holding a child get locked; fewer children than points makes
				// GetChild throw.
				int childCount =  arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length;

				for(int j=0;j<childCount;j++)
				{
					if(arrayOfAreaUnderConsidration[i].transform.GetChild(j).childCount!=0)
						arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>().isAllowToDrag=false;
				}
			}
		}

		for(int i=0;i< arrayOfAreaUnderConsidration.Length;i++)
		{
			arrayOfAreaUnderConsidration[i].enabled=false;
		}
	}

	/// <summary>
	/// Mirrors LockObjects with the same item lookup, but turns dragging and the area colliders
	/// back on.
	/// </summary>
	void UnlockObjects(){

		int areaCount = arrayOfAreaUnderConsidration.Length;

		for(int i=0;i<areaCount;i++)
		{
			if(arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length==0)
			{
				int childCount =  arrayOfAreaUnderConsidration[i].transform.childCount;
				for(int j=0;j<childCount;j++)
				{
					arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetComponent<Interactable>().isAllowToDrag=true;
				}
			}
			else
			{
				int childCount =  arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length;

				for(int j=0;j<childCount;j++)
				{
					if(arrayOfAreaUnderConsidration[i].transform.GetChild(j).childCount!=0)
						arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>().isAllowToDrag=true;
				}
			}
		}

		for(int i=0;i< arrayOfAreaUnderConsidration.Length;i++)
		{
			arrayOfAreaUnderConsidration[i].enabled=true;
		}
	}
}
