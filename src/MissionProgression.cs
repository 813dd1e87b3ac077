using System;
using System.Text;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Persisted JSON state: the cycle, the current definition index per mission type and one trackee
/// per type. The parameterless constructor serves deserialization and leaves the trackees null.
/// </summary>
public class MissionProgression
{
	private string hash;
	private int cycle;
	private int scavengerMission;
	private int survivorMission;
	private int warlordMission;
	private MissionTrackee scavengerTrackee;
	private MissionTrackee survivorTrackee;
	private MissionTrackee warlordTrackee;

	public MissionProgression() 
    {

    }

    /// <summary>
    /// The flag is not read. This overload builds a fresh save whose cycle 1 makes the goal factor
    /// exactly 1.0.
    /// </summary>
    public MissionProgression(bool dummy)
    {
        this.cycle = 1;
        this.scavengerMission = 0;
        this.survivorMission = 0;
        this.warlordMission = 0;
        this.scavengerTrackee = new MissionTrackee(Mission.MissionStatus.StandBy, 0, 0);
        this.survivorTrackee = new MissionTrackee(Mission.MissionStatus.StandBy, 0, 0);
        this.warlordTrackee = new MissionTrackee(Mission.MissionStatus.StandBy, 0, 0);
    }

    public MissionTrackee GetMissionTrackee(Mission.MissionType type)
    {
        switch (type)
        {
            case Mission.MissionType.Scavenger:
                return ScavengerTrackee;
            case Mission.MissionType.Survivor:
                return SurvivorTrackee;
            case Mission.MissionType.Warlord:
                return WarlordTrackee;
            default:
                // Any value outside the three mission types throws.
                throw new ArgumentException();
        }
    }

	// JSON Properties
	[JsonName("hash")]
	public string Hash
	{
        get { return hash; }
        set { hash = value; }
    }


	[JsonName("cycle")]
	public int Cycle
	{
		get { return cycle; }
		set { cycle = value; }
	}

	[JsonName("scavengerMission")]
	public int ScavengerMission
	{
		get { return scavengerMission; }
		set { scavengerMission = value; }
	}

	[JsonName("survivorMission")]
	public int SurvivorMission
	{
		get { return survivorMission; }
		set { survivorMission = value; }
	}

	[JsonName("warlordMission")]
	public int WarlordMission
	{
		get { return warlordMission; }
		set { warlordMission = value; }
	}

	[JsonName("scavengerTrackee")]
	public MissionTrackee ScavengerTrackee
	{
		get { return scavengerTrackee; }
		set { scavengerTrackee = value; }
	}
	
	[JsonName("survivorTrackee")]
	public MissionTrackee SurvivorTrackee
	{
		get { return survivorTrackee; }
		set { survivorTrackee = value; }
	}

	[JsonName("warlordTrackee")]
	public MissionTrackee WarlordTrackee
	{
		get { return warlordTrackee; }
		set { warlordTrackee = value; }
	}

    /// <summary>
    /// Concatenates the values with no separators and excludes Hash itself and the trackee
    /// statuses. All three trackees must be set.
    /// </summary>
    public string HashData()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(cycle).Append(scavengerMission).Append(survivorMission).Append(warlordMission)
            .Append(scavengerTrackee.HashData()).Append(survivorTrackee.HashData()).Append(warlordTrackee.HashData());

        return builder.ToString();
    }
}
