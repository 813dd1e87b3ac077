/*
 * Plays an enemy's sounds. Start begins a looping engine sound attached to this transform and
 * keeps its id. OnDisable stops that loop and unsubscribes. The dying handler plays an explosion
 * at the explosion stage, filtered to the Enemy on this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySoundHandler : MonoBehaviour {
	private Enemy enemyEntity;
	public Warfare.EnemyType enemyType;
	
	/// <summary>
	/// These stage values are compared against the stage argument of the dying event.
	/// </summary>
	private const int handledDyingStage = 0;
	private const int handledExplosionStage = 1;
	
	/// <summary>
	/// Empty means there is no loop to stop. The id is cleared after stopping so a later OnDisable
	/// does not stop it twice.
	/// </summary>
	private string enemyEngineLoopSid = string.Empty;
	
	void Awake() {
		enemyEntity = gameObject.GetComponent<Enemy>();
	}

	// Use this for initialization
	void Start () {
		WarfareEventManager.OnEnemyDying += OnEnemyDying;
		
		if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null){
			enemyEngineLoopSid = SoundSystem.Instance.SoundManager.StartLoopingPosition("Plasma_Engine", this.transform);
		}
	}
	
	void OnDisable() {
		WarfareEventManager.OnEnemyDying -= OnEnemyDying;
		// The loop is stopped only while the sound system is online; otherwise the id is kept.
		if(enemyEngineLoopSid != string.Empty && SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null && SoundSystem.Instance.IsOnline){
			SoundSystem.Instance.SoundManager.StopLoopingPosition( enemyEngineLoopSid );
			enemyEngineLoopSid = string.Empty;
		}
	}
	
	void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers){
		// The event fires for every dying entity, so only this object's Enemy proceeds.
		if(entity == this.enemyEntity) {
			
			switch(stage){
				case handledDyingStage:
					switch(cod){
						case Warfare.CauseOfDeath.Continuous_Damage:
							switch(weapon){
								case Warfare.WeaponType.Gatling_Normal:
									// Do nothing. Gatling gun hit reaction is looping. 
									break;
								default:
									break;
							}
						break;
						case Warfare.CauseOfDeath.Impact_Damage:
							switch(weapon){
								case Warfare.WeaponType.Pounder_Standard:
									break;
								default:
									break;
							}
						break;
						case Warfare.CauseOfDeath.Crash:
						break;
					}
				break;
				
				case handledExplosionStage:
					// Enemy exploded...
					if(SoundSystem.Instance != null && SoundSystem.Instance.SoundManager != null){
						// The sound plays at the position captured now.
						SoundSystem.Instance.SoundManager.PlayPositionalSound( "Explosion_Big", this.transform.position );
					}
					break;
			}
		}
	}
}
