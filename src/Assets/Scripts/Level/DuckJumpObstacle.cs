using UnityEngine;

/// <summary>
/// Marks the part of an obstacle that GameSceneryObject rotates.
/// </summary>
public class DuckJumpObstacle : MonoBehaviour
{
}
