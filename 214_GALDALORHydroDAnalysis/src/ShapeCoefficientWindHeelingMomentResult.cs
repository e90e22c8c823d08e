using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Shape coefficient based wind heeling moment calculation result
    /// </summary>
    public class ShapeCoefficientWindHeelingMomentResult : WindHeelingMomentResult
    {
        private Position3D _centerOfAreaBelow;
        /// <summary>
        /// The list has no initializer, so after the parameterless constructor ElementResults is
        /// null until assigned.
        /// </summary>
        private List<ShapeCoefficientWindHeelingMomentElementResult> _elementResults;

        /// <summary />
        public ShapeCoefficientWindHeelingMomentResult()
        {
        }

        /// <summary />
        public ShapeCoefficientWindHeelingMomentResult(GALDALOR.Sesam.Commons.Hydro.ExecutionModel.ShapeCoefficientWindHeelingMomentResult r) : base(r)
        {
            _centerOfAreaBelow = r.CenterOfAreaBelow;
            _elementResults = r.ElementResults?.Select(e => new ShapeCoefficientWindHeelingMomentElementResult(e)).ToList();
        }

        public Length? CenterOfAreaBelowX => _centerOfAreaBelow.X;

        public Length? CenterOfAreaBelowY => _centerOfAreaBelow.Y;

        public Length? CenterOfAreaBelowZ => _centerOfAreaBelow.Z;

        /// <summary>
        /// Center of area below ground level
        /// </summary>
        public Position3D CenterOfAreaBelow
        {
            // Stored as given, with no copy made.
            get => _centerOfAreaBelow;
            set => _centerOfAreaBelow = value;
        }

        /// <summary>
        /// Result for each element, projected area and wind load
        /// </summary>
        public List<ShapeCoefficientWindHeelingMomentElementResult> ElementResults
        {
            // The setter replaces the whole list, and callers share the list instance they pass
            // in.
            get => _elementResults;
            set => _elementResults = value;
        }
    }
}
