/*
 * Loading screen that scales its background, sets a 60 fps target, loads the Demo scene
 * asynchronously and spins two sprites in opposite directions while the scene loads.
 */
using UnityEngine;
using System.Collections;

public class LoadGame : MonoBehaviour
{
    public UISpriteScaller backgroundTexture;
    public UISprite loadingRotationSpriteOne;
    public UISprite loadingRotationSpriteTwo;

    private const float RotationSpeed = 6f;

	// Use this for initialization
	void Start ()
	{
        backgroundTexture.ScaleImage();
		// Specifically setting the framerate to 60fps
		Application.targetFrameRate = 60;
				
		StartCoroutine(Load());
	}
	
	IEnumerator Load()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		AsyncOperation op = Application.LoadLevelAsync("Demo");
		yield return op;
	}

    void Update()
    {
        // Rotate takes an angle in degrees, so each sprite turns 6 degrees per second, the second
        // one in the opposite direction.
        loadingRotationSpriteOne.transform.Rotate(new Vector3(0, 0, 1), RotationSpeed * Time.deltaTime);
        loadingRotationSpriteTwo.transform.Rotate(new Vector3(0, 0, 1), -(RotationSpeed) * Time.deltaTime);
    }
}
