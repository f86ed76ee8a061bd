using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On start, shows the rating popup only when online and the stored flag is 1. The camera
/// controller is disabled while the popup is open.
/// </summary>
public class RateUs : MonoBehaviour
{

	public GameObject popup;
	// Use this for initialization
	void Start()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (PlayerPrefs.GetInt("RateUs") == 1)
			{
				popup.SetActive(true);
				(Camera.main.GetComponent<CameraController>()).enabled = false;
				// Time freezes 3 seconds after the popup appears, unless a button closes it first.
				// Both buttons set timeScale back to 1.
				Invoke("timeStop", 3);
			}
		}
	}
	void timeStop()
	{
		Time.timeScale = 0;
	}
	public void RateusBtn()
	{
		Time.timeScale = 1;
		CancelInvoke("timeStop");
		TsAdsManager.RateUs();
		PlayerPrefs.SetInt("RateUs", 0);
		popup.SetActive(false);
		(Camera.main.GetComponent<CameraController>()).enabled = true;
	}
	public void LaterBtn()
	{
		Time.timeScale = 1;
		CancelInvoke("timeStop");
		popup.SetActive(false);
		(Camera.main.GetComponent<CameraController>()).enabled = true;
	}

}
