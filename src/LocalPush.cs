using UnityEngine;

/// <summary>
/// Does nothing.
/// </summary>
public class LocalPush : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
