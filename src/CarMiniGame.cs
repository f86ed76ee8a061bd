/*
 * After a three-second popup the car collider is enabled and a 20-second clock starts. Each click
 * on the car scrolls the background down by Yincrement and swings the needle up 20 degrees. Once
 * the background is at or below -30.75, the next click ends the race with particles and loads
 * scene 3. If the clock finishes first, the car is disabled and scene 3 loads after one second.
 */
using UnityEngine;
using DG.Tweening;

public class CarMiniGame : MonoBehaviour {

	public GameObject BG;
	public PolygonCollider2D Car;
	float yPos;
	public float Yincrement;

	public AudioSource engineSound;
	public GameObject TimerClock;
	public GameObject needle;
	public GameObject popUp;

	// Use this for initialization
	void Start () {
		popUp.SetActive (true);
		Invoke ("popupEnds", 3);
		Car.enabled = false;
	}

	void popupEnds () {
		popUp.SetActive (false);
		Car.enabled = true;
		yPos = BG.transform.position.y;
		TimerClock.transform.DOMoveX (1.72f, 20).SetEase (Ease.Linear).OnComplete(()=>{
			Car.enabled = false;
			Invoke ("LoadBack", 1);
			needle.transform.DORotate (new Vector3 (0,0,161.51f), 1);
		});
	}

		
	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonDown(0))
		{
			Vector3 position =Camera.main.ScreenToWorldPoint(Input.mousePosition);
			position.z=0;

			if(Car.bounds.Contains(position))
			{
				if (BG.transform.position.y > -30.75f) {
					engineSound.Play ();
					// yPos holds the target rather than reading the tweening position, so quick
					// clicks stack their distance instead of restarting from a midpoint.
					yPos -= Yincrement;
					BG.transform.DOMoveY (yPos, 1);
					needle.transform.DORotate (new Vector3 (0,0,needle.transform.localRotation.eulerAngles.z+20), 1);
				} else {
					Car.enabled = false;
					TimerClock.transform.DOPause ();
					needle.transform.DORotate (new Vector3 (0,0,161.51f), 1);
					transform.GetChild(0).gameObject.GetComponent<ParticleSystem> ().Play ();
					Invoke ("LoadBack", 3);
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			needle.transform.DORotate (new Vector3 (0,0,161.51f), 1);
		}
	}

	void LoadBack () {
		Application.LoadLevel (3);
	}
}
