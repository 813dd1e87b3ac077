/*
 * An edit-mode component that hands a chosen test sector and squad data to the Engineer on the
 * same GameObject and switches its testing flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SectorListTester : MonoBehaviour
{
	public enum LevelMode
	{
		NORMAL_OP,
		TESTSECTORLIST
	}

	[SerializeField]
	private bool testMode = false;

	public LevelMode levelMode;

	public string currentTestSectorList = string.Empty;

	public LevelFlow currentLevelFlow;

	public string oldTestSectorList;

	private Engineer engineer;

	/// <summary>
	/// Looks up Engineer on every call, so one must be attached. A null sector only clears
	/// isTesting and leaves the earlier test sector and squad data in place.
	/// </summary>
	public void SendTestSectorList(SectorBlockType sector, EnemySquadDataHolder sdh)
	{
		engineer = base.gameObject.GetComponent<Engineer>();
		if (sector != null)
		{
			engineer.testSector = sector;
			engineer.testSquadDataholder = sdh;
			engineer.isTesting = true;
		}
		else
		{
			engineer.isTesting = false;
		}
	}

	private void OnEnable()
	{
	}
}
