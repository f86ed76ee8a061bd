/*
 * Toggles a door between its closed and open objects when a click lands inside the visible one's
 * sprite bounds. Opening reveals the next button; pressing it saves state, closes the splash and
 * loads the next scene two seconds later. The door starts locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DoorScripts : MonoBehaviour
{


    public GameObject openDoor;
    public GameObject closeDoor;


    [Header("For loading Next Scene")]
    public Button nextButton;
    public string nextSceneName;

    [Header("For Sounds")]
    public AudioClip openingSound;
    public AudioClip closingSound;

    /// <summary>
    /// Set on the first button press so repeated presses during the delay can't start a second
    /// load.
    /// </summary>
    bool stop;
    /// <summary>
    /// Static, so the count carries across scene loads.
    /// </summary>
    public static int AdsCount = 0;
    void Start()
    {
        nextButton.onClick.AddListener(() => {

            GoToNextScene();

        });

        // Because locking always plays the closing sound, it also plays once on start.
        lockTheDoor();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // While a UI element is selected, such as the next button just clicked, the click is
            // ignored for the door.
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                return;
            Vector3 location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            location.z = 0f;

            // Only the currently shown door's bounds are tested; these are axis-aligned boxes, so
            // clicks on transparent corners still count.
            if (closeDoor.activeSelf)
            {
                Bounds bounds = closeDoor.GetComponent<SpriteRenderer>().bounds;
                bool isInBound = bounds.Contains(location);
                if (isInBound)
                {
                    openTheDoor();
                }
            }
            else
            {
                Bounds bounds = openDoor.GetComponent<SpriteRenderer>().bounds;
                bool isInBound = bounds.Contains(location);
                if (isInBound)
                {
                    lockTheDoor();
                }
            }
        }
    }

    void lockTheDoor()
    {

        SoundManager.instance.PlayEffect(closingSound);
        closeDoor.SetActive(true);
        openDoor.SetActive(false);
        nextButton.gameObject.SetActive(false);
    }

    void openTheDoor()
    {
        SoundManager.instance.PlayEffect(openingSound);
        closeDoor.SetActive(false);
        openDoor.SetActive(true);
        nextButton.gameObject.SetActive(true);

    }

    void GoToNextScene()
    {
        

        if (stop == false)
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
        // Loading starts 2 seconds after the press, while the splash closes and the click sound
        // plays.
        yield return new WaitForSeconds(2);
        SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);
 
    }

    void ShowAds()
    {
        AdsCount++;

        if (AdsCount % 5 == 0)
        {

        }
        else if (AdsCount % 2 == 0)
        {

        }
    }
}
