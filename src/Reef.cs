/// <summary>
/// Shared game-wide definitions.
/// </summary>
public static class Reef
{
    /// <summary>
    /// Unity layer numbers of the hull and shield colliders. EnemyWeaponBase hard-codes player hull
    /// 20 and player shield 21 and builds its raycast mask from 11, 12, 20 and 21; EnemyBullet builds
    /// the same four-layer mask from these names, so the enemy pair takes 11 and 12 (hull first, as
    /// for the player). Nothing else shows which of 11 and 12 is which.
    /// </summary>
    public enum UnityLayer
    {
        PlayerHull = 20,
        EnemyHull = 11,
        PlayerShields = 21,
        EnemyShields = 12
    }
}
