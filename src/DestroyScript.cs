/*
 * Exposes a public method that destroys the GameObject this component sits on.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour {

	public DestroyScript () {

	}

	public void DestroyMe () {
		Destroy (gameObject);
	}

}
