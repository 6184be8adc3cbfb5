using UnityEngine;

public class DebugBox : MonoBehaviour {
	
	public void OpenDebug()
	{
		GameObject option = Instantiate( Resources.Load("Debug/DebugMenu") ) as GameObject;
		option.transform.SetParent( gameObject.transform.parent.transform,false );
		// Puts the menu 191 units above the centre of the parent.
		option.transform.localPosition = Vector3.up * 191f;
		option.transform.localScale = Vector3.one;
	}
}
