/*
 * In Awake, sets the UIRoot's manual height from the screen ratio and records that ratio in a
 * static field for other code. Also captures time-stamped screenshots while this root's camera is
 * switched off.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sets the Manual Height of the UIRoot depeneding on the aspect ratio of the device
/// </summary>
[RequireComponent(typeof(UIRoot))]
public class NGUIResolutionManager : MonoBehaviour
{
    public enum RatioType
    {
        r4x3,
        r3x2,
        r16x9
    }

    public static RatioType CurrentRatioType;

	// Use this for initialization
	void Awake()
    {
        UIRoot root = GetComponent<UIRoot>();
        root.gameObject.SetActive(true);
        // GetRatioType always returns r16x9, so the height is always 1136 and the other cases
        // never run.
        RatioType ratioType = GetRatioType();

	    switch (ratioType)
        {
            case RatioType.r3x2:
		        root.manualHeight = 960;
                break;
            case RatioType.r4x3:
                root.manualHeight = 1024;
                break;
            case RatioType.r16x9:
                root.manualHeight = 1136;
                break;
        }

        CurrentRatioType = ratioType;
	}
	
	public RatioType GetRatioType()
    {
        return RatioType.r16x9;
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}

    public void TakeScreenshot()
    {
        StartCoroutine(Async_TakeScreenshot());
    }

    bool m_TakingScreenshot;
    IEnumerator Async_TakeScreenshot()
    {
        // A request made while one is already running returns at once instead of toggling the
        // camera twice.
        if (m_TakingScreenshot)
            yield break;

        m_TakingScreenshot = true;

        Camera c = GetComponentInChildren<Camera>();
        // The child camera stays off through one more end of frame after the capture call, so that
        // capture leaves out what this camera draws.
        c.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();

        SaveScreenshot();
       

        yield return new WaitForEndOfFrame();
        c.gameObject.SetActive(true);
        
        m_TakingScreenshot = false;
    }

    public static void SaveScreenshot()
    {
        string folder = "Screenshots/Game/" + AGTheme.CurrentTheme.VersionNumber;
        System.IO.Directory.CreateDirectory(folder);
        // The final argument requests the image at twice the screen resolution.
        Application.CaptureScreenshot(folder + "/AngryGranRun" + System.DateTime.Now.ToString("-yyy-MMM-d-HH-mm-ss") + ".png", 2);
    }
}
