/*
 * Base for full-screen menus: Show and Hide toggle Panel through NGUITools, and the public flags
 * and coin offsets are serialized per-menu settings. m_Animating backs IsAnimating and is set by
 * subclasses while their tweens run.
 */
using UnityEngine;

public class IMenu : MonoBehaviour
{
	protected const float TWEEN_POSITION_TIME = 0.4f;
	protected const float TWEEN_SCALE_TIME = 0.35f;

	public bool RequiresShadowBackground;
	public bool RequiresCoinsShown = false;
	public bool RequiresCoinsGemsShown = false;
	public bool RequiresMissionPanel = false;

	public int IOSCurrentCoinsOffset = -25;
	public int IPhone5CurrentCoinsOffset = 50;
	public int CurrentCoinsOffset = 0;
	public int IPadCurrentCoinsOffset = 0;
	public int AmazonCurrentCoinsOffset = 0;

	public GameObject Panel;

	protected bool m_Animating = false;

	public float InAppPurchaseCheckDelay = -1f;

	public bool IsAnimating
	{
		get { return m_Animating; }
	}

	public virtual void Show()
	{
		NGUITools.SetActive(Panel, true);
	}
	
	public virtual void Hide()
	{
		NGUITools.SetActive(Panel, false);
	}

	public virtual void OnBackButtonPressed()
	{
		TorriRo.Debug.Trace("IMenu", "OnBackButtonPressed Not Implemented!!!", LogType.Warning);
		// Subclasses are expected to override this; the default logs a warning and Debug.Break
		// pauses the editor.
		Debug.Break();
	}

	public bool IsPanelShowing()
	{
		// activeSelf reports only Panel's own flag, not whether a parent is inactive.
		return Panel.activeSelf;
	}

	public override string ToString ()
	{
		return GetType().ToString();
	}

	public virtual void OnUpdate()
	{

	}

	public virtual void OnDebugUpdate()
	{

	}
}
