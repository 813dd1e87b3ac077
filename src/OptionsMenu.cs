/*
 * Shows stored preferences in the options controls on enable and writes each change back to
 * PlayerPreferences.Instance.Data, notifying UIManager for sound, music and battery mode. The
 * tutorial setting is kept in a LevelProgression read through the player DAO; Awake creates and
 * inserts one if none is stored. Language toggles act as one group: only the handler whose toggle
 * turned on changes the language.
 */
using UnityEngine;

/// <summary>
/// UI controller for OptionsMenu
/// </summary>
public class OptionsMenu : MonoBehaviour
{
	#region Objects
	public GameObject resources;
	public Color activeSliderColor;
	public Color deactiveSliderColor;
	
	public UIToggle soundToggle;
	public UISlider soundVolume;
	public UISprite soundSliderButton;
	
	public UIToggle musicToggle;
	public UISlider musicVolume;
	public UISprite musicSliderButton;
	
	public UIToggle englishToggle;
	public UIToggle chineseToggle;
	public UIToggle turkishToggle;
	public UIToggle batterySavingToggle;
	public UIToggle tutorialToggle;
    public UIToggle creditsToggle;
    public GameObject fbLogoutButton;
	#endregion
	
	#region Members
	private IPlayerDAO playerDAO;
	private LevelProgression levelProgression;
	
	private GameObject go;
	#endregion

	private void Awake()
	{
		playerDAO = PlayerPrefsDAO.Instance;
		levelProgression = playerDAO.GetLevelProgression();
		// Null means none is stored; the new one is inserted so levelProgression is never null
		// afterwards.
		if (levelProgression == null)
		{
			levelProgression = new LevelProgression();
			playerDAO.Insert(levelProgression);
		}
		
		go = gameObject;
	}
	
	private void OnEnable()
	{
		if(resources != null && resources.activeSelf)
		{
			resources.SetActive(false);
		}
		
		if(tutorialToggle != null)
        {
            // Inverse of TutorialCompleted: the toggle is on while the tutorial is not completed.
            tutorialToggle.value = !levelProgression.TutorialCompleted;
        }
		
		// Sound On/Off
		soundToggle.value = PlayerPreferences.Instance.Data.SoundOn;
		soundVolume.value = PlayerPreferences.Instance.Data.SoundVolume;

        // When the "TVMode" key is 1 the volume sliders are hidden and only the toggles remain; a
        // missing key reads as 0.
        if (PlayerPrefs.GetInt("TVMode", 0) == 1)
        {
            soundVolume.gameObject.SetActive(false);
        }
		
		// The slider knob colour follows the on/off toggle.
		soundSliderButton.color = (soundToggle.value) ? activeSliderColor : deactiveSliderColor;
		
		// Music On/Off
		musicToggle.value = PlayerPreferences.Instance.Data.MusicOn;
		musicVolume.value = PlayerPreferences.Instance.Data.MusicVolume;

        if (PlayerPrefs.GetInt("TVMode", 0) == 1)
        {
            musicVolume.gameObject.SetActive(false);
        }
		
		musicSliderButton.color = (musicToggle.value) ? activeSliderColor : deactiveSliderColor;
		
		// The credits toggle is turned off on every enable.
		creditsToggle.value = false;

		// Languages
		switch(PlayerPreferences.Instance.Data.Lang)
		{
		case PlayerPreferences.Language.English:
			chineseToggle.value = false;
			turkishToggle.value = false;
			englishToggle.value = true;
			break;
		case PlayerPreferences.Language.Turkish:
			chineseToggle.value = false;
			turkishToggle.value = true;
			englishToggle.value = false;
			break;
		default: // Chinese
			chineseToggle.value = true;
			turkishToggle.value = false;
			englishToggle.value = false;
			break;
		}
		
		// Offered only when the device reports more than 512 MB of memory; otherwise it is hidden
		// and the stored value is left as it is.
		if (SystemInfo.systemMemorySize > 512)
		{
			batterySavingToggle.gameObject.SetActive(true);
			batterySavingToggle.value = PlayerPreferences.Instance.Data.BatterySavingMode;
		}
		else
		{
			batterySavingToggle.gameObject.SetActive(false);
		}
	}
	
	#region Interface
	public void ScreenReady()
	{
		if (go.activeInHierarchy)
		{
		}
	}

	#endregion
	
	#region Interface For Event
	
	public void OnValueChangeSoundOnOff()
	{
		PlayerPreferences.Instance.Data.SoundOn = soundToggle.value;
		soundSliderButton.color = (soundToggle.value) ? activeSliderColor : deactiveSliderColor;
		// Sends the on flag and volume together, so listeners get the whole sound state from
		// either handler.
		UIManager.TriggerSoundVolumeChanged(PlayerPreferences.Instance.Data.SoundOn,
			PlayerPreferences.Instance.Data.SoundVolume);
	}
	
	public void OnValueChangeSoundVolume()
	{
		PlayerPreferences.Instance.Data.SoundVolume = soundVolume.value;
		UIManager.TriggerSoundVolumeChanged(PlayerPreferences.Instance.Data.SoundOn,
			PlayerPreferences.Instance.Data.SoundVolume);
	}
	
	public void OnValueChangeMusicOnOff()
	{
		PlayerPreferences.Instance.Data.MusicOn = musicToggle.value;
		musicSliderButton.color = (musicToggle.value) ? activeSliderColor : deactiveSliderColor;
		UIManager.TriggerMusicVolumeChanged(PlayerPreferences.Instance.Data.MusicOn,
			PlayerPreferences.Instance.Data.MusicVolume);
	}
	
	public void OnValueChangeMusicVolume()
	{
		PlayerPreferences.Instance.Data.MusicVolume = musicVolume.value;
		UIManager.TriggerMusicVolumeChanged(PlayerPreferences.Instance.Data.MusicOn,
			PlayerPreferences.Instance.Data.MusicVolume);
	}
	
	public void OnValueChangeBatterySaving()
	{
		PlayerPreferences.Instance.Data.BatterySavingMode = batterySavingToggle.value;
		
		UIManager.TriggerChangeBatteryMode(PlayerPreferences.Instance.Data.BatterySavingMode);
	}
	
	public void OnValueChangeTutorial()
	{
		// Inverted like in OnEnable, and inserted again after each change so the value is stored.
		levelProgression.TutorialCompleted = !tutorialToggle.value;
		playerDAO.Insert(levelProgression);
	}

	/// <summary>
	/// Acts only when its toggle turns on; the off event from the previously chosen toggle changes
	/// nothing. It sets both the preference and the NGUI Localization language name.
	/// </summary>
	public void OnValueChangeTurkish()
	{
		if (turkishToggle.value) 
		{
			PlayerPreferences.Instance.Data.Lang = PlayerPreferences.Language.Turkish;
			Localization.instance.currentLanguage = "Turkish";
		}
	}
	
	public void OnValueChangeChinese()
	{
		if (chineseToggle.value) 
		{
			PlayerPreferences.Instance.Data.Lang = PlayerPreferences.Language.Chinese;
			Localization.instance.currentLanguage = "Chinese";
		}
	}
	
	public void OnValueChangeEnglish()
	{
		if (englishToggle.value) 
		{
			PlayerPreferences.Instance.Data.Lang = PlayerPreferences.Language.English;
			Localization.instance.currentLanguage = "English";
		}
	}

    public void OnClickFbLogoutButton()
    {
        SocialNetworking.Instance.FBLogout();
        // The logout button is hidden once logout is requested.
        fbLogoutButton.SetActive(false);
    }
	#endregion
}
