/*
 * Each Awake stores its component in the static instance, so other scripts can play one-shot clips
 * through the AudioSource it requires.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioClip buttonClick;
    AudioSource myAudioSource;

    private void Awake()
    {
        instance = this;
        myAudioSource = GetComponent<AudioSource>();
    }

    public void PlayEffect(AudioClip clip)
    {
        myAudioSource.PlayOneShot(clip);
    }
}
