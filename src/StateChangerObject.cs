/*
 * Each tap cycles the object to its next sprite or animation clip, depending on isSpriteBased, and
 * wraps back to the first after the last. While the object is pressed it sets
 * CameraController.stop, and it plays tappingSound when one is assigned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class StateChangerObject : MonoBehaviour
{
    public bool isSpriteBased;
    SpriteRenderer mySpriteRenderer;
    Animator myAnimator;
    public int touchCount;

    [Header("For Sounds")]
    public AudioClip tappingSound;

    public Sprite[] arrayOfSpritesToChangeWith = new Sprite[0];
    public AnimationClip[] arrayOfAnimatioinClips = new AnimationClip[0];

    // Use this for initialization
    void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
    }

    private void OnMouseDown()
    {
        CameraController.stop = true;
        if (tappingSound != null)
        {
            SoundManager.instance.PlayEffect(tappingSound);
        }
        if (isSpriteBased)
        {
            // Wraps before indexing, so a touchCount set past the end in the Inspector restarts at
            // 0; with three sprites, taps show 0, 1, 2, 0.
            if (touchCount >= arrayOfSpritesToChangeWith.Length)
            {
                touchCount = 0;
            }
            mySpriteRenderer.sprite = arrayOfSpritesToChangeWith[touchCount];
            touchCount++;
        }
        else
        {
            if (touchCount >= arrayOfAnimatioinClips.Length)
            {
                touchCount = 0;
            }
            myAnimator.Play(arrayOfAnimatioinClips[touchCount].name);
            touchCount++;
        }
    }
    private void OnMouseUp()
    {
        CameraController.stop = false;
    }
}
