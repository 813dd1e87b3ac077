using UnityEngine;

/// <summary>
/// Destroys the object it is attached to after a short delay.
/// </summary>
public class DisablerYield : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds.
    /// </summary>
    public float destroyAfterSecs = 1f;

    void Start()
    {
        // Removal is scheduled two seconds after Start, and the object stays active until then.
        Destroy(gameObject, 2f);

    }

    void Update()
    {

    }
}
