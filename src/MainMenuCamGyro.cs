/*
 * Eases a target object's local position toward an offset driven by device tilt.
 */
using UnityEngine;

public class MainMenuCamGyro : MonoBehaviour {
    public GameObject gyroTarget;

    public float delay = 0.1f;
    public float xMult = 3.0f;
    public float yMult = 2.0f;
	
	// Update is called once per frame
	void Update () {
        Vector3 targetPosition;
        targetPosition = new Vector3();
        targetPosition.x = Input.acceleration.y * xMult;
        targetPosition.y = Input.acceleration.z * yMult;

        // delay is the per-frame Lerp fraction; larger values follow the tilt faster.
        gyroTarget.transform.localPosition = Vector3.Lerp(gyroTarget.transform.localPosition, targetPosition, delay);
	}
}
