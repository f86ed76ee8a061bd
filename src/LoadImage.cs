/*
 * Fetches three values from the configured server when the device has network access and stores
 * them on GameManager.Instance: a status string, a link string and an image texture. Start
 * launches the three requests as independent coroutines, so they can finish in any order. A
 * request that fails only logs its error and leaves its GameManager field untouched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class LoadImage : MonoBehaviour
{


    // The promo server's base address; a scene points it at its own server.
    public string serverUrl = "http://203.0.113.10";
    private string WebUrl;
    private Texture2D tex;
    WWW Link;



    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetTextBool());
        StartCoroutine(GetTextLInk());
        StartCoroutine(LoadImageInternet());
    }

    IEnumerator LoadImageInternet()
    {
        // With no connection the coroutine ends at once and GameManager.texture keeps its previous
        // value.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WebUrl = serverUrl + "/unity-ads/api/getAdImg?id=6";
            // Small placeholder texture; LoadImageIntoTexture replaces its size with that of the
            // downloaded image.
            tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            Link = new WWW(WebUrl);

            yield return Link;

            if (!string.IsNullOrEmpty(Link.error))
            {
                Debug.Log(Link.error);
            }
            else
            {
                Link.LoadImageIntoTexture(tex);
                GameManager.Instance.texture = tex;     
                Analytics.LogEvent("Image is Loaded", "Image is Loaded", 1);
            }
            // Disposed on both branches, after the texture has been filled.
            Link.Dispose();

        }
    }



    IEnumerator GetTextLInk()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


            UnityWebRequest www = UnityWebRequest.Get(serverUrl + "/unity-ads/api/getAdPs?id=6");
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // Show results as text
                GameManager.Instance.link = www.downloadHandler.text;
                Debug.Log(www.downloadHandler.text);

                Analytics.LogEvent("The Game Link is ", GameManager.Instance.link, 1);
            }
            www.Dispose();

        }
    }


    IEnumerator GetTextBool()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            UnityWebRequest www = UnityWebRequest.Get(serverUrl + "/unity-ads/api/getAdStatus?id=6");
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // Show results as text
                Debug.Log(www.downloadHandler.text);

                // Stored as the raw response text, with no parsing here.
                GameManager.Instance.boolyesno = www.downloadHandler.text;
            }
            www.Dispose();

        }
    }

}
