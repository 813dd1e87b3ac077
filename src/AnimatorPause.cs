/*
 * Pauses the required Animator by disabling it on the level pause event and re-enables it on
 * resume, listening only while this component is enabled; the tutorial flag is ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorPause : MonoBehaviour {
	
	private Animator animator;
	
	void Awake() {
		animator = gameObject.GetComponent<Animator>();
	}
	
	void OnEnable() {
		GameManager.OnLevelPaused += OnLevelPaused;
	}
	
	void OnDisable() {
		GameManager.OnLevelPaused -= OnLevelPaused;
	}
	
	private void OnLevelPaused(bool isPaused, bool tutorial) {
		if (isPaused) {
			if (animator != null) {
				animator.enabled = false;
			}
		}
		else {
			if (animator != null) {
				animator.enabled = true;
			}
		}
	}
}
