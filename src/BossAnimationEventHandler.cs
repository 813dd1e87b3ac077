/*
 * Connects a boss Animator to the rest of the boss code. Awake caches the layer count, and
 * Initialize builds a per-layer table of state hashes and turns on polling. From then on, Update
 * calls CheckStateChange each frame. That method reports every layer whose state hash changed
 * through stateChangeCallback, and it keeps onFlyInState equal to whether any layer is in the
 * fly-in state. Animation events call OnUseWeapon and OnChangeParameter with comma-separated
 * strings. Each acts only when its State@Layer field names the state active on that layer, or when
 * that field is @everywhere.
 */
#pragma warning disable 0168
using UnityEngine;

public class BossAnimationEventHandler : MonoBehaviour {

	public Animator animator;
	
	public delegate void OnStateChangeEvent(string layerName, int stateHash);
	
	/// <summary>
	/// Holds the last seen state hash for each layer. It stays null until Initialize runs, so
	/// CheckStateChange and UpdateLayerLookup depend on Initialize having run first.
	/// </summary>
	private int[] currentAnimationState;
	int layerCount = 0;
	
	public BossBehaviourController.UseWeaponType UseWeaponOnBehaviourController;
	public OnStateChangeEvent stateChangeCallback;
	
	private bool online = false;

	
	private int flyInStateHash;
	private bool onFlyInState = false;
	
	private int lastHealthState = 0;

	void Awake () {
		// The table is sized from this value, so animator must already be assigned when Awake
		// runs.
		layerCount = animator.layerCount;
	}
	
	void Update() {
		if(animator != null && online) {
			CheckStateChange();
		}
	}
	
	public void Initialize(int flyInStateHash, BossBehaviourController.UseWeaponType Callback, OnStateChangeEvent stateChangeCallback = null) {
		UseWeaponOnBehaviourController = Callback;
		// A null argument keeps whatever callback was already assigned.
		if(stateChangeCallback != null)
			this.stateChangeCallback = stateChangeCallback;
		currentAnimationState = new int[layerCount];
		UpdateLayerLookup();
		// The table was just filled, so normally no change is reported here. flyInStateHash still
		// holds its earlier value until the next line.
		CheckStateChange();
		this.flyInStateHash = flyInStateHash;
		online = true;
	}
	
	public bool CheckFlyInAnimationState() {
		return onFlyInState;
	}
	
	public bool CompareStateName(string uniqueStateName, int stateHash) {
		int hash = Animator.StringToHash(uniqueStateName);
		if(hash == stateHash)
			return true;
		return false;
	}
	
	/// <summary>
	/// Expects State@Layer,weaponSet. For example, Attack@Base,Missiles passes Missiles to the
	/// weapon callback only while Attack is active on layer Base. Any other field count just logs
	/// an error.
	/// </summary>
	public void OnUseWeapon(string parameterData) {
		string[] data = parameterData.Split(',');
		if(data.Length == 2){
			bool canUseWeapon = false;
			if(data[0] != "@everywhere") {
				string stateName = string.Empty;
				int layerIndex = GetLayerIndex(data[0], out stateName);
				// Delivers pending state-change callbacks before the weapon fires. IsStateName
				// reads the Animator directly rather than the table.
				CheckStateChange();
				canUseWeapon = IsStateName(layerIndex, stateName);
			}
			else
				canUseWeapon = true;
				
			if(canUseWeapon)
				UseWeaponOnBehaviourController(data[1]);
		}
		else {
			Debug.LogError(string.Format("[AnimationEventHandler] Warning! {0} is not a correct usage for  UseWeapon ( State@LayerName, weaponSetName ) .", parameterData));
		}
	}
	
	/// <summary>
	/// The health state only rises: after 3, a call with 2 or 3 changes nothing.
	/// </summary>
	public void UpdateHealthState(int state) {
		if(state > lastHealthState) {
			animator.SetInteger(Animator.StringToHash("HealthState"), state);
			lastHealthState = state;
		}
	}
	
	public void UpdateMotion(bool isMotionComplete) {
		animator.SetBool(Animator.StringToHash("MotionCompleted"), isMotionComplete);
	}
	
	public void OnChangeParameter(string parameterData) {
		string[] data = parameterData.Split(',');
		if(data.Length == 4){
			bool hasControl = false;
			if(data[0] != "@everywhere") {
				string stateName = string.Empty;
				int layerIndex = GetLayerIndex(data[0], out stateName);
				hasControl = IsStateName(layerIndex, stateName);
			}
			else
				hasControl = true;
				
			if(hasControl){
				string paramType = data[1].ToLower();
				switch(paramType) {
				case "int":
					int intVal = 0;
					if(int.TryParse(data[3], out intVal))
						animator.SetInteger(data[2], intVal);
					break;
				case "bool":
					bool boolVal = false;
					if(bool.TryParse(data[3], out boolVal))
						animator.SetBool(data[2], boolVal);
					break;
				case "float":
					float floatVal = 0f;
					if(float.TryParse(data[3], out floatVal))
						animator.SetFloat(data[2], floatVal);
					break;
				}
			}
		}
		else {
			Debug.LogError(string.Format("[AnimationEventHandler] Warning! {0} is not a correct usage for  OnParameterChange ( State@LayerName, parameterType, parameterName, Value ) .", parameterData));
		}
	}

	private void OnStateChange(int changedLayerIndex, int newStateHash) {
		if(stateChangeCallback != null)
			stateChangeCallback(animator.GetLayerName(changedLayerIndex), newStateHash);
	}

	private void CheckStateChange() {
		bool fIStateFlag = false;
		for(int layerIndex = 0; layerIndex < layerCount; layerIndex++){
			int stateHash = animator.GetCurrentAnimatorStateInfo(layerIndex).nameHash;
			if(stateHash == flyInStateHash)
				fIStateFlag = true;
	
			// A layer counts as changed when its hash differs from the table. The table is
			// refreshed at the end, so each change is reported once.
			if(currentAnimationState[layerIndex] != stateHash) {
				OnStateChange(layerIndex, stateHash);	
			}
		}
		if(fIStateFlag == true && onFlyInState == false) {
			onFlyInState = true;
		}
		if(fIStateFlag == false && onFlyInState == true) {
			onFlyInState = false;
		}
		UpdateLayerLookup();
	}
	
	private bool IsStateName(int layerIndex, string name) {
		return ( animator.GetCurrentAnimatorStateInfo(layerIndex).IsName( name ) ) ? true : false;
	}
	
	private void UpdateLayerLookup() {
		for(int i = 0; i < layerCount; i++)
			currentAnimationState[i] = animator.GetCurrentAnimatorStateInfo(i).nameHash;
	}
	
	/// <summary>
	/// Splits Attack@Base into the state name Attack and the index of the layer named Base.
	/// Malformed input or an unknown layer logs an error and yields layer 0; malformed input also
	/// gives an empty state name.
	/// </summary>
	private int GetLayerIndex(string stateAtLayer, out string stateName) {
		string[] stateLayerPair = stateAtLayer.Split('@');
		int layerIndex = 0;
		stateName = string.Empty;
		
		if(stateLayerPair.Length == 2) {
			stateName = stateLayerPair[0];
			
			string layerName = stateLayerPair[1];
			bool foundFlag = false;
			for(int i = 0, count = animator.layerCount; i < count; i++) {
				if(layerName == animator.GetLayerName(i)) {
					layerIndex = i;
					foundFlag = true;
					break;
				}
			}
			
			if(!foundFlag){
				Debug.LogError(string.Format("[AnimationEventHandler] Warning! Layer {0} doesn't exist...", layerName));
			}
		}
		else {
			Debug.LogError(string.Format("[AnimationEventHandler] Warning! {0} is not a correct usage for State@LayerName pair.", stateAtLayer));
		}
		
		
		return layerIndex; 
	}
}
