using UnityEngine;

/// <summary>
/// Keeps what the promo loader fetched (status, link, image) and the exit dialog flag across scene
/// loads: the first instance stays, later copies are destroyed.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    public bool b_ExitDialogEnable;
    public Texture2D texture;
    public string link;
    public string boolyesno;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
