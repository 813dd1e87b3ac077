/*
 * Moves its object along local z from fromPos toward toPos at speed units per second, jumping back
 * to fromPos once it passes toPos.
 */
using UnityEngine;

public class tempLightAnimation : MonoBehaviour {

	public float fromPos = 15.0f;
	public float toPos = -5.0f;
	public float speed = 200.0f;
	
	void Start () {		
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 
														gameObject.transform.localPosition.y, 
														fromPos);
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 v3 = gameObject.transform.localPosition;
		v3.z -= speed * Time.deltaTime;
		if (v3.z < toPos) {
			// Any overshoot is dropped. With the defaults, 20 units at 200 per second makes each
			// loop take 0.1 s.
			v3.z = fromPos;	
		}
		gameObject.transform.localPosition = v3;
	}
}
