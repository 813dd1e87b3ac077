/*
 * Inspector-editable durations for the tutorial's opening wait, its pause before and length of the
 * wingbot attack, the gap between hints, and the end screen.
 */
using System;
using Pathfinding.Serialization.JsonFx;

[Serializable]
public class TutorialParameters
{
	public float initialWaitingDuration = 2f;
	public float waitingBeforeWingbotDuration = 2f;
	public float wingbotAttackDuration = 5f;
	public float betweenHintDuration = 2f;
	public float endScreenAliveDuration = 5f;
}
