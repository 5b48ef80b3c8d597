/*
 * Pause screen panel, title and label controls for score, distance, coins and multiplier, all set
 * in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class GranRunPauseScreen
{
	public GUITextureControl ControlBackPanel;
	public GUITextureControl ControlScoreTitle;
	public GUILabelControl LabelScoreText;
	public GUILabelControl LabelDistanceText;
	public GUILabelControl LabelCoinsText;
	public GUILabelControl LabelMultiplierText;
}
