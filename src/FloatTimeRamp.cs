/// <summary>
/// A float that moves in a straight line from its current value to a target over a set time,
/// advanced by the caller's Update. Before the first Start it holds its start value and counts as
/// reached.
/// </summary>
public class FloatTimeRamp
{
	private float value;
	private float from;
	private float target;
	private float duration;
	private float elapsed;
	private bool reached;

	public FloatTimeRamp(float startValue)
	{
		value = startValue;
		target = startValue;
		reached = true;
	}

	public float Value
	{
		get
		{
			return value;
		}
	}

	public bool Reached
	{
		get
		{
			return reached;
		}
	}

	/// <summary>
	/// Ramps from the current value to target over duration seconds. A duration of 0 or less
	/// reaches the target on the next Update.
	/// </summary>
	public void Start(float target, float duration)
	{
		from = value;
		this.target = target;
		this.duration = duration;
		elapsed = 0f;
		reached = false;
	}

	public void Update(float deltaTime)
	{
		if (reached)
		{
			return;
		}

		elapsed += deltaTime;
		if (elapsed >= duration)
		{
			value = target;
			reached = true;
		}
		else
		{
			value = from + (target - from) * (elapsed / duration);
		}
	}
}
