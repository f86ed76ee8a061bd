/*
 * Keeps one background music object alive across scene loads, destroying the earlier one when this
 * scene loads again.
 */
using UnityEngine;

public class MainScene : MonoBehaviour {

	public static GameObject BgMusic;
	public GameObject bgMusicInstance;
	void Awake(){

		if (BgMusic != null) {
			DestroyImmediate (BgMusic);
		}
	}

	void Start(){
		BgMusic = bgMusicInstance;
		DontDestroyOnLoad (BgMusic);
	}
}
