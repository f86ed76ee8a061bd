/*
 * Each spawned balloon rises to y 3.97 over two seconds and destroys itself at the top, unless a
 * click inside its box collider pops it first.
 */
using UnityEngine;
using DG.Tweening;

public class BallonTapping : MonoBehaviour {

	BoxCollider2D boxCollider2D;
	ParticleSystem blast;
	AudioSource tappingSound;
	// Use this for initialization
	void Start () {
		boxCollider2D = GetComponent<BoxCollider2D> ();
		blast = GameObject.Find ("blast").GetComponent<ParticleSystem> ();
		tappingSound = GameObject.Find ("ballonBrust").GetComponent<AudioSource> ();
		gameObject.transform.DOMoveY (3.97f, 2).SetEase (Ease.Linear).OnComplete (() => {
			Destroy (gameObject);
		});
	}
	
	// Update is called once per frame
	void Update () {


		if(Input.GetMouseButtonDown(0))
		{
			Vector3 position =Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// z is zeroed because Bounds.Contains also tests depth; a hit moves the shared "blast"
			// particles here, adds to the score and destroys the balloon.
			position.z=0;

			if(boxCollider2D.bounds.Contains(position))
			{
				blast.transform.position = position;
				Camera.main.GetComponent<BalloonMiniGame>().counterAdding();
				tappingSound.Play ();
				blast.Play ();
				Destroy (gameObject);
			}
		}
	}
}
