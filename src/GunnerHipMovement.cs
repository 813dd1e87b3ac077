/*
 * Pushes the hipIk rigidbody sideways after ship-bank events and decays the push each physics
 * step. FixedUpdate applies rightForce along x, negated for left, then subtracts diminishAmount.
 * Below zero, it restores hipForceStart and clears the flag.
 */
using UnityEngine;

public class GunnerHipMovement : MonoBehaviour {
	
	public Rigidbody hipIk;
	
	public bool rightF;
	public float rightForce = 100;
	public bool leftF;

	public float hipForceStart = 100;
	public float diminishAmount = 5;
	// Use this for initialization
	void Start () {
	}
	void FixedUpdate () {
		if(rightF){
			hipIk.AddForce(rightForce, 0, 0);
			rightForce -= diminishAmount;
			if(rightForce < 0){
				rightForce  = hipForceStart;
				rightF = false;
			}
		}
		if(leftF){
			hipIk.AddForce(-rightForce, 0, 0);
			rightForce -= diminishAmount;
			if(rightForce < 0){
				rightForce  = hipForceStart;
				leftF = false;
			}
		}
	}
	
	void OnEnable() {
		GamePlayEventManager.OnShipBank += OnShipBank;
	}
	
	void OnDisable() {
		GamePlayEventManager.OnShipBank -= OnShipBank;
	}
	
	void OnShipBank(bool right) {         
		if(right){
			rightF = true;
			leftF = false;
			// Both directions share rightForce, and a bank adds to what remains. For example, 100
			// left over plus 100 gives 200.
			rightForce += hipForceStart;
		}
		if(!right){
			leftF = true;
			rightF = false;
			rightForce += hipForceStart;
		}
	}
}
