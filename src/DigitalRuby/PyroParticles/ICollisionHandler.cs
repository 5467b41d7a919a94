using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A delegate for the meteor swarm collision
    /// </summary>
    /// <param name="script">The MeteorSwarmScript executing this collision handler</param>
    /// <param name="meteor">The meteor game object</param>
    public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);

    /// <summary>
    /// A collision handler interface for particle systems.
    /// </summary>
    public interface ICollisionHandler
    {
        /// <summary>
        /// Handle a collision
        /// </summary>
        /// <param name="obj">Game object that is colliding</param>
        /// <param name="c">Collision</param>
        void HandleCollision(GameObject obj, Collision c);

    }
}
