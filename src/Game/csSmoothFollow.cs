using UnityEngine;

/// <summary>
/// Keeps the camera behind its target, easing into the target's heading and distance.
/// </summary>
public class csSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distanceDamping = 3.0f;
	public float rotationDamping = 3.0f;
	public float TargetDistance = 0.6f;

	// How far above the target the camera sits
	private const float Height = 0.15f;

	private float m_Distance;

	void LateUpdate()
	{
		if (target == null)
			return;

		float currentAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		m_Distance = Mathf.Lerp(m_Distance, TargetDistance, distanceDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		transform.position = target.position - (currentRotation * Vector3.forward * m_Distance) + new Vector3(0, Height, 0);
		transform.LookAt(target);
	}
}
