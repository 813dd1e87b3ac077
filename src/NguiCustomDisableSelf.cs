using UnityEngine;

/// <summary>
/// Custom script to disable self.
/// </summary>
public class NguiCustomDisableSelf : MonoBehaviour
{

    private GameObject go;

    /// <summary>
    /// go is only set here, so DisableSelf throws if called before this object has ever been
    /// active.
    /// </summary>
    void Awake()
    {
        // Cache a handle to the attached object.
        go = gameObject;
    }

    /// <summary>
    /// Call to disable the object this script is attached to.
    /// </summary>
    public void DisableSelf()
    {
        // Disable the game object this script is attached to.
        go.SetActive(false);
    }
}
