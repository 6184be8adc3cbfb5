/*
 * Once in Start, scales this object by 1.5 divided by the screen's height-to-width ratio on
 * screens taller than 1.5, keeps scale 1 otherwise, then removes this component.
 */
using UnityEngine;

public class LockTableAspect : MonoBehaviour
{
	void Start()
	{
		float screenAspect = 1.5f;
		float deviceAspect = (float)Screen.height / (float)Screen.width;
		float scaleHeight;
		
		if(screenAspect > deviceAspect)
		{
			scaleHeight = deviceAspect / screenAspect;
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else
		{
			scaleHeight = screenAspect / deviceAspect;
			gameObject.transform.localScale = new Vector3(scaleHeight, scaleHeight, 1.0f);
		}
		Destroy(this);
	}
}
