/*
 * Starts loading a scene by build index asynchronously, without awaiting completion.
 */
using UnityEngine.SceneManagement;

public class LoadingScene
{
    public static void LoadScene(int sceneIndex)
    {
        SceneManager.LoadSceneAsync(sceneIndex);
    }
}
