/*
 * Tags a pooled instance with its source prefab and in-use flag, and caches its GameObject and
 * Transform unless they are already set.
 */
using UnityEngine;

public class PooledObject: MonoBehaviour
{
	public GameObject prefab;
	public bool Active;
	
	public bool DisableRenderers;
	public MeshRenderer[] Renderers;
	
	public GameObject gameObjCached;
	public Transform transformCached;
	
	void Awake()
	{
		if(transformCached == null)
		{
			gameObjCached = this.gameObject;
			transformCached = gameObjCached.transform;
		}
	}
}
