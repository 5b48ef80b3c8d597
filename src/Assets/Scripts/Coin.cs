/*
 * Pooled spinning coin. Activate places the coin at a position and marks it active. Deactivate and
 * Reset park it far below the level and clear its cell. UpdateCoin turns it about the Y axis at
 * 180 degrees per second, and the owner must call it each frame.
 */
using UnityEngine;

[System.Serializable]
public class Coin : MonoBehaviour
{
    private const float RotationSpeed = 180.0f;

    public int MonetaryValue = 1;

    public Transform m_ObjectTransform;
    public Vector3 Position;
    public bool IsActive;
    public stCell CurrentCell;
    public MeshFilter meshFilter;

    float rot = 0.0f;
    float rotationSpeed = RotationSpeed;

    Quaternion rotation;

	private void Awake() 
    {
		meshFilter = GetComponent<MeshFilter>();
        m_ObjectTransform = transform;
        m_ObjectTransform.rotation = Quaternion.Euler( 0, 0, 0 );
        Reset();

        // In screenshot mode the coin's GameObject is switched off as soon as it wakes.
        if (GameConstants.screenshotMode)
            gameObject.SetActive(false);
	}

    public void UpdateCoin()
    {
        // The rotation is built before rot advances, so each frame shows the angle from the
        // previous step. rot keeps growing without being wrapped, and Quaternion.Euler accepts
        // angles above 360.
        rotation = Quaternion.Euler(0, rot, 0);
        rot += rotationSpeed * Time.deltaTime;

        m_ObjectTransform.rotation = rotation;
    }

    public void Activate(Vector3 pos)
    {
        IsActive = true;
        m_ObjectTransform.position = Position = pos;
    }

    /// <summary>
    /// Behaves the same as the parameterless overload and Reset: the coin is marked inactive, moved
    /// to y = -10000 and detached from its cell.
    /// </summary>
    public void Deactivate(CoinDestroyReason reason)
    {
        IsActive = false;
        m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
        CurrentCell = null;
    }

    public void Deactivate()
    {
        IsActive = false;
        m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
        CurrentCell = null;
    }

    public void Reset()
    {
        IsActive = false;
        m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
        CurrentCell = null;
    }
}
