using UnityEngine;


/// <summary>
/// Base class for dialog panels, these are panels that present a message up to the player and require
/// some action, most often they require dismissal.
///  Eg- Achievement Notification popups, Rate App Popups
/// </summary>

public class IDialog : AVBehaviour
{
	/// <summary>
	/// Overrides should call the base so the menu manager registers this dialog. Dismiss undoes
	/// that registration.
	/// </summary>
	public virtual void Present()
	{
		NMenuManager.Manager.RegisterDialog(this);
	}

	public virtual void Dismiss()
	{
		NMenuManager.Manager.UnregisterDialog(this);
	}
}
