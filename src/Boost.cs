/// <summary>
/// One boost handed to Booster.TriggerBoost: what it does, how long it lasts and how strong it is.
/// Enhancement is the boost's strength (hull repaired, score multiplier, magnet or potency
/// amount); Duration is in seconds and only matters for time-limited boosts.
/// </summary>
public class Boost
{
	public enum BoostType
	{
		Headstart,
		Hull_Repair,
		Magnet,
		Score_Multiplier,
		Score_Multiplier_Increase,
		Weapon_Potency
	}

	public enum BoostLifeSpan
	{
		One_Time,
		Time_Limited
	}

	private BoostType type;
	private BoostLifeSpan lifeSpan;
	private float enhancement;
	private float duration;

	public Boost(BoostType type, BoostLifeSpan lifeSpan, float enhancement, float duration)
	{
		this.type = type;
		this.lifeSpan = lifeSpan;
		this.enhancement = enhancement;
		this.duration = duration;
	}

	public BoostType Type
	{
		get
		{
			return type;
		}
	}

	public BoostLifeSpan LifeSpan
	{
		get
		{
			return lifeSpan;
		}
	}

	public float Enhancement
	{
		get
		{
			return enhancement;
		}
	}

	public float Duration
	{
		get
		{
			return duration;
		}
	}
}
