/*
 * Watches for obstacles around the player with three raycasts, forward, left and right, and
 * reports hits as player impact events. While detect is true, each physics step casts all three
 * rays against the mask built on enable. A hit raises an impact for its side and clears detect,
 * which a level restart also clears. The component also runs in the editor, where Update keeps the
 * forward ray current for the gizmo lines.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayerCollisionDetector : MonoBehaviour
{
    public enum PlayerImpactType { NONE, HEADON, LEFT, RIGHT }

    public bool detect;

    public float frontalRaycastLenght = 6.0f;
    public float lateralRaycastLength = 2.5f;

    private Ray headOnRaycastRay;
    private Ray leftRaycastRay;
    private Ray rightRaycastRay;

    private int layerMask;

    void OnEnable()
    {
        // The rays are rebuilt from the current transform before each cast; these first values
        // only feed the gizmos until then.
        headOnRaycastRay = new Ray(transform.position, transform.forward);
        leftRaycastRay = new Ray(transform.position, -transform.right);
        rightRaycastRay = new Ray(transform.position, transform.right);

        // Built once on enable, this limits every raycast to the "Obstacle" layer.
        LayerMaskUtils.LayerMaskPack lmMasks = new LayerMaskUtils.LayerMaskPack();
        lmMasks.SetLayerMask("Obstacle", true);
        layerMask = lmMasks.Value();

        GameManager.OnLevelRestarted += OnLevelRestarted;
    }

    void OnDisable()
    {
        GameManager.OnLevelRestarted -= OnLevelRestarted;
    }

    private void OnLevelRestarted()
    {
        detect = false;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            headOnRaycastRay = new Ray(transform.position, transform.forward);
        }
    }

    void FixedUpdate()
    {
        // detect is checked only here, so after one ray hits and clears it, the remaining rays of
        // the same step are still cast; one step can report up to three impacts.
        if (Application.isPlaying && detect)
        {
            headOnRaycastRay = new Ray(transform.position, transform.forward);
            leftRaycastRay = new Ray(transform.position, -transform.right);
            rightRaycastRay = new Ray(transform.position, transform.right);

            RaycastHit hit;

            if (Physics.Raycast(leftRaycastRay, out hit, lateralRaycastLength, layerMask))
            {
                DestroyableObstacle dObstacle = null;
                // The obstacle component is looked up on the hit collider's parent; if the parent
                // or the component is missing, the impact is sent with null.
                Transform pGameObject = hit.collider.gameObject.transform.parent;
                if (pGameObject != null && pGameObject.gameObject != null)
                {
                    dObstacle = pGameObject.gameObject.GetComponent<DestroyableObstacle>();
                }
                GamePlayEventManager.TriggerPlayerImpact(dObstacle, PlayerImpactType.LEFT);
                detect = false;
            }

            if (Physics.Raycast(rightRaycastRay, out hit, lateralRaycastLength, layerMask))
            {
                DestroyableObstacle dObstacle = null;
                Transform pGameObject = hit.collider.gameObject.transform.parent;
                if (pGameObject != null && pGameObject.gameObject != null)
                {
                    dObstacle = pGameObject.gameObject.GetComponent<DestroyableObstacle>();
                }
                GamePlayEventManager.TriggerPlayerImpact(dObstacle, PlayerImpactType.RIGHT);
                detect = false;
            }

            if (Physics.Raycast(headOnRaycastRay, out hit, frontalRaycastLenght, layerMask))
            {
                // Only the head-on case turns off the hit collider before reporting.
                hit.collider.gameObject.collider.enabled = false;
                DestroyableObstacle dObstacle = null;
                Transform pGameObject = hit.collider.gameObject.transform.parent;
                if (pGameObject != null && pGameObject.gameObject != null)
                {
                    dObstacle = pGameObject.gameObject.GetComponent<DestroyableObstacle>();
                }
                GamePlayEventManager.TriggerPlayerImpact(dObstacle, PlayerImpactType.HEADON);
                detect = false;
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(headOnRaycastRay.origin, new Vector3(headOnRaycastRay.origin.x, headOnRaycastRay.origin.y, headOnRaycastRay.origin.z + frontalRaycastLenght));
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(leftRaycastRay.origin, new Vector3(-frontalRaycastLenght, leftRaycastRay.origin.y, leftRaycastRay.origin.z));
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(rightRaycastRay.origin, new Vector3(frontalRaycastLenght, rightRaycastRay.origin.y, rightRaycastRay.origin.z));
    }
}
