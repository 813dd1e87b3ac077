/*
 * A serializable record of banked resources, best results and play time. Its JSON names are fixed
 * by JsonName, and HashData supplies the text that the progression keeper hashes.
 */
using System.Text;

using Pathfinding.Serialization.JsonFx;

public class PlayerScore {

	private string hash;
	private int highestScore;
	private int maxMilestoneReached;
	private int r1;
	private int r2;
	private int r3;
	/// <summary>
	/// A new record starts with R4 at 1, and all other counters start at zero.
	/// </summary>
	private int r4 = 1;
    private float playTime;

	public PlayerScore() {
		
	}

	[JsonName("hash")]
	public string Hash {
		get {
			return hash;
		}
		set {
			hash = value;
		}
	}

	[JsonName("highestScore")]
	public int HighestScore {
		get {
			return highestScore;
		}
		set {
			highestScore = value;
		}
	}

	[JsonName("maxMilestoneReached")]
	public int MaxMilestoneReached {
		get {
			return maxMilestoneReached;
		}
		set {
			maxMilestoneReached = value;
		}
	}

	[JsonName("r1")]
	public int R1 {
		get {
			return r1;
		}
		set {
			r1 = value;
		}
	}
	
	[JsonName("r2")]
	public int R2 {
		get {
			return r2;
		}
		set {
			r2 = value;
		}
	}
	
	[JsonName("r3")]
	public int R3 {
		get {
			return r3;
		}
		set {
			r3 = value;
		}
	}

    [JsonName("r4")]
    public int R4
    {
        get
        {
            return r4;
        }
        set
        {
            r4 = value;
        }
    }

	[JsonName("playTime")]
	public float PlayTime {
		get {
			return playTime;
		}
		set {
			playTime = value;
		}
	}
	
	/// <summary>
	/// The fields are appended in this fixed order. Changing the order or the set of fields makes
	/// every previously saved hash fail, and the stored records are then reset on load.
	/// </summary>
	public string HashData() {
		StringBuilder sb = new StringBuilder();
		sb.Append(highestScore).Append(maxMilestoneReached).Append(r1).Append(r2).Append(r3).Append(playTime);
		return sb.ToString();
	}
}
