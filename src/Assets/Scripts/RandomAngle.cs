using UnityEngine;

public class RandomAngle : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		// Each turn is about an axis already moved by the turn before it, so the order changes the
		// result. The int Range excludes 360.
		transform.Rotate(transform.up, Random.Range(0, 360));
		transform.Rotate(transform.forward, Random.Range(0, 360));
		transform.Rotate(transform.right, Random.Range(0, 360));
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
