/*
 * Declares Start, Update and FixedUpdate callbacks, all with empty bodies.
 */
using UnityEngine;

public class ShipDynamics : MonoBehaviour {

    void Start() {
    
    }

    void Update() {
    
    }

    void FixedUpdate(){
    }
}
