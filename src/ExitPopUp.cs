/*
 * Escape opens a quit confirmation. The popup and its dark backdrop appear and the listed buttons
 * hide, unless the popup or pp_Page is already showing. YesButton plays a click and quits.
 * NoButton plays a click, hides the popup and backdrop, and shows the listed buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPopUp : MonoBehaviour
{
    public GameObject ExitPopBg;
    public GameObject blackTexture;
    public GameObject pp_Page;

    public AudioSource buttonAudioSource;
    public AudioClip buttonClickSound;

    [Space(10)]
    public GameObject[] arrayOfButtonsToHide = new GameObject[0];

    // Use this for initialization
    private void Start()
    {
        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // GetKey is true on every frame the key is held, so the activeSelf check is what stops
        // this block from rerunning once the popup is up.
        if (Input.GetKey(KeyCode.Escape) && !ExitPopBg.activeSelf && !pp_Page.activeSelf)
        {
            Debug.Log("Exit Button Pressed");
            ExitPopBg.SetActive(true);
            blackTexture.SetActive(true);
            for (int i = 0; i < arrayOfButtonsToHide.Length; i++)
            {
                arrayOfButtonsToHide[i].SetActive(false);
            }
        }
    }

    public void YesButton()
    {
        buttonAudioSource.PlayOneShot(buttonClickSound);
        Application.Quit();
    }

    public void NoButton()
    {
        buttonAudioSource.PlayOneShot(buttonClickSound);
        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);
        for (int i = 0; i < arrayOfButtonsToHide.Length; i++)
        {
            arrayOfButtonsToHide[i].SetActive(true);
        }
    }
}
