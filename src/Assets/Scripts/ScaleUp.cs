/*
 * Plays two timed phases driven by Time.time. Over scaleUpTime seconds, the uniform scale grows
 * linearly from 0 to 3440. Over fadeDown seconds, fadeSprite's alpha then drops from 1 to 0, after
 * which the object deactivates. ActivateScale restarts the sequence.
 */
using UnityEngine;

public class ScaleUp : MonoBehaviour 
{
	public UISprite fadeSprite;

	public float scaleUpTime = 1;
	public float fadeDown = 3;

	private bool isScaling = true;

	private double lastTime;

	void Start()
	{
		ActivateScale();
	}

	public void ActivateScale()
	{
		lastTime  = Time.time;
		isScaling = true;

		transform.localScale = new Vector3(0,0,0);

		fadeSprite.color = new Color(1,1,1,1);
	}
	

	void Update () 
	{
		if(isScaling)
		{
			if((Time.time - lastTime) > scaleUpTime)
			{
				lastTime = Time.time;
				
				isScaling = false;

				transform.localScale = new Vector3(3440,3440,3440);
			}
			else
			{
				// For example, 0.5 seconds into a 1-second scaleUpTime gives 0.5 × 3440 = 1720.
				float scaleVal = (Mathf.Lerp(0,1, ((float)(Time.time - lastTime)/scaleUpTime))) * 3440;
				
				transform.localScale = new Vector3(scaleVal,scaleVal,scaleVal);
			}
		}
		else
		{
			if((Time.time - lastTime) > fadeDown)
			{
				lastTime = Time.time;

				gameObject.SetActive(false);
			}
			else
			{
				float alpha = Mathf.Lerp(1,0,((float)(Time.time - lastTime)/fadeDown));
				
				fadeSprite.color = new Color(1,1,1,alpha);
			}
		}
	}
}
