/*
 * Spins its object about local y at speed degrees per second.
 */
using UnityEngine;

public class CollectibleRotate : MonoBehaviour {
	
	public float speed;
	
	void Start () {
		
	}
	
	void Update () {
		transform.Rotate(0, speed*Time.deltaTime, 0);
	}
}
