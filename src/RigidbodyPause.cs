/*
 * Freezes the rigidbody while the level is paused and restores its motion on resume. The pause
 * event only sets flags; the rigidbody changes happen in the next FixedUpdate.
 */
using UnityEngine;

public class RigidbodyPause : MonoBehaviour {

	#region Private Variables
	private bool isPaused;
	private bool stateChange;
	private Vector3 velocityHolder;
	private Vector3 angularVelocityHolder;
	private Rigidbody rigb;
	private bool wasAlreadyKinematic;
	#endregion


	void Awake() {

		rigb = gameObject.rigidbody;
	}


	void OnEnable() {
		
		GameManager.OnLevelPaused += OnLevelPaused;
		wasAlreadyKinematic = false;
	}

	void OnLevelPaused( bool b, bool t ) {
		isPaused = b;
		stateChange = true;
	}

	void FixedUpdate() {
		if( stateChange ) {

			if( isPaused ) {

				if( rigb != null ) {
					// Remembers bodies that were already kinematic, so resume leaves them
					// kinematic and does not restore their velocities.
					if( rigb.isKinematic ) {
						wasAlreadyKinematic = true;
					}

					velocityHolder = rigb.velocity;
					angularVelocityHolder = rigb.angularVelocity;

					rigb.isKinematic = true;
					rigb.Sleep();
				}
			} else {
				if( !wasAlreadyKinematic && rigb != null ) {
					rigb.isKinematic = false;
					rigb.velocity = velocityHolder;
					rigb.angularVelocity = angularVelocityHolder;

					rigb.WakeUp();
				}
				wasAlreadyKinematic = false;
			}

			stateChange = false;
		}
	}

	void OnDisable() {

		GameManager.OnLevelPaused -= OnLevelPaused;
	}
	

}
