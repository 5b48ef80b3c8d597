/*
 * Reuses instantiated prefab copies instead of destroying them. A scene PoolingManager registers
 * itself in Awake. The static Create overloads fill in a zero position and identity rotation, then
 * call GetPrefabObject, which either reactivates an idle copy of the same prefab or instantiates a
 * new one under the manager. Recycle marks pooled objects idle and hides them, and destroys
 * anything without a PooledObject; _NUKE destroys every pooled object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The static methods call through this reference, so that Awake must have run
	/// before they are used.
	/// </summary>
	private static PoolingManager Manager; //singleton!
	private List<PooledObject> m_PooledObjects = new List<PooledObject>();
		
		
	//static wrappers.  purely for convenience
	public static GameObject Create(GameObject prefab)
	{
		return Create(prefab, Vector3.zero);
	}
	
	public static GameObject Create(GameObject prefab, Vector3 position)
	{
		return Create(prefab, position, Quaternion.identity);
	}
	
	public static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Create(prefab, position, rotation, false);
	}
	
	public static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation,bool DisableRendererOnly)
	{	
		return Manager.GetPrefabObject(prefab, position, rotation,DisableRendererOnly);
	}
	
	public static void Recycle(GameObject obj)
	{
		if(obj == null)
			return;
			
		Manager.DestroyObject(obj);
	}
	
	public static void _NUKE()
	{
		Manager._NUKEALL();
	}
	
	void Awake()
	{
		Manager = this; //store ref to singleton
	}
	
	GameObject GetPrefabObject(GameObject prefab, Vector3 position, Quaternion rotation,bool DisableRendererOnly)
	{
		PooledObject obj = FindPrefabInPool(prefab);
		if(obj == null)
		{		
			obj = CreateNewPrefabInPool(prefab);
			
			obj.Active = true;
			obj.transformCached.position = position;
			obj.transformCached.rotation = rotation;
			
			return obj.gameObjCached;
		}
		else if(obj != null)
		{
			obj.Active = true;
			obj.gameObject.SetActive(true);	
			
			obj.transformCached.position = position;
			obj.transformCached.rotation = rotation;
			
			return obj.gameObjCached;
		}
		return null;
	}
	
	/// <summary>
	/// A linear scan that returns the first idle entry whose prefab is the same reference. When no
	/// entry is idle, the pool grows by one.
	/// </summary>
	PooledObject FindPrefabInPool(GameObject prefab)
	{
		for(int i=0; i<m_PooledObjects.Count; i++)
		{	
			PooledObject go = m_PooledObjects[i];
			
			if(!go.Active && go.prefab == prefab)
			{
				return go;
			}
		}
		
		return null;
	}
	
	PooledObject CreateNewPrefabInPool(GameObject prefab)
	{
		PooledObject go;
		go = (Instantiate(prefab) as GameObject).AddComponent<PooledObject>();
		go.prefab = prefab;
		
		m_PooledObjects.Add(go);		
	
		// Covers a PooledObject whose Awake has not yet filled the cached references, such as one
		// added to an inactive instance.
		if(go.transformCached == null)
		{
			go.gameObjCached = go.gameObject;
			go.transformCached = go.gameObjCached.transform;
		}
		
		go.transformCached.parent = this.transform;
		
		return go;		
	}
	
	void DestroyObject(GameObject obj)
	{
		if(obj != null)
		{
			PooledObject po = obj.GetComponent<PooledObject>();
			if(po != null)
			{
				po.Active = false;
				obj.SetActive(false);
			}	
			else
			{
				_NUKEOBJECT(obj);
			}
		}		
	}
	
	void _NUKEALL()
	{		
		// Walks backwards so that RemoveAt never shifts an entry that has not been visited yet.
		// Active and idle objects are both destroyed.
		for(int i=m_PooledObjects.Count-1; i>=0; i--)
		{
			GameObject.Destroy(m_PooledObjects[i].gameObject);
			m_PooledObjects.RemoveAt(i);
		}
	}
	
	void _NUKEOBJECT(GameObject obj)
	{
		GameObject.Destroy(obj);
	}
}
