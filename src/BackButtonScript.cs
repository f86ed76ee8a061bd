/*
 * Pressing Escape saves the scene state through StateSaverAndLoader, then loads goToSceneName in
 * place of the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonScript : MonoBehaviour
{
    public string goToSceneName;
    bool stop = false;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !stop)
        {
            // Latches so later presses cannot save and load a second time.
            stop = true;
            StateSaverAndLoader.instance.SaveTheState();
            SceneManager.LoadSceneAsync(goToSceneName, LoadSceneMode.Single);
        }
    }
}
