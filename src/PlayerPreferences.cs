/// <summary>
/// Lazily created, process-wide holder of the player's settings. The double-checked lock builds one
/// instance and loads saved data through PlayerPrefsDAO. When nothing is stored it falls back to
/// the first-run defaults of PlayerPreferencesData(true), and SaveAll writes the current Data back.
/// </summary>
public class PlayerPreferences
{

	public enum Language
	{
		English,
		Chinese,
		Turkish
	}

	PlayerPreferencesData data;

	IPlayerDAO playerDAO;

	private static volatile PlayerPreferences instance;

	private static object syncLock = new object();

	private PlayerPreferences ()
	{

	}

	public static PlayerPreferences Instance {
		get {

			if (instance == null) {
				lock (syncLock) {
					if (instance == null) {
						instance = new PlayerPreferences ();
						instance.Initialize ();
					}
				}
			}

			return instance;			
		}

	}

	private void Initialize ()
	{
		playerDAO = PlayerPrefsDAO.Instance;
			
		data = playerDAO.GetPlayerPreferences ();

		if (data == null) {
			data = new PlayerPreferencesData (true);
		}

	}

	public void SaveAll ()
	{
		playerDAO.Insert (data);
	}

	public PlayerPreferencesData Data {
		get {
			return data;
		}
		set {
			data = value;
		}
	}
}
