/*
 * Fixes the camera aspect at 1.5, shows a banner and tweens the bus, title, play button and
 * looping clouds into place, enabling each Animator once its tween ends. isEnable marks an open
 * popup or a load, so Escape opens the exit popup only once. Play sets isLoading, and the next
 * Update starts a seven-second loading bus move that hides the banner and loads scene 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject LoadingPopup;
	public GameObject Loadingbus;
	[Space(10)]

	public GameObject ExitPopup;
	public GameObject PolicyPopup;
	[Space(10)]
	public GameObject bus;
	public GameObject clouds;
	public GameObject title;
	public GameObject BtnForPlay;

	void Start(){
		Camera.main.aspect = 1.5f;

		TsAdsManager.showBanner();

		bus.transform.DOMoveX(-1.99f,5).SetEase (Ease.Linear);
		title.transform.DOMove (new Vector3(-2.57f,0.66f,0),1).OnComplete(()=>{
			title.GetComponent<Animator>().enabled=true;
		});

		BtnForPlay.transform.DOLocalMove (new Vector3(-118,-127,0),1).OnComplete(()=>{
			BtnForPlay.GetComponent<Animator>().enabled=true;
		});

		// SetLoops(-1) restarts the clouds from their starting x forever.
		clouds.transform.DOMoveX(-6.36f,15).SetEase (Ease.Linear).SetLoops(-1);
	}
	bool isLoading;
	bool isEnable;
	void Update(){

		if (Input.GetKey (KeyCode.Escape) && !isEnable) {
			isEnable = true;
			ExitPopup.SetActive (true);
		} 

		if (isLoading) {
			// Cleared at once so the loading tween starts in one frame only.
			isLoading = false;
			Loadingbus.transform.DOLocalMoveX (0, 7).OnComplete(()=>{
				TsAdsManager.hideBanner();
				Application.LoadLevel(1);
			});
		}
	}




	public void PlayBtn () {
		isLoading=true;
		isEnable = true;
		GameObject.Find ("LetsPlayPretendAfterSchoolLife").GetComponent<AudioSource> ().Play ();
		LoadingPopup.SetActive (true);
	}

	public void policyBtn () {
		isEnable = true;
		PolicyPopup.SetActive (true);
	}

	public void policyOk () {
		isEnable = false;
		PolicyPopup.SetActive (false);
	}
	public void yesBtn () {
		isEnable = false;
		Application.Quit ();
	}

	public void noBtn () {
		isEnable = false;
		ExitPopup.SetActive (false);
	}
}
