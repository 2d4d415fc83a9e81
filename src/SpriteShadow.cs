/*
 * Turns on shadow casting and receiving for this object's renderer.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		GetComponent<Renderer>().receiveShadows = true;
	}
}
