using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Represent a range of floats between a minimum and maximum
    /// </summary>
    [System.Serializable]
    public struct RangeOfFloats
    {
        /// <summary>
        /// The minimum value
        /// </summary>
        public float Minimum;
        /// <summary>
        /// The maximum value
        /// </summary>
        public float Maximum;
    }
}
