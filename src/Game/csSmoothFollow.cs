using UnityEngine;

/// <summary>
/// Keeps the camera behind its target, easing into the target's heading and distance.
/// </summary>
public class csSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distanceDamping = 3.0f;
	public float rotationDamping = 3.0f;
	public float TargetDistance = GameConstants.CameraNormalDistance;

	// How far above the target the camera sits, and how far it looks down at it
	private const float Height = 0.15f;
	private const float Pitch = 14.0f;

	/// <summary>
	/// This starts at 0, so the camera begins at the target and eases out to TargetDistance.
	/// </summary>
	private float m_Distance;

	void LateUpdate()
	{
		if (target == null)
			return;

		// Turn the shorter way round towards the target's heading
		float currentAngle = transform.eulerAngles.y;
		// This maps the difference into -180..180. For example, from 350 to a heading of 10 gives
		// Repeat(200, 360) - 180 = 20, a turn of +20 rather than -340.
		float turn = Mathf.Repeat(target.eulerAngles.y - currentAngle + 180.0f, 360.0f) - 180.0f;
		// Lerp clamps its t to 1, so a frame of 1/3 s or more at damping 3 snaps straight to the
		// heading.
		currentAngle += Mathf.Lerp(0.0f, turn, rotationDamping * Time.deltaTime);

		m_Distance = Mathf.Lerp(m_Distance, TargetDistance, distanceDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		transform.position = target.position - (currentRotation * Vector3.forward * m_Distance) + new Vector3(0, Height, 0);
		transform.rotation = Quaternion.Euler(Pitch, currentAngle, 0);
	}
}
