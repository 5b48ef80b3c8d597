// Stands in for NGUI 2.x panels and controls (UIPanel, UIRoot, UITable, UIGrid, UIDraggablePanel, SpringPanel, UISlider, UIImageButton, UIButtonScale).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnChangeDelegate();

	public OnChangeDelegate onChange;
	public Vector4 clipRange;
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

// Layout: children are placed by their own positions here.
public class UITable : MonoBehaviour
{
	public bool repositionNow;

	/// <summary>
	/// Here this only clears repositionNow; NGUI's UITable arranges the children into columns.
	/// </summary>
	public void Reposition() { repositionNow = false; }
}

public class UIGrid : MonoBehaviour
{
	/// <summary>
	/// Does nothing here; NGUI's UIGrid lays the children out in its cells.
	/// </summary>
	public void Reposition() { }
}

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Does nothing here; NGUI's UIDraggablePanel scrolls its contents to the given relative
	/// amount.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

// Springs the panel's position to the target (moving its clip range the other way), then tells the panel.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	float mThreshold = 0f;

	void Update()
	{
		if (mThreshold == 0f)
			mThreshold = (target - transform.localPosition).magnitude * 0.005f;
		Vector3 before = transform.localPosition, after = before;
		int ms = Mathf.RoundToInt(Mathf.Min(Time.deltaTime, 1f) * 1000f);
		for (int i = 0; i < ms; ++i)
			after = Vector3.Lerp(after, target, 0.001f * strength);
		if (mThreshold >= (after - target).magnitude)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipRange.x -= after.x - before.x;
			panel.clipRange.y -= after.y - before.y;
			if (panel.onChange != null)
				panel.onChange();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	// Clamped to 0..1 (below 0.001 is 0); a change is sent to eventReceiver's functionName.
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val < 0.001f)
				val = 0f;
			if (rawValue == val)
				return;
			rawValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	/// <summary>
	/// hoverSprite is never shown here; NGUI's UIImageButton switches to it on hover.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (enabled && target != null)
			target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 mScale;
	bool mStarted = false;

	void Start()
	{
		if (mStarted)
			return;
		mStarted = true;
		if (tweenTarget == null)
			tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled)
			return;
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
	}
}
