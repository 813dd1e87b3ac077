/*
 * Picks the render quality level, frame rate and bloom setting from device memory and model when
 * the component is enabled. While enabled it also responds to battery-saving changes raised by the
 * UI.
 */
using UnityEngine;

using System;

using JsonFx.Json;

public class Quality : MonoBehaviour {

    public string[] levels;
    public bool useDefault;

	private string[] qNames;

	void OnEnable() {
		qNames = QualitySettings.names;
		// The start-up settings, then the battery-saving changes the options raise.
		SetQuality();
		SetFPS();
		SetEffects();
		UIManager.OnBatterySaveChange += OnBatterySavingModeChanged;
	}

	void OnDisable () {
		UIManager.OnBatterySaveChange -= OnBatterySavingModeChanged;
	}

    /// <summary>
    /// Devices with more than 512 MB use the first level on iPads and the second level elsewhere.
    /// Lower-memory devices use the second level on iPads and the last level elsewhere. If only one
    /// level is set, that level is used.
    /// </summary>
    void SetQuality() {
        if (SystemInfo.systemMemorySize > 512) {
            if (SystemInfo.deviceModel.StartsWith("iPad", StringComparison.OrdinalIgnoreCase)) {
                SetQuality(levels[0]);
            }
            else {
                SetQuality(levels.Length >= 2 ? levels[1] : levels[0]);
            }
        }
        else {
            if (SystemInfo.deviceModel.StartsWith("iPad", StringComparison.OrdinalIgnoreCase)) {
                SetQuality(levels.Length >= 2 ? levels[1] : levels[0]);
            }
            else {
                SetQuality(levels[levels.Length - 1]);
            }
        }
    }

    void SetFPS() {
        if (SystemInfo.systemMemorySize > 512 && !PlayerPreferences.Instance.Data.BatterySavingMode) {
            SetFPS(60);
        }
        else {
            SetFPS(30);
        }
    }

    /// <summary>
    /// Bloom is also off for the "iPad3,1" model, even when it has enough memory.
    /// </summary>
    void SetEffects() {
        if (SystemInfo.systemMemorySize > 512 && !SystemInfo.deviceModel.Equals("iPad3,1", StringComparison.OrdinalIgnoreCase)) {
            PlayerPreferences.Instance.Data.BloomOn = true;
        }
        else {
            PlayerPreferences.Instance.Data.BloomOn = false;
        }
    }

    /// <summary>
    /// Turning saving off restores 60 fps only when memory allows it and the stored preference no
    /// longer asks for saving. Otherwise the current rate is kept.
    /// </summary>
    void OnBatterySavingModeChanged(bool save) {
        if (save) {
            SetFPS(30);
        }
        else {
            if (SystemInfo.systemMemorySize > 512 && !PlayerPreferences.Instance.Data.BatterySavingMode) {
                SetFPS(60);
            }
        }
    }

	void SetQuality(string name) {
		int i = QualityIndex(name);
		QualitySettings.SetQualityLevel(i);
	}

	/// <summary>
	/// Names are matched ignoring case. An unknown name falls back to the last quality level.
	/// </summary>
	int QualityIndex(string name) {
		for (int j = 0; j < qNames.Length; j++) {
			if (name.Equals(qNames[j], StringComparison.OrdinalIgnoreCase)) {
				return j;
			}
		}

		return qNames.Length - 1;
	}

    void SetFPS(int fps) {
        Application.targetFrameRate = fps;
    }
}
