/*
 * Turns the first touch, or the mouse when isTouchEnabled is false, into static begin, move and
 * end events that other scripts subscribe to; instance points at the last one woken. A begin is
 * dropped while the EventSystem has a UI object selected.
 */
using UnityEngine;

public class MainScript : MonoBehaviour {

	public static MainScript instance;
	public Transform bgTransform;

	public delegate void TouchBegin (Vector3 mousePosition=default(Vector3));
	public static event TouchBegin OnMouseDown;
	public delegate void TouchMoved ();
	public static event TouchMoved OnMouseMoved;
	public delegate void TouchEnded ();
	public static event TouchEnded OnMouseEnded;
	public bool isTouchEnabled=true;


	void Awake(){
		instance = this;
	}

	void Start () {
		isTouchEnabled = true;	
	}

	bool onTouchMove;
	int currentFingerID;
	void Update () {

		if(isTouchEnabled)
		{
			if(Input.touchCount>0)
			{
				Touch touch= Input.GetTouch(0);

				if(touch.phase == TouchPhase.Began)
				{
					if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject!=null)
					{
						return;
					}
					OnMouseDown(touch.position);
				}
				else if(touch.phase == TouchPhase.Moved)
				{
					currentFingerID=touch.fingerId;
					OnMouseMoved();
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					OnMouseEnded();
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0)){ //if finger touch, but this is just for test with mouse
				if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject!=null)
				{
					return;
				}
				OnMouseDown(Input.mousePosition);
				// onTouchMove makes the mouse path raise a moved event every frame between down
				// and up, even when the pointer is still.
				onTouchMove=true;
			}
			else if(Input.GetMouseButtonUp(0)){
				OnMouseEnded ();
				onTouchMove=false;
			}
			else if(onTouchMove)
				OnMouseMoved();
			
		}
	}
}
