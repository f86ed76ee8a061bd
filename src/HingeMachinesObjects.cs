/*
 * Dragging this object moves the IK_CCD target to the cursor, keeping the offset measured at
 * press. While dragging, the object turns smoothly toward focusPoint if one is set, and
 * CameraController.stop stays raised for the whole drag.
 */
using UnityEngine;

public class HingeMachinesObjects : MonoBehaviour
{
    Vector3 curScreenPoint;
    Vector3 curPosition;
    Vector3 offset = Vector3.zero;
    Vector3 initPosition;
    public Transform IK_CCD;
    public Transform focusPoint;
    void Start()
    {
        initPosition = transform.position;   
    }
    private void OnMouseDown()
    {
        CameraController.stop = true;
        offset = transform.position - IK_CCD.position;


    }


    private void OnMouseDrag()
    {

        curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) - offset;
        IK_CCD.position = curPosition;

        if (focusPoint != null)
        {
            Vector3 vectorToTarget = focusPoint.position - transform.position;
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            // Slerping by deltaTime times 10 closes part of the remaining angle each frame, so the
            // turn eases in rather than snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 10);
        }




    }

    private void OnMouseUp()
    {
        CameraController.stop = false;
  
    }



}
