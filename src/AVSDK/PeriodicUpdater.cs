using UnityEngine;
using System;

/// <summary>
/// Calls its callback from Update once every interval (and at once on ForceUpdate).
/// </summary>
public class PeriodicUpdater
{
	private Action m_Callback;
	private float m_Interval;
	private float m_NextUpdateTime;

	public PeriodicUpdater(Action callback, float interval)
	{
		m_Callback = callback;
		m_Interval = interval;
		m_NextUpdateTime = Time.time;
	}

	public void Update()
	{
		if (Time.time >= m_NextUpdateTime)
		{
			ForceUpdate();
		}
	}

	public void ForceUpdate()
	{
		m_NextUpdateTime = Time.time + m_Interval;
		m_Callback();
	}
}
