using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Shape coefficient based wind heel moment result
    /// </summary>
    /// <remarks>Identifies the elements that are used as contributing areas in the calculations</remarks>
    public class ShapeCoefficientWindHeelingMomentElementResult
    {
        /// <summary>
        /// The hierarchy reference and the element number together identify the contributing
        /// element.
        /// </summary>
        private int _hierarchyRef;
        private int _elemNo;
        private Area _projectedArea;
        private Force _windForce;
        /// <summary>
        /// This field is reachable only through the private CenterOfProjectedArea property.
        /// </summary>
        private Position3D _centerOfProjectedArea;

        /// <summary />
        public ShapeCoefficientWindHeelingMomentElementResult()
        {
        }

        /// <summary />
        public ShapeCoefficientWindHeelingMomentElementResult(GALDALOR.Sesam.Commons.Hydro.ExecutionModel.ShapeCoefficientWindHeelingMomentElementResult r)
        {
            _hierarchyRef = r.HierarchyReferenceNumber;
            _elemNo = r.ElementNumber;
            _projectedArea = r.ProjectedArea;
            _windForce = r.WindForce;
            _centerOfProjectedArea = r.CenterOfProjectedArea;
        }

        /// <summary>
        /// Element hierarchy reference identification number
        /// </summary>
        public int HierarchyReferenceNumber
        {
            get => _hierarchyRef;
            set => _hierarchyRef = value;
        }

        /// <summary>
        /// Element number
        /// </summary>
        public int ElementNumber
        {
            get => _elemNo;
            set => _elemNo = value;
        }

        /// <summary>
        /// Projected area of the element
        /// </summary>
        /// <remarks>
        /// Does not take the wind elevation factor into account
        /// </remarks>
        public Area ProjectedArea
        {
            get => _projectedArea;
            set => _projectedArea = value;
        }
        
        public Length? CenterOfProjectedAreaX => _centerOfProjectedArea.X;

        public Length? CenterOfProjectedAreaY => _centerOfProjectedArea.Y;

        public Length? CenterOfProjectedAreaZ => _centerOfProjectedArea.Z;

        /// <summary>
        /// Projected heeling moment of the element
        /// </summary>
        public Force WindForce
        {
            get => _windForce;
            set => _windForce = value;
        }

        /// <summary>
        /// Being private, this property is not part of the public result surface. Only code inside
        /// this class can read or set it.
        /// </summary>
        private Position3D CenterOfProjectedArea
        {
            get => _centerOfProjectedArea;
            set => _centerOfProjectedArea = value;
        }
    }
}
