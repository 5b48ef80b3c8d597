using UnityEngine;
using System;

/// <summary>
/// Devices known to run the game badly.
/// </summary>
public class DeviceProfiles
{
	private static readonly string[] m_FPSThrottleDevices = new string[] { "samsung GT-I9000", "samsung GT-S5830", "HTC Desire", "HTC Wildfire", "SEMC X10i" };

	public static bool IsCurrentDeviceRequiringFPSThrottle()
	{
		return Array.IndexOf(m_FPSThrottleDevices, SystemInfo.deviceModel) >= 0;
	}
}
