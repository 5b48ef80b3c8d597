using UnityEngine;

public class Rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public float speed = 20;
	public bool useOwnAxis;
	public Vector3 turnAxis = new Vector3(0,0,1);
	
	// Update is called once per frame
	void Update ()
	{
		// The turn scales with frame time, so speed is per second, not per frame. useOwnAxis swaps
		// turnAxis for the object's current forward.
		if(!useOwnAxis)
		transform.RotateAround(turnAxis, speed * Time.deltaTime);
		else 
		transform.RotateAround(transform.forward, speed * Time.deltaTime);
	}
}
