/*
 * Freezes every clip of the required Animation component when the level pause event reports paused
 * and restores it on resume. It listens only while this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationPause : MonoBehaviour {
	
	private Animation anim;
	
	void Awake() {
		anim = gameObject.animation;
	}
	
	void OnEnable() {
		GameManager.OnLevelPaused += OnLevelPaused;
	}
	
	void OnDisable() {
		GameManager.OnLevelPaused -= OnLevelPaused;
	}
	
	private void OnLevelPaused(bool isPaused, bool tutorial) {
		if (isPaused) {
			if (anim != null) {
				foreach (AnimationState anims in anim) {
					anims.speed = 0.0f;
					anims.enabled = false;
				}
				gameObject.animation.enabled = false;
			}
		}
		else {
			if (anim != null) {
				// Resume always sets speed to 1, whatever speed a clip had before it was paused.
				foreach (AnimationState anims in anim) {
					anims.enabled = true;
					anims.speed = 1.0f;
				}
				gameObject.animation.enabled = true;
			}
		}
	}
}
