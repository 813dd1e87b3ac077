/*
 * Pauses the attached particle system on the level pause event and plays it again on resume, only
 * while enabled. With no particle system, it does nothing.
 */
using UnityEngine;

public class ParticleSystemPause : MonoBehaviour {
	
	ParticleSystem ps;
	// Use this for initialization
	void Awake () {
		ps = gameObject.particleSystem;
	}
	
	void OnEnable() {
		GameManager.OnLevelPaused += OnLevelPaused;
	}
	
	void OnDisable() {
		GameManager.OnLevelPaused -= OnLevelPaused;
	}
	
	private void OnLevelPaused(bool isPaused, bool tutorial) {
		if (isPaused) {
			if (ps != null) {
				ps.Pause();	
			}
		}
		else {
			if (ps != null) {
				ps.Play();	
			}
		}
	}
}
