/*
 * Plays the opening clip on this object's Animator at start; CloseSplash plays the closing clip,
 * and instance lets other scripts reach both.
 */
using UnityEngine;

public class SplashController : MonoBehaviour
{
    public static SplashController instance;
    public AnimationClip openingAnimation, closingAnimation;
    Animator myAnimator;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
        OpenSplash();
    }
    public void OpenSplash()
    {
        // Play looks up an Animator state by the clip's name, so the state must have that same
        // name.
        myAnimator.Play(openingAnimation.name);
    }
    public void CloseSplash()
    {
        myAnimator.Play(closingAnimation.name);
    }
}
