/*
 * Makes toBeOn clickable at start when the PlayerPrefs int stored under toBeCheck equals 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoBtns : MonoBehaviour {

    public Button toBeOn;
    public string toBeCheck=string.Empty;
    void Start()
    {
        if (PlayerPrefs.GetInt(toBeCheck) == 1)
        {
            toBeOn.interactable = true;
        }
    }    
}
