/// <summary>
/// A static relay that raises OnUpgradeCompleted with the upgrade type and whether payment
/// succeeded; with no subscribers it does nothing.
/// </summary>
public class UpgradeManager
{
	#region delegates and events
	public delegate void UpgradeCompletedEvent(Upgrade.UpgradeType type, bool success);

	public static event UpgradeCompletedEvent OnUpgradeCompleted;
	#endregion

	public static void TriggerUpgradeCompleted(Upgrade.UpgradeType type, bool success)
	{
		if (OnUpgradeCompleted != null)
		{
			OnUpgradeCompleted(type, success);
		}
	}
}
