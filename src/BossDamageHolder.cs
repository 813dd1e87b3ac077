/*
 * Per-part record naming its owning receiver and a damage multiplier.
 */
using UnityEngine;

public class BossDamageHolder : MonoBehaviour
{
    public BossDamageReceiver fatherDamageReceiver;

    public float damageMultiplier = 1.0f;
}
