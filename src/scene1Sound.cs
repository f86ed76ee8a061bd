/*
 * Sets the BGSound object's AudioSource volume to 0.15 when forSounds is called.
 */
using UnityEngine;

public class scene1Sound : MonoBehaviour
{
	
	public void forSounds()
    {
        GameObject.Find("BGSound").GetComponent<AudioSource>().volume = .15f;
    }
}
