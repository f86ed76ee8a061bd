/*
 * Each frame draws the LineRenderer through the world positions of arrayOfThreadPoints, in array
 * order.
 */
using UnityEngine;

public class ThreadRenderer : MonoBehaviour
{
    public Transform[] arrayOfThreadPoints;
    LineRenderer myThreadRenderer;

    int length;

    // Use this for initialization
    void Start()
    {
        myThreadRenderer = GetComponent<LineRenderer>();
        // The point count is fixed at Start; points added to the array later are not drawn.
        length = arrayOfThreadPoints.Length;
        myThreadRenderer.SetVertexCount(length);
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < length; i++)
        {
            myThreadRenderer.SetPosition(i, arrayOfThreadPoints[i].position);
        }
    }
}
