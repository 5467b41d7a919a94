using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Represent a range of integers between a minimum and maximum
    /// </summary>
    [System.Serializable]
    public struct RangeOfIntegers
    {
        /// <summary>
        /// The minimum value
        /// </summary>
        public int Minimum;
        /// <summary>
        /// The maximum value
        /// </summary>
        public int Maximum;
    }
}
