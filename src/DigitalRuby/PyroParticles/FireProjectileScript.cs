using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A delegate for handling a fire projectile collision.
    /// </summary>
    /// <param name="script">Fire projectile script</param>
    /// <param name="pos">Collision position</param>
    public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);
}
