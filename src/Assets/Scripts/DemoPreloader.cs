/*
 * Shows a loading panel at startup and sets isPreloading while it waits. Each frame it stretches
 * the background to the anchor's offset. When 5 seconds have passed or an interstitial ad is
 * ready, it clears isPreloading, shows the main menu and hides its own object.
 */
using UnityEngine;

public class DemoPreloader : MonoBehaviour
{
    public static bool isPreloading = false;

    public Transform background;
    public GameObject panelObject;
    public Transform bottomRightAnchor;
    public GameObject ownObject;
    
    private double lastTime;

    private double loadTime;

    // Use this for initialization
    void Start()
    {
        isPreloading = true;

        loadTime = 5.0;

        lastTime = Time.time;

        panelObject.SetActive(true);
    }
	

    // Update is called once per frame
    void Update()
    {
        // Whichever comes first ends the wait: the 5-second limit or a ready interstitial.
        if (Time.time - lastTime > loadTime || AVAndroidInterface.Interstitials.isInterstitialReady(false))
        {
            isPreloading = false;

            NMenuManager.Manager.DisplayMainMenu();
            ownObject.SetActive(false);
        }
        else
        {
            // Sizes the background to 2.1 times the anchor's offset, negating y because the anchor
            // sits below the origin. For example, an anchor at (400, -300) gives a scale of (840,
            // 630).
            float xSize = bottomRightAnchor.localPosition.x * 2.1f;
            float ySize = - bottomRightAnchor.localPosition.y * 2.1f;

            background.transform.localScale = new Vector3(xSize, ySize, 0.0f);
        }
    }
}
