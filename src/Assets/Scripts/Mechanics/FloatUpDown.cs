using UnityEngine;

public class FloatUpDown : MonoBehaviour
{

	public float positionAmount = 0; 

	Vector3 initialPos;

	float currentTime = 0;

	public float speed = 1;

	// Use this for initialization
	void Start ()
	{
		// The bob is an offset from the starting local position, from -positionAmount to
		// +positionAmount.
		initialPos = this.transform.localPosition;

	}
	
	// Update is called once per frame
	void Update ()
	{

		this.transform.localPosition = initialPos + new Vector3(0, Mathf.Sin(currentTime) * positionAmount, 0);
		// Speed is in radians per second, so one cycle lasts 2π / speed seconds.
		currentTime += Time.deltaTime * speed;
	}
}
