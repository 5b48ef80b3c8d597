/*
 * On Start, activates one random entry of randomObject; the integer Range excludes Length.
 */
using UnityEngine;
using System;

public class RandomObstacle : MonoBehaviour {

	public GameObject[] randomObject;

	// Use this for initialization
	void Start () 
	{
		randomObject[UnityEngine.Random.Range(0,randomObject.Length)].SetActive(true);
	}
}
