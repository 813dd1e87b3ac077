/*
 * Spawns the player's wreck when the explosion event fires. A copy of the frontal-collision mesh
 * is created at the mesh origin and pushed by an explosion force. An explosion particle object
 * from WeaponFxManager is then played and parented to the road's moving anchor. The next revive
 * event, whichever way it goes, destroys the spawned copy.
 */
using UnityEngine;

public class PlayerExplosionHandler : MonoBehaviour
{

    public GameObject initialExplosionEffectParticle;
    public Transform explosionMeshOrigin;
    public Transform explosionParticleOrigin;
    public GameObject frontalCollisionMesh;
    public Transform frontalCollisionExplosionOrigin;
    public float frontalCollisionExplosionPower;
    public float frontalCollisionExplosionRange;

    private GameObject explosionMesh;
    private GameObject explodingMesh;
    private float explosionPower;
    private Vector3 explosionOrigin;
    private float explosionRange;

    void OnEnable()
    {
        GamePlayEventManager.OnPlayerExplosionStart += OnPlayerExplosionStart;
		GameManager.OnPlayerRevived += OnPlayerRevived;
        GamePlayEventManager.OnPlayerImpact += OnPlayerImpact;
    }

	private void OnPlayerRevived(bool revived)
	{
        // Runs on both successful and failed revives and removes only the most recently spawned
        // copy.
        Destroy(explodingMesh);
	}

    void OnDisable()
    {
        GamePlayEventManager.OnPlayerExplosionStart -= OnPlayerExplosionStart;
		GameManager.OnPlayerRevived -= OnPlayerRevived;
        GamePlayEventManager.OnPlayerImpact -= OnPlayerImpact;
    }

    void OnPlayerImpact(DestroyableObstacle obstacle, PlayerCollisionDetector.PlayerImpactType impactType)
    {
    }

    void OnPlayerExplosionStart()
    {
        // Only the frontal-collision settings are assigned to these working fields, here and
        // nowhere else.
        explosionPower = frontalCollisionExplosionPower;
        explosionMesh = frontalCollisionMesh;
        explosionRange = frontalCollisionExplosionRange;
        explosionOrigin = frontalCollisionExplosionOrigin.position;

        explodingMesh = Instantiate(explosionMesh, explosionMeshOrigin.position, explosionMeshOrigin.rotation) as GameObject;
        // The copy needs a Rigidbody; AddExplosionForce with upwards modifier 0 pushes it away
        // from the frontal origin, and the force weakens with distance up to explosionRange.
        explodingMesh.rigidbody.AddExplosionForce(explosionPower, explosionOrigin, explosionRange, 0);

        GameObject ps = WeaponFxManager.Instance.GetNextFreeOf(initialExplosionEffectParticle);
        ps.particleSystem.Play();
        // InverseTransformPoint accounts for the anchor's position and scale, and the result is
        // applied as local position after parenting to the moving anchor.
        ps.transform.parent = RoadMaster.Instance.MovingAnchorTransform;
        ps.transform.localPosition = RoadMaster.Instance.MovingAnchorTransform.InverseTransformPoint(this.transform.position);
    }
}
