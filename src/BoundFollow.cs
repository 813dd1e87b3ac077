/*
 * Each frame, smooth-damps follower toward target's local position and, after a ship-bank event,
 * pushes targetHip sideways. A right bank adds hipMovAdd to the hip's local x each frame until
 * hipMoveTime seconds pass. It then subtracts hipMovSub each frame until x drops below zero, and a
 * left bank mirrors this. The steps are per frame and are not scaled by deltaTime.
 */
using UnityEngine;

public class BoundFollow : MonoBehaviour {
	
	public Vector3 targetPos;
	public Transform target;
	public Transform follower;
	public bool rightF = false; 
	public bool leftF = false; 
	
	public float rightTimer = 0;
	public float leftTimer = 0;
	
	public float hipMovAdd;
	public float hipMovSub;
	
	public float hipMoveTime = .2f;
	
	public Transform targetHip;
	
	public float smoothTime = 0.01f;
	/// <summary>
	/// Holds SmoothDamp's running velocity, which must persist between frames.
	/// </summary>
	public Vector3 velocity = new Vector3(0, 0, 0);
	
	
	// Update is called once per frame
	void Update () {
		
		Vector3 newHipVector = targetHip.localPosition;
		
		
		
		targetPos = target.localPosition;
		follower.localPosition = Vector3.SmoothDamp(follower.localPosition, targetPos, ref velocity, smoothTime);
		
		
		if(rightF){
			if(Time.time > rightTimer){
				newHipVector.x = newHipVector.x - hipMovSub;
				if(newHipVector.x < 0 ){
					rightF = false;
				}
			}
			else{
				newHipVector.x = newHipVector.x + hipMovAdd;
			}
		}
		if(leftF){
			if(Time.time > leftTimer){
				newHipVector.x = newHipVector.x + hipMovSub;
				if(newHipVector.x > 0 ){
					leftF = false;
				}
			}
			else{
				newHipVector.x = newHipVector.x - hipMovAdd;
			}			
		}
		
		targetHip.localPosition = newHipVector;
		
	}  
	
	void OnEnable() {
		GamePlayEventManager.OnShipBank += OnShipBank;
	}
	
	void OnDisable() {
		GamePlayEventManager.OnShipBank -= OnShipBank;
	}
	
	void OnShipBank(bool right){
		
		// A new bank restarts its timer and cancels the opposite direction.
		if(right){
			rightTimer = Time.time + hipMoveTime;
			rightF = true;
			leftF = false;
		}
		if(!right){
			leftTimer = Time.time + hipMoveTime;
			leftF = true;
			rightF = false;
		}
	}
}
