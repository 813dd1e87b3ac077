/*
 * Places target between second and first with a separate blend per axis, in edit mode too: each
 * axis is second plus (first minus second) times snap.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MiddleOfTwoTransformsDetailed : MonoBehaviour {
	
	public float snapAmountX = .5f; //default value
	public float snapAmountY = .5f; //default value
	public float snapAmountZ = .5f; //default value
	public Transform first;
	public Transform second;
	public Transform target;
	
	// Update is called once per frame
	void Update () {
		
		if(first != null && second != null && target != null){
			float x = target.position.x;
			float y = target.position.y;
			float z = target.position.z;
			// With first.x 10, second.x 2 and snapAmountX 0.25, x becomes 4. Snap values outside 0
			// to 1 extrapolate.
			x = ((first.position.x - second.position.x) * snapAmountX + second.position.x);
			y = ((first.position.y - second.position.y) * snapAmountY + second.position.y);
			z = ((first.position.z - second.position.z) * snapAmountZ + second.position.z);
			target.position = new Vector3(x, y, z);
		}
	}
}
