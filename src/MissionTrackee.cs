using System.Text;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Saved progress for one mission type. Mission records which definition index the status and
/// tracked value belong to.
/// </summary>
public class MissionTrackee
{
	private Mission.MissionStatus status;
	private int tracked;
    private int mission;

	public MissionTrackee() 
	{

	}

	/// <summary>
	/// Argument order is status, tracked, then mission.
	/// </summary>
	public MissionTrackee(Mission.MissionStatus status, int tracked, int mission)
	{
		this.status = status;
		this.tracked = tracked;
        this.mission = mission;
	}

	// JSON Properties
	[JsonName("status")]
	public Mission.MissionStatus Status
	{
		get { return status; }
		set { status = value; }
	}

	[JsonName("tracked")]
	public int Tracked
	{
		get { return tracked; }
		set { tracked = value; }
	}

    [JsonName("mission")]
    public int Mission
    {
        get { return this.mission; }
        set { this.mission = value; }
    }

    /// <summary>
    /// Covers tracked and mission but not status, joined with no separator.
    /// </summary>
    public string HashData()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(tracked).Append(mission);

        return builder.ToString();
    }

}
