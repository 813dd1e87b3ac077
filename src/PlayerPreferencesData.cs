/*
 * Settings record for sound, music, language and display options, saved as JSON under the names in
 * its JsonName attributes. The parameterless constructor leaves every field at its type default:
 * false, 0, and English as the first enum member. The bool constructor supplies first-run defaults
 * and picks a language from the device.
 */
using UnityEngine;

public class PlayerPreferencesData
{

    bool soundOn;

    float soundVolume;

    bool musicOn;

    float musicVolume;

	PlayerPreferences.Language lang;

    bool batterySavingMode;

    bool bloomOn;

    bool dontShowFbLogin;

    public PlayerPreferencesData() { }

    /// <summary>
    /// The argument is ignored; it only selects this overload. Sound and music start on at full
    /// volume 1.0, while battery saving, bloom and dontShowFbLogin stay false. A Turkish or English
    /// device gets that language, and any other system language gets Chinese. Localization's
    /// currentLanguage is set to the matching name so the UI agrees with lang.
    /// </summary>
    public PlayerPreferencesData(bool dummy)
    {
        soundOn = true;
        soundVolume = 1.0f;
        musicOn = true;
        musicVolume = 1.0f;
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Turkish:
				lang = PlayerPreferences.Language.Turkish;
				Localization.instance.currentLanguage = "Turkish";
				break;
			case SystemLanguage.English:
				lang = PlayerPreferences.Language.English;
				Localization.instance.currentLanguage = "English";
				break;
			default:
				lang = PlayerPreferences.Language.Chinese;
				Localization.instance.currentLanguage = "Chinese";
				break;
		}
    }

    /// <summary>
    /// These JsonName strings are the keys inside already-stored JSON; changing one means data
    /// saved under the old name no longer maps to the property.
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("soundOn")]
    public bool SoundOn
    {
        get
        {
            return soundOn;
        }
        set
        {
            soundOn = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("soundVolume")]
    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            soundVolume = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("musicOn")]
    public bool MusicOn
    {
        get
        {
            return musicOn;
        }
        set
        {
            musicOn = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("musicVolume")]
    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            musicVolume = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("lang")]
	public PlayerPreferences.Language Lang {
		get {
			return lang;
		}
		set {
			lang = value;
		}
	}

    [Pathfinding.Serialization.JsonFx.JsonName("batterySavingMode")]
    public bool BatterySavingMode {
        get {
            return batterySavingMode;
        }
        set {
            batterySavingMode = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("bloomOn")]
    public bool BloomOn {
        get {
            return bloomOn;
        }
        set {
            bloomOn = value;
        }
    }

    [Pathfinding.Serialization.JsonFx.JsonName("dontShowFbLogin")]
    public bool DontShowFbLogin {
        get {
            return dontShowFbLogin;
        }
        set {
            dontShowFbLogin = value;
        }
    }
        
}
