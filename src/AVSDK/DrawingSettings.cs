using UnityEngine;

/// <summary>
/// Screen scale for touch areas laid out for a 480 pixel high screen.
/// </summary>
public class DrawingSettings
{
	private const float m_DesignHeight = 480.0f;

	public static float HeightMultiplier = 1.0f;

	public static void DetectDimensions()
	{
		HeightMultiplier = Screen.height / m_DesignHeight;
	}
}
