using GALDALOR.Belvara.Commons.Hydro.Analysis;
using GALDALOR.Belvara.Commons.Hydro.ExecutionModel.Intersections;
using GALDALOR.Belvara.Commons.Hydro.Analysis.Intersections;
using OBBEBEX.One.Geometry;
using GALDALOR.Belvara.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Opening information
    /// </summary>
    public class OpeningResult
    {
        /// <summary>
        /// Creates a new opening
        /// </summary>
        /// <param name="opening">The built-in opening the data is associated with</param>
        /// <param name="lengthUnit">Length unit for consistency</param>
        public OpeningResult(IOpening opening, Length lengthUnit, Matrix3D inputToGlobal) {}
        /// <summary>
        /// Gets or sets the flooding state.
        /// </summary>
        public bool IsFlooding { get; private set; }
        /// <summary>
        /// This is a Length quantity, so its unit travels with the value and is not implied by the
        /// length unit passed to the constructor.
        /// </summary>
        public Length OpeningHeight { get; set; }

        /// <summary>
        /// Position property in global coordinate system
        /// </summary>
        public Position3D Position { get; private set; }
        /// <summary>
        /// Calculates a string representation of object
        /// </summary>
        /// <returns>Object data</returns>
        public override string ToString()
        {
            return null;
        }
    }
}
