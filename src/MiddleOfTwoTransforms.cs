using UnityEngine;

/// <summary>
/// Runs in the editor too, so target moves while editing.
/// </summary>
[ExecuteInEditMode]
public class MiddleOfTwoTransforms : MonoBehaviour {
	
	public float snapAmount = .5f; //default value
	public Transform first;
	public Transform second;
	public Transform target;
	
	// Update is called once per frame
	void Update () {
		
		if(first != null && second != null && target != null){
			// target = second + (first - second) * snapAmount: 0 gives second, 1 gives first, 0.5
			// the midpoint.
			target.position = ((first.position - second.position) * snapAmount + second.position);
		}
	}
}
