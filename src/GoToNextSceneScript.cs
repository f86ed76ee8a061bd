/*
 * A Button on the same object starts a fade to black and then passes sceneNumber to
 * LoadingScene.LoadScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GoToNextSceneScript : MonoBehaviour
{
    [Header("Next Scene Script")]
    public int sceneNumber;
    public bool showAdmobInterstitial;
    public bool showUnityInterstitial;
    public ParticleSystem hit;
    bool stop = false;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { GoToNextScene(); });
    }

    void GoToNextScene()
    {
        // stop makes repeat clicks during the fade do nothing.
        if (!stop)
        {
            stop = true;
            StartCoroutine(NextScene());
        }
    }
    IEnumerator NextScene()
    {
        ScreenFader.instance.sceneLoaded(1);
        // Waits FadingSpeed seconds in unscaled time, while the fade raises alpha by FadingSpeed
        // per scaled second. With 0.8, alpha climbs from 0 to 0.64 during that wait.
        yield return new WaitForSecondsRealtime(ScreenFader.instance.FadingSpeed);
        LoadingScene.LoadScene(sceneNumber);
    }
}
