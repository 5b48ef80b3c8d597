using UnityEngine;
using System;

public delegate void BtnEventHandle(object sender, EventArgs e);

/// <summary>
/// Turns NGUI's click on this object into the onTouchUpInside event.
/// </summary>
public class ButtonEventHandler : MonoBehaviour
{
	public event BtnEventHandle onTouchUpInside;

	void OnClick()
	{
		if (onTouchUpInside != null)
		{
			onTouchUpInside(this, EventArgs.Empty);
		}
	}
}
