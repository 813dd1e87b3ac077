using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class ShardCenteroid : MonoBehaviour
{

}
