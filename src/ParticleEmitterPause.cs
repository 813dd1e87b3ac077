/*
 * Declares no behaviour; its attribute requires a ParticleEmitter on the GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticleEmitterPause : MonoBehaviour {
}
