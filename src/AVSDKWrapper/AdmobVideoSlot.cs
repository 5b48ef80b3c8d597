/*
 * Passes each lifecycle step of a video interstitial slot to the Android bridge, which identifies
 * the slot by its Name.
 */
using UnityEngine;

namespace TorriRo
{
    public class AdmobVideoSlot : VideoInterstitialSlot
    {
        protected override void NativeInitialize()
        {
            // Creates the native slot with its Keys and the "AdmobVideoSlot" type tag, and later
            // calls refer to it by Name alone.
            AVAndroidInterface.VideoInterstitials.CreateVideoSlot(Name, Keys, "AdmobVideoSlot");
        }

        protected override void NativeShow()
        {
            AVAndroidInterface.VideoInterstitials.Show(Name);
        }

        protected override void NativeCache()
        {
            AVAndroidInterface.VideoInterstitials.Cache(Name);
        }

        protected override bool NativeIsReady()
        {
            return AVAndroidInterface.VideoInterstitials.IsReady(Name);
        }
    }
}
