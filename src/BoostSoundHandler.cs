/*
 * Plays the sounds for the booster's power-ups. When a boost starts, a tracked start sound plays,
 * and when that sound stops a matching loop begins. When a boost ends, an end sound plays and the
 * loop stops. The six string fields hold sound-manager ids, and the empty string means nothing is
 * tracked. The start ids stop the start sound from stacking and let each stop callback tell
 * whether its boost is still active. OnEnable and OnDisable use the booster cached in Awake, which
 * Unity runs first.
 */
using UnityEngine;

public class BoostSoundHandler : MonoBehaviour {
	private Booster theBooster;
	private string magnetLoopId;
	private string magnetStartId;
	private string scoreMultiplierLoopId;
	private string twoXStartId;
	private string weaponPotencyLoopId;
	private string weaponPotencyStartId;

	private void Awake() {
		this.theBooster = Booster.Instance;
		// Empty rather than null matters here: every handler compares against string.Empty, so a
		// null id would count as a sound in progress.
		this.magnetLoopId = string.Empty;
		this.scoreMultiplierLoopId = string.Empty;
		this.weaponPotencyLoopId = string.Empty;
		this.magnetStartId = string.Empty;
		this.twoXStartId = string.Empty;
		this.weaponPotencyStartId = string.Empty;
	}

	// hook on events
	private void OnEnable() {
		// Each boost has a start and an end event, except hull repair, which only plays a one-shot
		// sound.
		this.theBooster.OnMagnetBoostStart += this.OnMagnetBoostStart;
		this.theBooster.OnMagnetBoostEnd += this.OnMagnetBoostEnd;
		this.theBooster.OnScoreMultiplierBoostStart += this.OnScoreMultiplierBoostStart;
		this.theBooster.OnScoreMultiplierBoostEnd += this.OnScoreMultiplierBoostEnd;
		this.theBooster.OnWeaponPotencyBoostStart += this.OnWeaponPotencyBoostStart;
		this.theBooster.OnWeaponPotencyBoostEnd += this.OnWeaponPotencyBoostEnd;
		this.theBooster.OnHullRepairBoost += this.OnHullRepairBoost;
	}

	private void OnDisable() {
		this.theBooster.OnMagnetBoostStart -= this.OnMagnetBoostStart;
		this.theBooster.OnMagnetBoostEnd -= this.OnMagnetBoostEnd;
		this.theBooster.OnScoreMultiplierBoostStart -= this.OnScoreMultiplierBoostStart;
		this.theBooster.OnScoreMultiplierBoostEnd -= this.OnScoreMultiplierBoostEnd;
		this.theBooster.OnWeaponPotencyBoostStart -= this.OnWeaponPotencyBoostStart;
		this.theBooster.OnWeaponPotencyBoostEnd -= this.OnWeaponPotencyBoostEnd;
		this.theBooster.OnHullRepairBoost -= this.OnHullRepairBoost;
	}

	/// <summary>
	/// Plays the start sound only when no magnet start is tracked, so a repeated start event during
	/// the start sound does not stack a second one. The callback receives the id of whichever sound
	/// stopped.
	/// </summary>
	private void OnMagnetBoostStart(float enhancement) {
		if (this.magnetStartId == string.Empty) {
			this.magnetStartId = SoundSystem.Instance.SoundManager.PlayAndTrackSound("Magnet_Start", delegate(string s) {
				this.OnMagnetStartSoundStopped(s);
			}, 1f);
		}
	}

	/// <summary>
	/// The start id is cleared even while the start sound is still playing, so its stop callback no
	/// longer matches and no loop begins after the boost ended. A running loop is stopped and its
	/// id reset, so the next boost can start a fresh loop.
	/// </summary>
	private void OnMagnetBoostEnd(float enhancement) {
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			SoundSystem.Instance.SoundManager.PlaySound("Magnet_Stop", 1f);
		}
		this.magnetStartId = string.Empty;
		if (this.magnetLoopId != string.Empty) {
			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				SoundSystem.Instance.SoundManager.StopSoundLoop(this.magnetLoopId);
			}
			this.magnetLoopId = string.Empty;
		}
	}

	private void OnHullRepairBoost(float enhancement) {
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			SoundSystem.Instance.SoundManager.PlaySound("HullRepair", 1f);
		}
	}

	/// <summary>
	/// Same start-then-loop pattern as the magnet boost, keyed on weaponPotencyStartId.
	/// </summary>
	private void OnWeaponPotencyBoostStart(float enhancement, float duration) {
		if (this.weaponPotencyStartId == string.Empty) {
			this.weaponPotencyStartId = SoundSystem.Instance.SoundManager.PlayAndTrackSound("WP_Start", delegate(string s) {
				this.OnWPStartSoundStopped(s);
			}, 1f);
		}
	}

	private void OnWeaponPotencyBoostEnd(float enhancement) {
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			SoundSystem.Instance.SoundManager.PlaySound("WP_End", 1f);
		}
		this.weaponPotencyStartId = string.Empty;
		if (this.weaponPotencyLoopId != string.Empty) {
			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				SoundSystem.Instance.SoundManager.StopSoundLoop(this.weaponPotencyLoopId);
			}
			this.weaponPotencyLoopId = string.Empty;
		}
	}

	private void OnScoreMultiplierBoostStart(float enhancement) {
		// This start handler also checks the sound system before playing, so with no sound manager
		// the id stays empty and the loop never starts.
		if (this.twoXStartId == string.Empty && SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			this.twoXStartId = SoundSystem.Instance.SoundManager.PlayAndTrackSound("TwoX_Start", delegate(string s) {
				this.OnTwoXStartSoundStopped(s);
			}, 1f);
		}
	}

	private void OnMagnetStartSoundStopped(string id) {
		if (id == this.magnetStartId) {
			// If the boost already ended during the start sound, the end handler cleared the start
			// id, so this callback no longer matches and the loop does not start.
			if (this.magnetLoopId == string.Empty && SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				this.magnetLoopId = SoundSystem.Instance.SoundManager.StartSoundLoop("Magnet_Loop");
			}
			this.magnetStartId = string.Empty;
		}
	}

	/// <summary>
	/// Starts the loop only if the stopped sound is the current start sound and no loop is already
	/// tracked. It then clears the start id so the next boost start can play again.
	/// </summary>
	private void OnTwoXStartSoundStopped(string id) {
		if (id == this.twoXStartId) {
			if (this.scoreMultiplierLoopId == string.Empty && SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				this.scoreMultiplierLoopId = SoundSystem.Instance.SoundManager.StartSoundLoop("TwoX_Loop");
			}
			this.twoXStartId = string.Empty;
		}
	}

	/// <summary>
	/// Weapon-potency counterpart of the magnet callback: a match starts WP_Loop once, and the
	/// start id is cleared afterwards.
	/// </summary>
	private void OnWPStartSoundStopped(string id) {
		if (id == this.weaponPotencyStartId) {
			if (this.weaponPotencyLoopId == string.Empty && SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				this.weaponPotencyLoopId = SoundSystem.Instance.SoundManager.StartSoundLoop("WP_Loop");
			}
			this.weaponPotencyStartId = string.Empty;
		}
	}

	/// <summary>
	/// Mirrors the magnet end handler: end sound, clear the start id, stop and forget any loop.
	/// </summary>
	private void OnScoreMultiplierBoostEnd(float enhancement) {
		if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
			SoundSystem.Instance.SoundManager.PlaySound("TwoX_End", 1f);
		}
		this.twoXStartId = string.Empty;
		if (this.scoreMultiplierLoopId != string.Empty) {
			if (SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null) {
				SoundSystem.Instance.SoundManager.StopSoundLoop(this.scoreMultiplierLoopId);
			}
			this.scoreMultiplierLoopId = string.Empty;
		}
	}

	private void OnHeadStart() {

	}
}
