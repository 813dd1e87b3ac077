/// <summary>
/// Static hub for currency pickups: R1 (cores) and R3 (shards), each with the amount collected.
/// Subscribers must unsubscribe themselves, since the static events keep them reachable.
/// </summary>
public static class CollectibleEventManager
{
	public delegate void OnCollectedEvent(int amount);

	public static event OnCollectedEvent OnR1Collected;
	public static event OnCollectedEvent OnR3Collected;

	public static void TriggerR1Collected(int amount)
	{
		if (OnR1Collected != null)
		{
			OnR1Collected(amount);
		}
	}

	public static void TriggerR3Collected(int amount)
	{
		if (OnR3Collected != null)
		{
			OnR3Collected(amount);
		}
	}
}
