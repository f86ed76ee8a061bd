/*
 * Starts the treadmill animation and running sound when something is parented to PointToCheck, and
 * stops both when it empties; IsActive makes each change happen once per transition.
 */
using UnityEngine;

public class forTredMillAnimation : MonoBehaviour
{
	bool IsActive;
	Animator anim;
    public Transform PointToCheck;
    public AudioSource running;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        IsActive = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (PointToCheck.childCount != 0 && IsActive == false)
        {
            IsActive = true;
            anim.enabled = true;
            running.Play();
            // Only the first child's PlacingObjectData components are disabled, and nothing here
            // re-enables them when it leaves.
            PlacingObjectData[] placingObjects = PointToCheck.transform.GetChild(0).GetComponentsInChildren<PlacingObjectData>();
            foreach(PlacingObjectData placingObject in placingObjects)
            {
                placingObject.enabled=false;
            }
        }
        else if (PointToCheck.childCount == 0 && IsActive == true)
        {
            IsActive = false;
            anim.enabled = false;
            running.Stop();
        }
    }
}
