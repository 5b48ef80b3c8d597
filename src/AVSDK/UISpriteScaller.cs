using UnityEngine;

/// <summary>
/// Scales a full-screen background, keeping its aspect, until it covers the whole screen.
/// </summary>
public class UISpriteScaller : MonoBehaviour
{
	public void ScaleImage()
	{
		float imageScaleX = transform.localScale.x;
		float imageScaleY = transform.localScale.y;

		float scaleRatio = Screen.width / imageScaleX;
		if (imageScaleY * scaleRatio < Screen.height)
		{
			scaleRatio = Screen.height / imageScaleY;
		}

		transform.localScale = new Vector3(imageScaleX * scaleRatio, imageScaleY * scaleRatio, 1);
	}
}
