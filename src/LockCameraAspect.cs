/*
 * Once in Awake, fits the camera viewport to a centred box with a height-to-width ratio of 1.5,
 * then removes this component. For example, a 1080×1920 screen (ratio 1.78) gets 1.5 / 1.78 ≈ 0.84
 * of the height.
 */
using UnityEngine;

public class LockCameraAspect : MonoBehaviour
{
	void Awake()
	{
		Camera mainCamera = gameObject.GetComponent<Camera>();
		
		float screenAspect = 1.5f;
		float deviceAspect = (float)Screen.height / (float)Screen.width;
		float scaleHeight;
		
		if(screenAspect > deviceAspect)
		{
			scaleHeight = deviceAspect / screenAspect;
			mainCamera.rect = new Rect((1.0f - scaleHeight) * 0.5f, 0, scaleHeight, 1.0f);
		}
		else
		{
			scaleHeight = screenAspect / deviceAspect;
			mainCamera.rect = new Rect(0f, (1.0f - scaleHeight) * 0.5f, 1.0f, scaleHeight);
		}

		Destroy(this);
	}
}
