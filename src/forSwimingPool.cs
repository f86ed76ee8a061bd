/*
 * Keeps characterPoint's sprite drawn above everything parented to it by raising its sorting order
 * past the highest order its children report whenever a child arrives.
 */
using UnityEngine;

public class forSwimingPool : MonoBehaviour
{
    public Transform characterPoint;
    /// <summary>
    /// Tracks children already seen; it changes by only one per frame, so several arrivals at once
    /// trigger several recalculations.
    /// </summary>
    int ChildCounter = 0;
    int highestSortingOrder = 2;
    // Update is called once per frame
    void Update()
    {
        if(characterPoint.childCount > ChildCounter)
        {
            for(int i=0;i<characterPoint.childCount;i++)
            {
                int sortingOrder = characterPoint.GetChild(i).gameObject.GetComponent<Interactable>().GetHighestSortingOrder();
                if(highestSortingOrder < sortingOrder)
                {
                    highestSortingOrder = sortingOrder;
                }
            }
            characterPoint.gameObject.GetComponent<SpriteRenderer>().sortingOrder = highestSortingOrder + 1;
            ChildCounter++;
        }

        if(characterPoint.childCount < ChildCounter)
        {
            ChildCounter--;
        }
    }
}
