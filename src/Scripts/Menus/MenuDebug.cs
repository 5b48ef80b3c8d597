using System.Security.Cryptography;
using UnityEngine;

//------------------------------------------------------------------------------------------
/// <summary>
/// Debug Screen
/// </summary>

public class MenuDebug : IMenu
{
    public ButtonEventHandler btn_Back;
    public ButtonEventHandler[] btn_IAPs;

    public MenuDebug() : base()
    {
    }

    private void Start()
    {
        btn_Back.onTouchUpInside += BackButtonOnClick;
        

        for (int i = 0; i < btn_IAPs.Length; i++)
        {
            // Buttons beyond PurchaseList's length get no label or handler; the loop stops at the
            // first such button.
            if (AVInAppUnity.PurchaseList.Length > i) // make sure we wont go out of range
            {
                UILabel buttonLabel = btn_IAPs[i].GetComponentsInChildren<UILabel>(true)[0]; // Get the button label
                if (buttonLabel != null)
                    buttonLabel.text = AVInAppUnity.PurchaseList[i].AndroidID; // set its text
                // Copied into a local so each lambda keeps its own entry; capturing i would leave
                // every button with i's value after the loop.
                AVInAppID id = AVInAppUnity.PurchaseList[i]; // get a copy of the corresponding AVInAppID
                btn_IAPs[i].onTouchUpInside += (sender, e) => { IAPButtonPress(id); }; // set the buttons behaviour
            }
            else
                break;
        }
    }

    /// <summary>
    /// Call this to show the Debug menu
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    private void BackButtonOnClick(object sender, System.EventArgs e)
    {
        // Presses are ignored while the menu is still animating.
        if (m_Animating == false)
            NMenuManager.Manager.PopMenu();
    }

    private void IAPButtonPress(AVInAppID id)
    {
        Debug.Log("Requesting purchase: "+id.AndroidID);
        AVInAppUnity.Instance.RequestPurchase(id);
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return string.Format("Debug");
    }
}
