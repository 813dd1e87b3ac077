/*
 * Reports the player's collisions as damaging entity collisions. Start fetches the player entity
 * from TargettingManager. OnCollisionEnter then passes that entity, deadlyCollisionDamage, the
 * first contact point and the relative velocity to the collision event.
 */
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
    public float deadlyCollisionDamage;

    private WarfareEntity playerEntity;

    private TargettingManager tManager;

    void Awake()
    {

    }

    void Start()
    {
        tManager = TargettingManager.Instance;
        Transform pTr;
        playerEntity = tManager.GetPlayer(out pTr);
    }

    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (Time.timeSinceLevelLoad > 1.0f) //Timer to prevent collision responses circa level start
        {
            // Collisions with objects tagged "Collect" or "EnemyBullet" are ignored, and only a
            // first contact within 2 units of this object's x counts.
            if (!collisionInfo.collider.gameObject.CompareTag("Collect") && !collisionInfo.collider.gameObject.CompareTag("EnemyBullet"))
            {
                if (Mathf.Abs(collisionInfo.contacts[0].point.x - transform.position.x) < 2)
                {
                    WarfareEventManager.TriggerGameEntityCollision(playerEntity, deadlyCollisionDamage, collisionInfo.contacts[0].point, collisionInfo.relativeVelocity);
                }
            }            
        }
    }
}
