// Stand-in for the NGUI UI library: widgets and controls that hold their values (no drawing);
// buttons act on the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
	int mWidth = 100, mHeight = 100;
	public Color color = new Color(1f, 1f, 1f, 1f);
	public AspectRatioSource keepAspectRatio;
	// As in NGUI: a free widget's size sets its aspect ratio; a kept side follows the other one.
	public float aspectRatio = 1f;
	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }
	void SetDimensions(int w, int h)
	{
		mWidth = w; mHeight = h;
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
		else if (mHeight != 0) aspectRatio = (float)mWidth / mHeight;
	}
	/// <summary>
	/// Does nothing here; NGUI snaps the widget's size and position to whole pixels, and a sprite
	/// takes its image's native size.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget { public string text = ""; public int fontSize = 16; }
public class UISprite : UIWidget { public string spriteName; }
public class UITexture : UIWidget { public Texture mainTexture; }
public class UI2DSprite : UIWidget { public Sprite sprite2D; }
public class UIPanel : MonoBehaviour { public int depth; }
public class UIInput : MonoBehaviour { public string value = ""; }
public class UICamera : MonoBehaviour { public bool useTouch = true, useMouse = true; }

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue;
	/// <summary>
	/// Any number is kept here; NGUI clamps the value to 0..1 before comparing it.
	/// </summary>
	public float value { get { return mValue; } set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); } }
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	public bool value { get { return mValue; } set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); } }
	public bool isChecked { get { return value; } set { this.value = value; } }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;
	public string value
	{
		get { return mValue; }
		set { mValue = value; UIPopupList prev = current; current = this; EventDelegate.Execute(onChange); current = prev; }
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// Runs onClick even for a disabled button; NGUI runs it only while the button is enabled.
	/// </summary>
	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	void OnClick() { (target != null ? target : gameObject).SendMessage(functionName); }
}

public class UISpriteAnimation : MonoBehaviour
{
	bool mActive = true;
	public bool isPlaying { get { return mActive; } }
	public void Pause() { mActive = false; }
}
