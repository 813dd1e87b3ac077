using UnityEngine;

public class lanaControl : MonoBehaviour {

	private Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {

		var speed = Input.GetAxis ("Horizontal");
		var dir = Input.GetAxis ("Vertical");

		// The vertical axis drives Speed and the horizontal axis drives Direction.
		anim.SetFloat ("Speed",dir);
		anim.SetFloat ("Direction",speed);
	
	}
}
