using OBBEBEX.One.Geometry;
using GALDALOR.Belvara.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Holds a mass with its centre of gravity, which can be combined with another mass or moved to
    /// a new position.
    /// </summary>
    public class MassInfo
    {
        public Mass Mass { get; set; }
        public string Name { get; set; }
        public Position3D CenterOfGravity { get; set; }

        /// <summary>
        /// Combines two masses into one.
        /// </summary>
        public static MassInfo operator +(MassInfo a, MassInfo b)
        {
            return null;
        }

        /// <summary>
        /// Moves the centre of gravity by the given matrix.
        /// </summary>
        public void Transform(Matrix3D transform)
        {
        }

        public override string ToString()
        {
            return null;
        }
    }
}
