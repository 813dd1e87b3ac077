/*
 * Activates both inspector-assigned targets together when the start button calls
 * StartButtonEnableOther.
 */
using UnityEngine;

public class NguiStartButtonCustomEnable : MonoBehaviour
{

    public GameObject target1;
    public GameObject target2;


    public void StartButtonEnableOther()
    {
        target1.SetActive(true);
        target2.SetActive(true);
    }

}
