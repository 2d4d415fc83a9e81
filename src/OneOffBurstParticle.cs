/*
 * Destroys its object once its particle system has emitted and then emptied.
 */
using UnityEngine;

public class OneOffBurstParticle : MonoBehaviour {

	bool started = false;

	void Update(){
		if (GetComponent<ParticleSystem> ().particleCount == 0) {
			if(started)
				Destroy (gameObject);
		} else {
			started = true;
		}
	}
}
