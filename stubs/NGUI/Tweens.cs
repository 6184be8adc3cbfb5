// Stand-in for NGUI's tweeners: each moves its value from `from` to `to` over `duration` seconds
// (after `delay`), on scaled time or, with ignoreTimeScale, on RealTime.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every tween here runs once and stops; NGUI's UITweener also offers loop and ping-pong styles and
/// an animation curve, which this stub leaves out.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public static UITweener current;
	public Method method = Method.Linear;
	public bool ignoreTimeScale;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor, mWait;
	int mDirection = 1;
	bool mStarted;

	public void PlayForward() { mDirection = 1; enabled = true; }
	public void PlayReverse() { mDirection = -1; enabled = true; }

	void Update()
	{
		float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; return; }
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
		if (mDirection > 0 ? mFactor < 1f : mFactor > 0f) { Sample(mFactor); return; }
		mFactor = mDirection > 0 ? 1f : 0f;
		Finish();
	}

	void Finish()
	{
		Sample(mFactor);
		enabled = false;
		UITweener prev = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = prev;
	}

	void Sample(float f)
	{
		const float pi = MathF.PI;
		switch (method)
		{
			case Method.EaseIn: f = 1f - MathF.Cos(f * pi * 0.5f); break;
			case Method.EaseOut: f = MathF.Sin(f * pi * 0.5f); break;
			case Method.EaseInOut: f = (1f - MathF.Cos(f * pi)) * 0.5f; break;
			case Method.BounceIn: f = 1f - Bounce(1f - f); break;
			case Method.BounceOut: f = Bounce(f); break;
		}
		OnUpdate(f);
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float f);

	// Begin: add or reuse T on go; the caller sets from/to, then Restart runs it forward from the
	// start (no duration: the end at once).
	protected static T Get<T>(GameObject go) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	protected void Restart(float duration)
	{
		this.duration = duration;
		mDirection = 1;
		mStarted = false;
		mFactor = 0f;
		enabled = true;
		if (duration <= 0f) { mFactor = 1f; Finish(); }
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition c = Get<TweenPosition>(go);
		c.from = go.transform.localPosition; c.to = pos;
		c.Restart(duration); return c;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = Get<TweenScale>(go);
		c.from = go.transform.localScale; c.to = scale;
		c.Restart(duration); return c;
	}
}

// Rotation tweens Euler angles (degrees), each axis on its own.
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
	}
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation c = Get<TweenRotation>(go);
		c.from = go.transform.localRotation.eulerAngles; c.to = rot.eulerAngles;
		c.Restart(duration); return c;
	}
}

// Tints the UIWidget on its own object.
public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f), to = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Only a UIWidget on this object is tinted, and there is no Begin; NGUI's TweenColor also
	/// tints a renderer's material, a light or a sprite renderer, and has a static Begin.
	/// </summary>
	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}
