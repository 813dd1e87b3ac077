using UnityEngine;

/// <summary>
/// Custom script to disable one specified game object from another
/// (Attach to NGUI element to control gameobject to disable)
/// </summary>
public class NguiCustomDisableOther : MonoBehaviour
{
    /// <summary>
    /// Need to also attach the corresponding target game object to control from NGUI (drag n drop in editor) or add name below
    /// </summary>
    public GameObject target;

    /// <summary>
    /// Alternate search name
    /// </summary>
    public string name;

    /// <summary>
    /// Called from NGUI element to disable other game object
    /// </summary>
    public void DisableOther()
    {
        // Find gameobject by the name string
        if (target == null)
        {
            // GameObject.Find only returns active objects. The result is cached in target, so
            // later calls skip the search, and if nothing matches the call does nothing.
            target = GameObject.Find(name);
        }
        // Disable the object
        if (target != null)
        {
            target.SetActive(false);
        }
    }
}
