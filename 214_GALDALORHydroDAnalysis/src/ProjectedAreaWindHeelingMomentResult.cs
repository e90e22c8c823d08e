/*
 * Copies a projected-area wind heeling result from the execution model into this analysis type,
 * adding the above and below areas, their centers and a vertical distance to what the base result
 * already copies. The per-axis properties read from the stored positions, so each coordinate can
 * be shown as its own value.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Projected area wind heeling moment calculation results
    /// </summary>
    public class ProjectedAreaWindHeelingMomentResult : WindHeelingMomentResult
    {
        private Position3D _centerOfAreaAbove;
        private Position3D _centerOfAreaBelow;
        private Area _projectedAreaAbove;
        private Area _projectedAreaBelow;
        /// <summary>
        /// Despite its name, this field backs VerticalDistanceToLateralCenterOfResistance, and the
        /// constructor fills it from the property of that same name.
        /// </summary>
        private Length _heightAboveDeck;
        
        /// <summary />
        public ProjectedAreaWindHeelingMomentResult()
        {
        }


        /// <summary>
        /// The base constructor runs first with the same source result, then the five fields below
        /// are copied one to one.
        /// </summary>
        public ProjectedAreaWindHeelingMomentResult(GALDALOR.Sesam.Commons.Hydro.ExecutionModel.ProjectedAreaWindHeelingMomentResult r) : base(r)
        {
            _centerOfAreaAbove = r.CenterOfAreaAbove;
            _centerOfAreaBelow = r.CenterOfAreaBelow;
            _projectedAreaAbove = r.ProjectedAreaAbove;
            _projectedAreaBelow = r.ProjectedAreaBelow;
            _heightAboveDeck = r.VerticalDistanceToLateralCenterOfResistance;
        }

        /// <summary>
        /// Center of contributing area above
        /// </summary>
        public Position3D CenterOfAreaAbove
        {
            get => _centerOfAreaAbove;
            set => _centerOfAreaAbove = value;
        }

        /// <summary>
        /// Each axis value is read from the stored position when called, so it reflects any later
        /// set of CenterOfAreaAbove.
        /// </summary>
        public Length? CenterOfAreaAboveX => _centerOfAreaAbove.X;

        public Length? CenterOfAreaAboveY => _centerOfAreaAbove.Y;

        public Length? CenterOfAreaAboveZ => _centerOfAreaAbove.Z;

        public Position3D CenterOfAreaBelow
        {
            get => _centerOfAreaBelow;
            set => _centerOfAreaBelow = value;
        }

        public Length? CenterOfAreaBelowX => _centerOfAreaBelow.X;

        public Length? CenterOfAreaBelowY => _centerOfAreaBelow.Y;

        public Length? CenterOfAreaBelowZ => _centerOfAreaBelow.Z;

        /// <summary>
        /// Contributing projected area above
        /// </summary>
        [IgnoreInDataSource]
        public Area ProjectedAreaAbove
        {
            get => _projectedAreaAbove;
            set => _projectedAreaAbove = value;
        }

        /// <summary>
        /// Contributing area below
        /// </summary>
        [IgnoreInDataSource]
        public Area ProjectedAreaBelow
        {
            get => _projectedAreaBelow;
            set => _projectedAreaBelow = value;
        }

        public Length VerticalDistanceToLateralCenterOfResistance
        {
            get => _heightAboveDeck;
            set => _heightAboveDeck = value;
        }
    }
}
