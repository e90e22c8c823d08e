using System.Globalization;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Node with its internal and external numbers and position.
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Gets the DegreesOfFreedom.
        /// </summary>
        public int[] DegreesOfFreedom { get; internal set; }

        /// <summary>
        /// Gets the ExternalNodeNumber.
        /// </summary>
        public int ExternalNodeNumber { get; internal set; }

        /// <summary>
        /// Gets the Mass.
        /// </summary>
        public double[] Mass { get; internal set; }

        /// <summary>
        /// Gets the NodeNumber.
        /// </summary>
        public int NodeNumber { get; internal set; }

        /// <summary>
        /// Gets the NodePosition.
        /// </summary>
        public Point3D Position { get; internal set; }

        /// <summary>
        /// The ToString.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            // The position is printed with one decimal and the invariant culture, so the output
            // does not depend on locale.
            return string.Format("{0} ({1})", NodeNumber, Position.ToString("0.0", CultureInfo.InvariantCulture));
        }
    }
}
