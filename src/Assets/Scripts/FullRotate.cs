using UnityEngine;

public class FullRotate : MonoBehaviour
{
	public float timeToRotate;

	double lastTime;

	// Use this for initialization
	void Start ()
	{
		// Back-dated so nothing rotates until StartRotation is called.
		lastTime = Time.time - timeToRotate;
	}

	public void StartRotation()
	{
		lastTime = Time.time;
	}

	// Update is called once per frame
	void Update ()
	{
		if(Time.time - lastTime < timeToRotate)
		{
			// One full turn over timeToRotate. The final frame sets an angle just below 360.
			float rot = 360 * ((Time.time - (float)lastTime) / timeToRotate);
			this.transform.eulerAngles = new Vector3(0, rot, 0);
		}
	}
}
