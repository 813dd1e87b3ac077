/*
 * Lazily created, process-wide holder for editor data: the sector pooler, the level creation
 * profiles, the inter-scene data holder and a list of render settings names. Callers fill it
 * through the setters, and the getters return whatever was last stored. Release drops the
 * instance, so the next access to Instance builds an empty one.
 */
using UnityEngine;

public class SectorEditorDataManager
{
	private static volatile SectorEditorDataManager instance;

	private static object syncLock = new object();

	private SectorPooler sectorPooler;

	private InterSceneDataHolder interSceneDataHolder;

	private LevelCreationProfile currentProfile;

	private LevelCreationProfile[] profileList;

	private string[] renderSettingsNameList;

	public SectorPooler SectorPool
	{
		get
		{
			if (sectorPooler == null)
			{
			}
			return sectorPooler;
		}
	}

	public InterSceneDataHolder InterSceneDataHolder
	{
		get
		{
			return interSceneDataHolder;
		}
	}

	/// <summary>
	/// Double-checked locking. The volatile field and the second null test inside the lock keep two
	/// threads from each creating an instance.
	/// </summary>
	public static SectorEditorDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new SectorEditorDataManager();
					}
				}
			}
			return instance;
		}
	}

	public static void Release()
	{
		lock (syncLock)
		{
			instance = null;
		}
	}

	public void SetSettingsNameList(string[] nameList)
	{
		renderSettingsNameList = nameList;
	}

	public string[] GetRenderSettingsNameList()
	{
		return renderSettingsNameList;
	}

	/// <summary>
	/// Overwrites all four references together, including with nulls.
	/// </summary>
	public void SetSectorPooler(SectorPooler sectorPooler, LevelCreationProfile currentProfile, LevelCreationProfile[] profileList, InterSceneDataHolder interSceneDataHolder)
	{
		this.sectorPooler = sectorPooler;
		this.currentProfile = currentProfile;
		this.profileList = profileList;
		this.interSceneDataHolder = interSceneDataHolder;
	}

	public void SetCurrentProfile(LevelCreationProfile currentProfile)
	{
		this.currentProfile = currentProfile;
	}

	public LevelCreationProfile[] GetProfiles()
	{
		return profileList;
	}

	/// <summary>
	/// Returns -1 when either the current profile or the list is null, or when no entry matches.
	/// With duplicates, the first matching index wins.
	/// </summary>
	public int GetCurrentProfileIndex()
	{
		if (currentProfile == null || profileList == null)
		{
			return -1;
		}
		for (int i = 0; i < profileList.Length; i++)
		{
			if (currentProfile == profileList[i])
			{
				return i;
			}
		}
		return -1;
	}
}
