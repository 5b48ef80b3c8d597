using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the screen's touches into swipes and taps for the player and the menus.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum Swipe
	{
		Left,
		Right,
		Up,
		Down
	}

	public delegate void SwipeHandler(object sender, Swipe s);
	public delegate void TouchHandler(object sender, Touch t);

	public event SwipeHandler TouchSwipe;
	public event TouchHandler TouchBegin;
	public event TouchHandler TouchEnded;

	public static InputManager Instance;

	// A touch that moves this far (a share of the screen's width) from where it began is a swipe
	private const float SwipeDistance = 0.05f;

	// Two taps ending within this many seconds are a double tap
	private const float DoubleTapTime = 0.3f;

	private Dictionary<int, Vector2> m_TouchStarts = new Dictionary<int, Vector2>();
	private List<int> m_SwipedTouches = new List<int>();
	private float m_LastTapTime = -1.0f;
	private bool m_DoubleTapped;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		m_DoubleTapped = false;

		foreach (Touch t in Input.touches)
		{
			switch (t.phase)
			{
				case TouchPhase.Began:
					m_TouchStarts[t.fingerId] = t.position;
					m_SwipedTouches.Remove(t.fingerId);

					if (TouchBegin != null)
						TouchBegin(this, t);
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					CheckForSwipe(t);
					break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (!CheckForSwipe(t) && t.phase == TouchPhase.Ended)
						OnTap(t);

					m_TouchStarts.Remove(t.fingerId);

					if (TouchEnded != null)
						TouchEnded(this, t);
					break;
			}
		}
	}

	/// <summary>
	/// True once after a double tap (read during the frame it happened in or the next).
	/// </summary>
	public bool HasDoubleTapped()
	{
		bool doubleTapped = m_DoubleTapped;
		m_DoubleTapped = false;
		return doubleTapped;
	}

	// Raises one swipe per touch; returns whether this touch has swiped
	private bool CheckForSwipe(Touch t)
	{
		if (m_SwipedTouches.Contains(t.fingerId))
			return true;

		Vector2 start;
		if (!m_TouchStarts.TryGetValue(t.fingerId, out start))
			return false;

		float dx = t.position.x - start.x;
		float dy = t.position.y - start.y;

		if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) < SwipeDistance * Screen.width)
			return false;

		m_SwipedTouches.Add(t.fingerId);

		Swipe s;
		if (Mathf.Abs(dx) > Mathf.Abs(dy))
			s = dx > 0 ? Swipe.Right : Swipe.Left;
		else
			s = dy > 0 ? Swipe.Up : Swipe.Down;

		if (TouchSwipe != null)
			TouchSwipe(this, s);

		return true;
	}

	private void OnTap(Touch t)
	{
		if (t.tapCount >= 2 || (m_LastTapTime >= 0.0f && Time.time - m_LastTapTime <= DoubleTapTime))
		{
			m_DoubleTapped = true;
			m_LastTapTime = -1.0f;
		}
		else
		{
			m_LastTapTime = Time.time;
		}
	}
}
