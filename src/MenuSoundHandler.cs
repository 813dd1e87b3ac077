/*
 * Plays menu UI sounds, either in response to static SoundEventManager events (rank up and the
 * mission progress bar) or through public methods other code calls directly. The sound system is
 * fetched in OnEnable and set to null in OnDisable, so nothing plays while the component is
 * disabled. The progress bar uses a looping sound whose id lives in progressSoundId. The first
 * update starts it with a click, each update sets its pitch, and an update at exactly 100% stops
 * it with a closing sound.
 */
using UnityEngine;

public class MenuSoundHandler : MonoBehaviour {

	private SoundSystem soundSystem;
	/// <summary>
	/// True from the update that started the progress loop until the update that reports
	/// completion.
	/// </summary>
	private bool menuBarSoundInProgress = false;
	private string progressSoundKeyword = "UIProgress";
	private string newRankKeyword = "UINewRank";
	private string uIMissionType1 = "UIMissionType1Completed";
	private string uIMissionType2 = "UIMissionType2Completed";
	private string uIMissionType3 = "UIMissionType3Completed";
	private string progressStartKeyword = "Pick_up_R1_Click";
	private string progressStopKeyword = "PounderHullHit";
	/// <summary>
	/// Empty means no progress loop is running. Start and stop both check it, so a second start
	/// opens no new loop and a stop with no loop plays nothing.
	/// </summary>
	private string progressSoundId = string.Empty;

	void OnEnable() {
		soundSystem = SoundSystem.Instance;

		// hook on soundeventManager events.
		SoundEventManager.OnRankUp += OnRankUp;
		SoundEventManager.OnMissionProgressBarStart += OnMissionProgressBarStart;
		SoundEventManager.OnMissionProgressBarStop += OnMissionProgressBarStop;
		SoundEventManager.OnMissionProgressBarUpdate += OnMissionProgressBarUpdate;
		SoundEventManager.OnMissionProgressBarReachedCompletion += OnMissionProgressBarReachedCompletion;
	}

	// MENU SPECIFIC SOUNDS.
	// ---------------------------------------------------------------------------------------
	void OnRankUp() {
		if (soundSystem != null && soundSystem.SoundManager != null) {
			soundSystem.SoundManager.PlaySound(this.newRankKeyword, 1f);
		}
	}

	void OnMissionProgressBarReachedCompletion(int mission) {
		// Only mission types 1, 2 and 3 have a completion sound; any other value plays nothing.
		switch(mission) {
			case 1:
			if (soundSystem != null && soundSystem.SoundManager != null) {
				soundSystem.SoundManager.PlaySound(this.uIMissionType1, 1f);
			}

			break;
			case 2:
			if (soundSystem != null && soundSystem.SoundManager != null) {
				soundSystem.SoundManager.PlaySound(this.uIMissionType2, 1f);
			}
			break;
			case 3:
			if (soundSystem != null && soundSystem.SoundManager != null) {
				soundSystem.SoundManager.PlaySound(this.uIMissionType3, 1f);
			}
			break;
		}
	}

	void OnMissionProgressBarUpdate (float percentage, float fillAmount) {
		// A NaN percentage is ignored entirely, so it neither starts nor stops the loop.
		if (!float.IsNaN(percentage)) {
			if (!this.menuBarSoundInProgress) {
				this.OnMissionProgressBarStart();
				this.menuBarSoundInProgress = true;
			}

			if (soundSystem != null && soundSystem.SoundManager != null && this.progressSoundId != string.Empty) {
				// The pitch is set to the fixed value 0.7 on every update, whatever the
				// percentage.
				float pitch = 0.7f;
				soundSystem.SoundManager.ChangeSoundLoopProperty(this.progressSoundId, false, SoundManager.SoundProperty.PITCH, pitch);
			}

			// Completion needs exact equality: 1f stops the loop, while 0.999 keeps it running.
			if (percentage == 1f) {
				this.OnMissionProgressBarStop();
				this.menuBarSoundInProgress = false;
			}
		}

	}

	/// <summary>
	/// Stops the loop, clears its id and then plays the closing sound. With no loop running,
	/// nothing happens, including no closing sound.
	/// </summary>
	void OnMissionProgressBarStop() {
		if (soundSystem != null && soundSystem.SoundManager != null && this.progressSoundId != string.Empty) {
			soundSystem.SoundManager.StopSoundLoop(this.progressSoundId);
			this.progressSoundId = string.Empty;
			soundSystem.SoundManager.PlaySound(this.progressStopKeyword, 1f);
		}
	}

	void OnMissionProgressBarStart() {
		// The start click plays first, then the loop starts and its id is stored for later pitch
		// changes and the stop.
		if (soundSystem != null && soundSystem.SoundManager != null && this.progressSoundId == string.Empty) {
			soundSystem.SoundManager.PlaySound(this.progressStartKeyword, 1f);
			this.progressSoundId = soundSystem.SoundManager.StartSoundLoop(this.progressSoundKeyword);
		}
	}

	// cleanup module events
	void OnDisable() {
		// Cleared here, so the public Play methods below do nothing until OnEnable runs again.
		this.soundSystem = null;
		// de-hook from soundEventManager
		SoundEventManager.OnRankUp -= OnRankUp;
		SoundEventManager.OnMissionProgressBarStart -= OnMissionProgressBarStart;
		SoundEventManager.OnMissionProgressBarStop -= OnMissionProgressBarStop;
		SoundEventManager.OnMissionProgressBarUpdate -= OnMissionProgressBarUpdate;
		SoundEventManager.OnMissionProgressBarReachedCompletion -= OnMissionProgressBarReachedCompletion;
	}

	/// <summary>
	/// The public methods play a single clip by keyword, passing 1f, whenever the sound system is
	/// set.
	/// </summary>
	public void PlayButtonClickSound() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("UIClick", 1f);
		}
	}

	public void PlayScoreIncreaseBuy() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("MenuHack", 1f);
		}
	}

	public void PlayPlayerLaunch() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("UIPlayerLaunch", 1f);
		}
	}

	public void PlayReturnSound() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("MenuReturn", 1f);
		}
	}

	public void ExpandMenuItem() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("UISlider", 1f);
		}
	}

	public void ShrinkMenuItem() {
		if (soundSystem != null) {
			soundSystem.SoundManager.PlaySound("UIShrink", 1f);
		}
	}
}
