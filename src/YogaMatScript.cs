/*
 * Clicking this object's collider switches every child of characterPoint back and forth between a
 * randomly picked clip and the Ideal clip.
 */
using UnityEngine;

public class YogaMatScript : MonoBehaviour
{
    int animationIndex;
    public Transform characterPoint;
    bool turnOn;
    public AnimationClip[] arrayOfAnimations = new AnimationClip[0];
    public AnimationClip Ideal;
    void OnMouseDown()
    {
        if (!turnOn)
        {
            turnOn = true;
            if (characterPoint.childCount != 0)
            {
                for (int i = 0; i < characterPoint.childCount; i++)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to Length-1. Each child draws its own index, so two children can play
                    // the same clip. An empty array throws here.
                    animationIndex = Random.Range(0, arrayOfAnimations.Length);
                    characterPoint.GetChild(i).GetComponent<Animator>().Play(arrayOfAnimations[animationIndex].name);
                }
            }
        }
        else
        {
            turnOn = false;
            if (characterPoint.childCount != 0)
            {
                for (int i = 0; i < characterPoint.childCount; i++)
                {
                    characterPoint.GetChild(i).GetComponent<Animator>().Play(Ideal.name);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
