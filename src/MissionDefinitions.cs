using UnityEngine;

public class MissionDefinitions : MonoBehaviour {

	public string[] scavengerMissions;
	public string[] survivorMissions;
	public string[] warlordMissions;

	public int subsequentStartPoint;

	/// <summary>
	/// Pushes the inspector lists into the singleton on every enable.
	/// </summary>
	void OnEnable()
	{
		MissionSystem.Instance.Initialize(subsequentStartPoint, scavengerMissions, survivorMissions, warlordMissions);
	}

	void OnDisable()
	{
		MissionSystem.Instance.Clean();
	}

}
