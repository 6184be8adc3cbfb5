/*
 * Creates the Debug/DebugMenu resource as a sibling of this object, 191 units above the shared
 * parent's origin, at unit scale.
 */
using UnityEngine;

public class DebugBox : MonoBehaviour {
	
	public void OpenDebug()
	{
		GameObject debugMenu = Instantiate( Resources.Load("Debug/DebugMenu") ) as GameObject;
		debugMenu.transform.SetParent( gameObject.transform.parent.transform,false );
		debugMenu.transform.localPosition = Vector3.up * 191f;
		debugMenu.transform.localScale = Vector3.one;
	}
}
