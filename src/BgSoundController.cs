/*
 * Keeps one instance alive across scene loads: the first becomes Instance and survives, and any
 * later copy destroys its own GameObject in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgSoundController : MonoBehaviour
{

    private static BgSoundController instance;
    public static BgSoundController Instance
    {
        get
        {
            return instance;
        }
    }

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
