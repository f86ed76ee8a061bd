/*
 * Runs the balloon round. A three-second intro popup comes first, then a self-restarting coroutine
 * spawns a random balloon prefab at a random x below the screen every 0.5 to 1 seconds. A
 * 20-second clock slide ends spawning and loads scene 3 three seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class BalloonMiniGame : MonoBehaviour {

	public GameObject[] ballons;
	public GameObject ClockTimer;
	bool isDone;
	public GameObject popUp;
	public Text counterText;
	int counter;
		// Use this for initialization
	void Start () {
		popUp.SetActive (true);
		Invoke ("popupEnds", 3);
		counter = 0;
	}
	void popupEnds () {
		popUp.SetActive (false);
		StartCoroutine (generating ());
		ClockTimer.transform.DOMoveX (2.77f, 20).OnComplete(()=>{
			isDone=true;
			Invoke ("LoadBack", 3);
		});
	}
	IEnumerator generating () {
		yield return new WaitForSeconds (Random.Range (0.5f, 1f));
		Instantiate (ballons [Random.Range(0, ballons.Length)], new Vector3 (Random.Range (-2.76f, 2.76f), -4, 0), Quaternion.identity);
		// The waiting coroutine still spawns one balloon after isDone is set, then stops.
		if(!isDone)
		StartCoroutine (generating ());
	}

	void LoadBack () {
		Application.LoadLevel (3);
	}
	public void counterAdding () {
		counter += 1;
		counterText.text = "Count: "+counter;
	}

}
