/*
 * Loading screen that scales the background to cover the screen, grows the loader into view and
 * fills a progress bar over a fixed time. Only after that does it start loading the Demo scene.
 * The label and spinners stay hidden until the bar is full.
 */
using UnityEngine;
using System.Collections;

public class LoadWebGame : MonoBehaviour
{
    public UISprite backgroundTexture;
    public GameObject LoaderParent;
    public UILabel loadingLabel;
    public UISprite loadingRotationSpriteOne;
    public UISprite loadingRotationSpriteTwo;
    public UIFilledSprite loadingBar;
    public ButtonEventHandler Box10Button;

    private const float RotationSpeed = 6f;

    // Use this for initialization
    void Start ()
	{	
        NGUITools.SetActive(loadingLabel.gameObject, false);
        NGUITools.SetActive(loadingRotationSpriteOne.gameObject, false);
        NGUITools.SetActive(loadingRotationSpriteTwo.gameObject, false);

        Box10Button.onTouchUpInside += OnBox10Click;

        loadingBar.fillAmount = 0;

        DrawingSettings.DetectDimensions();

        float imageScaleX = backgroundTexture.transform.localScale.x;
        float imageScaleY = backgroundTexture.transform.localScale.y;

        // Cover fit: the image is scaled to the screen width, then scaled up further if its height
        // still falls short. Example: a 512x256 image on a 1024x768 screen becomes 1024x512, then
        // 1536x768.
        float scaleRatio = Screen.width / imageScaleX;
        backgroundTexture.transform.localScale = new Vector3(imageScaleX * scaleRatio, imageScaleY * scaleRatio, 1);

        imageScaleX = backgroundTexture.transform.localScale.x;
        imageScaleY = backgroundTexture.transform.localScale.y;

        if (imageScaleY < Screen.height)
        {
            scaleRatio = Screen.height / imageScaleY;
            backgroundTexture.transform.localScale = new Vector3(imageScaleX * scaleRatio, imageScaleY * scaleRatio, 1);
        }
       
		// Specifically setting the framerate to 60fps
		Application.targetFrameRate = 60;

        // Starts the loader at almost zero scale so that Load can tween it up to full size.
        LoaderParent.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

        StartCoroutine(Load());
	}

    void OnBox10Click(object sender, System.EventArgs e)
    {
        MenuWebBranding.OpenBox10Link();
    }
	
	IEnumerator FillLoadingBar(float barLoadingTime)
	{
		float timeElapsed = 0f;
		
		while (timeElapsed < barLoadingTime)
		{
			timeElapsed += Time.deltaTime;
			
			// Fill is elapsed time over total time, so 3 s into a 6 s run it is 0.5. The last
			// frame can overshoot 1, which the assignment after the loop sets back to exactly 1.
			loadingBar.fillAmount = (1f / barLoadingTime) * timeElapsed;
			
			yield return new WaitForEndOfFrame();
		}
		
		loadingBar.fillAmount = 1;
	}
	
	/// <summary>
	/// The sequence is a 0.25 s wait, a 0.75 s scale tween and a 6 s bar fill, so the scene load
	/// starts about 7 s after Start.
	/// </summary>
	IEnumerator Load()
	{
        yield return new WaitForSeconds(0.25f);

        AVUtility.TweenScaleEaseInOut(LoaderParent, 0.75f, new Vector3(1, 1, 1));

        yield return new WaitForSeconds(0.75f);

		yield return StartCoroutine(FillLoadingBar(6f));

        NGUITools.SetActive(loadingLabel.gameObject, true);
        NGUITools.SetActive(loadingRotationSpriteOne.gameObject, true);
        NGUITools.SetActive(loadingRotationSpriteTwo.gameObject, true);
	
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		AsyncOperation op = Application.LoadLevelAsync("Demo");
		
		if (op != null)
		{
			while (op.progress < 1)
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

    void Update()
    {
        loadingRotationSpriteOne.transform.Rotate(new Vector3(0, 0, 1), RotationSpeed * Time.deltaTime);
        loadingRotationSpriteTwo.transform.Rotate(new Vector3(0, 0, 1), -(RotationSpeed) * Time.deltaTime);
    }
}
