/*
 * Three seconds after start, disables the main camera's CameraController and shows a promotion
 * panel if GameManager holds an enabled link and a texture and the link is not this app's own
 * store page. Showing the panel slides it in and then pauses the game with timeScale 0. The cross
 * and install buttons slide it away and restore timeScale and the controller, and install also
 * opens the link. If the panel is not shown, the controller is re-enabled at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ShowImage : MonoBehaviour
{
    public GameObject imageToDisplay;

    public string mygamelink;
    void Start()
    {
        Invoke("showingServerAd", 3f);
    }
    void showingServerAd()
    {
        Camera.main.GetComponent<CameraController>().enabled = false;
        showimage();
    }
    void Update()
    {

    }
    public void showimage()
    {
        Debug.Log("inside the function");
        mygamelink = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        // boolyesno is compared as the string "true". The last check skips the panel when the link
        // equals this app's own store page.
        if (GameManager.Instance.boolyesno == "true" && GameManager.Instance.link != null && GameManager.Instance.texture != null && mygamelink != GameManager.Instance.link)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner (0,
            // 0).
            imageToDisplay.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(GameManager.Instance.texture, new Rect(0, 0, GameManager.Instance.texture.width, GameManager.Instance.texture.height), new Vector2(0, 0));
            imageToDisplay.transform.DOLocalMoveX(0, 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Analytics.LogEvent("The People Who see Ad", "Dialog Appearance", 1);
                Time.timeScale = 0;
            });
        }
        else
        {
            Analytics.LogEvent("Ad is not come", "Ad is not come", 1);
            print("inElse");
            Camera.main.GetComponent<CameraController>().enabled = true;
        }
    }
    public void crossbutton()
    {
        Analytics.LogEvent("The People Who Press Cross Button", "Cross Button Press", 1);
        imageToDisplay.transform.DOLocalMove(new Vector3(-11112.95f, -1.66f, 1f), 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
        // DOTween runs on scaled time by default, so restoring timeScale lets the slide-out play
        // after the pause.
        Time.timeScale = 1;
        Camera.main.GetComponent<CameraController>().enabled = true;
    }
    public void addbutton()
    {
        Analytics.LogEvent("The People Who Press Install Button", "Cross Button Press", 1);
        imageToDisplay.transform.DOLocalMove(new Vector3(-11112.95f, -1.66f, 1f), 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
        Time.timeScale = 1;
        Camera.main.GetComponent<CameraController>().enabled = true;
        Application.OpenURL(GameManager.Instance.link);
    }
}
