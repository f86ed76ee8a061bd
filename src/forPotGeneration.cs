using UnityEngine;

public class forPotGeneration : MonoBehaviour {

	public ParticleSystem particle;

	// Use this for initialization
	void Start () {
	}

	void OnMouseDown(){
		particle.Play ();
	}
}
