// Stand-in for the Standard Assets mobile image effect FastBloom (Unity 4, global namespace). Nothing is
// drawn here; CameraFxController only switches it on and off through `enabled`.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
}
