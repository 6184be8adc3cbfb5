using UnityEngine;
using System.Collections;
 
public class SaveTexture2D : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Runs only if started as a coroutine; it yields one frame, then ends.
	/// </summary>
	IEnumerator UploadPNG() {
		yield return 0;
	}
}
