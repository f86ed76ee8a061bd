/*
 * Plays this object's Animator once something is parented under its first child;
 * AnimationCompleted moves that object into waterlayer and rewinds the Animator so the next
 * arrival plays it again.
 */
using UnityEngine;

public class swimingPoolJump : MonoBehaviour
{
	bool haveChild;
    public GameObject waterlayer;
	// Use this for initialization
	void Start()
    {
        haveChild = false;
    }
	// Update is called once per frame
	void Update()
    {
		if(transform.GetChild(0).childCount != 0 && haveChild == false)
        {
            haveChild = true;
            GetComponent<Animator>().enabled = true;
        }
    }
    public void AnimationCompleted()
    {
        transform.GetChild(0).GetChild(0).transform.parent = waterlayer.transform;
        GetComponent<Animator>().enabled = false;
        this.GetComponent<Animator>().Rebind();
        haveChild = false;
    }

}
