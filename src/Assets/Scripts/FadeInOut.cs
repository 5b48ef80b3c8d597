/*
 * Fades a UISprite's alpha by time. Activate captures the sprite's colour and fades it in from 0
 * to 1 over fadeIn seconds. After that it fades out from 1 to 0 over fadeOut seconds and
 * deactivates the GameObject. Start sets the timer so the fade-out is already complete, so an
 * object that is never activated is hidden almost at once.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	
	public UISprite fadeSprite;
	
	public float fadeIn = 1.0f;
	
	public float fadeOut = 0.5f;
	
	Color startColour;
	bool isFadingIn;
	
	double lastTime;
	
	// Use this for initialization
	void Start () {
		isFadingIn = false;
		// Backdating lastTime by fadeOut makes the first Update land at or past the end of the
		// fade-out.
		lastTime = Time.time - fadeOut;
		
		// startColour is still the all-zero default unless Activate has already run, so the sprite
		// becomes transparent black.
		fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,0.0f);
	}
	
	void OnEnable()
	{
		
	}
	
	void Activate()
	{
		startColour = fadeSprite.color;
		lastTime = Time.time;
		isFadingIn = true;
		
		fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if (isFadingIn)
		{
			if(Time.time - lastTime > fadeIn)
			{
				lastTime = Time.time;
				isFadingIn = false;
				fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,1.0f);
			}
			else
			{
				// Alpha rises linearly with elapsed time; with fadeIn = 1.0, 0.25 seconds gives an
				// alpha of 0.25.
				float value = Mathf.Lerp(0, 1f, (((float)(Time.time - lastTime))/(fadeIn)));
				fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,value);
			}
		}
		else
		{
			if(Time.time - lastTime > fadeOut)
			{
				lastTime = Time.time;
				fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,0.0f);
				// Deactivating stops Update, so nothing runs until the object is enabled and
				// activated again.
				this.gameObject.SetActive(false);
			}
			else
			{
				float value = Mathf.Lerp(1f, 0.0f, (((float)(Time.time - lastTime))/(fadeOut)));
				fadeSprite.color = new Color(startColour.r,startColour.g,startColour.b,value);
			}
		}
	}
}
