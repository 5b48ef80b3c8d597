using UnityEngine;

public delegate void ButtonHandlerClickCustom(int buttonID);
public delegate void ButtonHandlerReleaseCustom(int buttonID);

/// <summary>
/// Reports NGUI's click and release on this object with its buttonHandlerID.
/// </summary>
public class ButtonHandler : MonoBehaviour
{
	public int buttonHandlerID;

	public event ButtonHandlerClickCustom buttonClickEventCustom;
	public event ButtonHandlerReleaseCustom buttonReleaseEventCustom;

	void OnPress(bool isDown)
	{
		if (!isDown && buttonReleaseEventCustom != null)
		{
			buttonReleaseEventCustom(buttonHandlerID);
		}
	}

	void OnClick()
	{
		if (buttonClickEventCustom != null)
		{
			buttonClickEventCustom(buttonHandlerID);
		}
	}
}
