using UnityEngine;

/// <summary>
/// Custom enable other, allows disabled objects to be re-enabled by another object
/// </summary>
public class NguiCustomEnableOther : MonoBehaviour
{
    /// <summary>
    /// The target to connect the enable function to (drag&drop in editor)
    /// </summary>
    public GameObject target;

    /// <summary>
    /// The string name of the object to connect the enable function to
    /// </summary>
    public string name;

    public bool targetStartsDisabled;

    /// <summary>
    /// Calling function to re-enable the target
    /// </summary>
    public void EnableOther()
    {
        if (target == null)
        {
            target = GameObject.Find(name);
            if (target == null)
            {
                // GameObject.Find skips inactive objects, so every loaded GameObject is scanned
                // instead, including inactive ones and assets; the first name match wins.
                foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                {
                    if (go.name == name)
                    {
                        target = go;
                        break;
                    }
                }
            }
        }
        if (target != null)
        {
            target.SetActive(true);
            Animator animator = target.GetComponent<Animator>();

            if (animator != null)
            {
                // Any Animator on the target is switched back on along with the object.
                animator.enabled = true;
            }
        }
    }
}
