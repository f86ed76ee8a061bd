/*
 * Toggles things on tap. In plain mode each tap plays tappingSound once and sets arrayOfToTurnOn
 * and arrayOfToTurnOff to opposite states. In particle mode, taps alternately start the sound as a
 * loop together with the particle systems, and stop them. While the object is pressed it sets
 * CameraController.stop.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SwitcherObject : MonoBehaviour
{
    public bool isParticleSystemBased;

    [Header("For Sounds")]
    public AudioClip tappingSound;
    AudioSource audioSourceObject;

    public GameObject[] arrayOfToTurnOn = new GameObject[0];
    public GameObject[] arrayOfToTurnOff = new GameObject[0];

    public ParticleSystem[] arrayOfParticleSystems = new ParticleSystem[0];

    /// <summary>
    /// True means the next tap turns things on.
    /// </summary>
    bool turnOnNextTap = true;
    // Use this for initialization
    private void Start()
    {
        audioSourceObject = GetComponent<AudioSource>();
        GetComponent<BoxCollider2D>().isTrigger = true;
        // Creates a looping AudioSource only when none exists; a source already on the object
        // keeps its own settings, which decides whether particle mode's sound loops.
        if (audioSourceObject == null)
        {
            gameObject.AddComponent(typeof(AudioSource));
            audioSourceObject = GetComponent<AudioSource>();
            audioSourceObject.playOnAwake = false;
            audioSourceObject.loop = true;
            audioSourceObject.volume = 0.3f;
        }
    }

    void OnMouseDown()
    {
        CameraController.stop = true;
        if (!isParticleSystemBased)
        {
            audioSourceObject.PlayOneShot(tappingSound);
            for (int i = 0; i < arrayOfToTurnOn.Length; i++)
            {
                // The first tap switches the on-list on and the off-list off; the next tap
                // reverses both.
                arrayOfToTurnOn[i].SetActive(turnOnNextTap);
            }
            if (arrayOfToTurnOff.Length != 0)
            {
                for (int i = 0; i < arrayOfToTurnOff.Length; i++)
                {
                    arrayOfToTurnOff[i].SetActive(!turnOnNextTap);
                }
            }
            turnOnNextTap = !turnOnNextTap;
        }
        else
        {
            if (turnOnNextTap)
            {
                audioSourceObject.clip = tappingSound;
                audioSourceObject.Play();
                for (int i = 0; i < arrayOfParticleSystems.Length; i++)
                {
                    arrayOfParticleSystems[i].Play();
                }
            }
            else
            {
                audioSourceObject.Stop();
                audioSourceObject.clip = null;
                for (int i = 0; i < arrayOfParticleSystems.Length; i++)
                {
                    arrayOfParticleSystems[i].Stop();
                }
            }
            turnOnNextTap = !turnOnNextTap;
        }
    }

    private void OnMouseUp()
    {
        CameraController.stop = false;
    }
    /// <summary>
    /// Flips the direction of the next tap without touching any objects, and plays the tap sound
    /// once.
    /// </summary>
    public void reverseTouch()
    {
        turnOnNextTap = !turnOnNextTap;
        audioSourceObject.PlayOneShot(tappingSound);
    }
}
