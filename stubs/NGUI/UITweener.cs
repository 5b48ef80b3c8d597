// Stands in for NGUI 2.x tweens (UITweener, TweenPosition/Scale/Alpha/Color): each moves its value to the target over its duration, driven by Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public float duration = 1f;

	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } }

	void Start() { Update(); }

	/// <summary>
	/// This stub uses scaled Time.deltaTime and plays once. NGUI's tweens ignore the time scale by
	/// default and can loop, ping-pong and call onFinished, none of which this stub has.
	/// </summary>
	void Update()
	{
		mFactor += amountPerDelta * Time.deltaTime;
		if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else
			Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut)
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
		}
		else if (method == Method.BounceIn)
			val = BounceLogic(val);
		else if (method == Method.BounceOut)
			val = 1f - BounceLogic(1f - val);
		OnUpdate((animationCurve != null) ? animationCurve.Evaluate(val) : val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f)
			return 7.5685f * val * val;
		if (val < 0.727272f)
		{
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 0.90909f)
		{
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void Reset()
	{
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.enabled = true;
		return comp;
	}

	// A duration of 0 or less sets the target at once.
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	UIWidget mWidget;
	UIPanel mPanel;

	// As NGUI: the UIPanel on the object, else the first widget on it or below, found at Awake; with neither, nothing fades.
	void Awake()
	{
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null)
			mWidget = GetComponentInChildren<UIWidget>();
	}

	public float alpha
	{
		get { return mWidget != null ? mWidget.alpha : (mPanel != null ? mPanel.alpha : 0f); }
		set
		{
			if (mWidget != null)
				mWidget.alpha = value;
			else if (mPanel != null)
				mPanel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	UIWidget mWidget;

	void Awake() { mWidget = GetComponentInChildren<UIWidget>(); }

	/// <summary>
	/// Only a UIWidget is tinted here; NGUI's TweenColor also drives a Light or a renderer's
	/// material.
	/// </summary>
	public Color color
	{
		get { return mWidget != null ? mWidget.color : Color.black; }
		set
		{
			if (mWidget != null)
				mWidget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return Finish(comp, duration);
	}
}
