using UnityEngine;

public class LockScreenOrientation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Each orientation is set one by one, and only upright portrait is left enabled for
		// auto-rotation.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown= false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
