using UnityEngine;

/// <summary>
/// Lazily created singleton that hands the scene's SoundManager to everyone else. The manager
/// registers itself in its Awake; MusicAndBGHandler releases the singleton when it is disabled, so
/// the next Instance access builds an empty one.
/// </summary>
public class SoundSystem
{
	private static volatile SoundSystem instance;

	private static object syncLock = new object();

	private SoundManager soundManager;

	/// <summary>
	/// Null until a manager registers, and null again once that manager is destroyed.
	/// </summary>
	public SoundManager SoundManager
	{
		get
		{
			return soundManager;
		}
	}

	/// <summary>
	/// True while a registered manager is alive.
	/// </summary>
	public bool IsOnline
	{
		get
		{
			return soundManager != null;
		}
	}

	public static SoundSystem Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new SoundSystem();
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

	public void SetSoundManager(SoundManager soundManager)
	{
		this.soundManager = soundManager;
	}
}
