using UnityEngine;

/// <summary>
/// Holds the scene's main camera for the level, the player and the options menu.
/// </summary>
public class CameraManager : MonoBehaviour
{
	private static CameraManager m_Instance;

	public static CameraManager Instance
	{
		get
		{
			// csGranRun may ask before this object has woken up
			if (m_Instance == null)
				m_Instance = FindObjectOfType(typeof(CameraManager)) as CameraManager;
			return m_Instance;
		}
	}

	public Camera MainCamera;
}
