/*
 * Clicking the attached Button plays a click, saves scene state, closes the splash, counts an ad
 * and, after two seconds, loads nextSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoToNextSceneDirect : MonoBehaviour
{
    [Header("Next Scene Script")]
    public string nextSceneName;
    bool stop = false;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GoToNextScene();
        });
    }

    void GoToNextScene()
    {
        // stop makes repeated clicks during the two-second wait do nothing.
        if (!stop)
        {
            stop = true;
            SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
            StateSaverAndLoader.instance.SaveTheState();
            SplashController.instance.CloseSplash();
            ShowAds();
            StartCoroutine(goToNext());
        }
    }
    IEnumerator goToNext()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);
    }
    /// <summary>
    /// Static, so one count is shared by every instance and survives scene loads; ShowAds only
    /// increments it.
    /// </summary>
    public static int AdsCount;
    private void ShowAds()
    {
        AdsCount++;
    }
}
