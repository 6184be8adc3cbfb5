/*
 * Shows BaseSetting.RoulettePoint on a label every frame. The button appears and plays its Boost
 * animation only while the count is above zero.
 */
using UnityEngine;

public class RouletteButtonController : MonoBehaviour {
	public UILabel rouletteCount;
	public GameObject button;
	bool isActive;
	
	void Start () {
		// The label is capped at two digits, so 150 shows "99" and -3 shows "0".
		int point = Mathf.Clamp( BaseSetting.RoulettePoint , 0 , 99 );
		rouletteCount.text = point.ToString();
		if( BaseSetting.RoulettePoint > 0 )
		{
			// The flag is set opposite to the real state, so the first Update always calls
			// SetActive on the button to match the count.
			isActive = false;
		}
		else
		{
			isActive = true;
		}
	}
	
	void Update () {
		if( BaseSetting.RoulettePoint > 0 )
		{
			if( !isActive )
			{
				isActive = true;
				button.SetActive(true);
				button.GetComponent<Animation>().Play("Boost");
			}
		}
		else
		{
			if( isActive )
			{
				isActive = false;
		button.SetActive(false);
		
			}
		}
		
		int point = Mathf.Clamp( BaseSetting.RoulettePoint , 0 , 99 );
		rouletteCount.text = point.ToString();
		
	}
}
