using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {

	public string sortingLayerName;  // 変更したいソート名
		
	// Use this for initialization
	void Start () {
		// The layer is applied once, at Start, so later changes to the field have no effect.
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
	}
}
