/*
 * Starts a claw sequence when a left click lands inside this object's box collider: it stops the
 * gear, plays the claw animation, chains claw moves, then loads another scene.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class clawMachineButton : MonoBehaviour
{

    BoxCollider2D boxCollider;
    public GameObject claw, gear;
    // Use this for initialization
    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Zeroing z puts the click point in the 2D collider's plane so Contains can match it.
            touchPosWorld.z = 0.0f;
            if (boxCollider.bounds.Contains(touchPosWorld))
            {
                boxCollider.enabled = false;
                Destroy(gear.GetComponent<gearMovement>());
                gear.GetComponent<CircleCollider2D>().enabled = false;
                claw.GetComponent<Animator>().Play("Claw");
                // Each move starts in the previous OnComplete: down to y 1.25 over 2 s, a 0.5 s
                // wait, up to 4.11, then across to x -1.33.
                claw.transform.DOMoveY(1.25f, 2f).OnComplete(() => {
                    claw.transform.DOMoveY(4.11f, 1f).SetDelay(0.5f).OnComplete(() => {
                        claw.transform.DOMoveX(-1.33f, 1f).OnComplete(() => {
                            claw.GetComponent<Animator>().Play("Claw");
                            // LoadBack is called by name two seconds after the last move.
                            Invoke("LoadBack", 2.0f);
                        });
                    });
                });
            }
        }
    }

    void LoadBack()
    {
        Application.LoadLevel(3);
    }
}
