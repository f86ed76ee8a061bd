/*
 * Pans the camera up to y 6.45 and back over ten seconds, enabling vertical scrolling on the first
 * child's ScrollRect only afterwards. Buttons load the scene index they pass, and Escape loads
 * scene 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class _2Selection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Camera.main.aspect = 1.5f;
		Camera.main.transform.DOMoveY(6.45f,5).OnComplete(()=>{
			Camera.main.transform.DOMoveY(0,5).OnComplete (()=>{
			gameObject.transform.GetChild(0).gameObject.GetComponent<ScrollRect>().vertical=true;
			});
		});
	}
	public void selectionBtn (int loadingLevel) {
		Application.LoadLevel (loadingLevel);
	}
	void Update () {

		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
	}
}
