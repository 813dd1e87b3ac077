/*
 * Disables the attached UITweener while the level is paused and enables it again on resume; the
 * tutorial flag is ignored.
 */
using UnityEngine;

public class TweenPause : MonoBehaviour {

	#region Private Variables
	private UITweener tween;
	#endregion

	#region Initialization
	void Awake() {
		tween = GetComponent<UITweener>();
	}

	void OnEnable() {
		GameManager.OnLevelPaused += OnLevelPaused;
	}

	void OnDisable() {
		GameManager.OnLevelPaused -= OnLevelPaused;
	}
	#endregion

	#region Callbacks
	void OnLevelPaused( bool paused, bool tutorial ) {
		if( paused ) {
			tween.enabled = false;
		} else {
			tween.enabled = true;
		}
	}
	#endregion


}
