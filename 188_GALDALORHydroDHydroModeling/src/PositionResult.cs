using System.ComponentModel;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Represents a position result
    /// </summary>
    public abstract class PositionResult
    {
        /// <summary>
        /// Loading condition of summary.
        /// </summary>
        private readonly LoadingCondition loadingCondition;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionResult"/> class.
        /// </summary>
        /// <param name="position">Position</param>
        /// <param name="loadingCondition">LoadingCondition</param>
        protected PositionResult(Position3D position, LoadingCondition loadingCondition)
        {
            // The global position is computed once here, so later changes to the condition's
            // transform do not move it.
            this.loadingCondition = loadingCondition;
            var transform = loadingCondition.GetInputToGlobalTransform();
            this.Position = position;
            // The local position is kept as given; the global one is what the submersion test
            // uses.
            this.GlobalPosition = Matrix3DExtensions.Transform(transform, position);
        }

        /// <summary>
        /// Gets the baseline vertical position measures from baseline to the position.
        /// </summary>
        public Length? BaselineVerticalPosition => this.loadingCondition.GetBaselineVertical(this.Position);
        
        /// <summary>
        /// Gets the position in global coordinates.
        /// </summary>
        public Position3D GlobalPosition { get; private set; }

        /// <summary>
        /// Gets the global x position.
        /// </summary>
        [Description("X Global")]
        [TableColumnOrder(4)]
        public Length GlobalPositionX => this.GlobalPosition.X;
        
        /// <summary>
        /// Gets the global y position.
        /// </summary>
        [Description("Y Global")]
        [TableColumnOrder(5)]
        public Length GlobalPositionY => this.GlobalPosition.Y;

        /// <summary>
        /// Gets the global z position.
        /// </summary>
        [Description("Z Global")]
        [TableColumnOrder(6)]
        public Length GlobalPositionZ => this.GlobalPosition.Z;

        /// <summary>
        /// Gets a value indicating whether the Position is submerged or not.
        /// </summary>
        [Description("Submerged")]
        public bool IsSubmerged => this.GlobalPosition.Z.Value < 0;

        /// <summary>
        /// Gets the keel vertical position measures from keel to the position.
        /// </summary>
        public Length? KeelVerticalPosition => this.loadingCondition.GetKeelVertical(this.Position);

        /// <summary>
        /// Gets the longitudinal position measures from aft perpendicular line to the position.
        /// </summary>
        public Length? LongitudinalPosition => this.loadingCondition.GetLongitudinal(this.Position);

        /// <summary>
        /// Gets the position.
        /// </summary>
        public Position3D Position { get; private set; }
       
        /// <summary>
        /// Gets the X position.
        /// </summary>
        [Description("X")]
        [TableColumnOrder(1)]
        public Length PositionX => this.Position.X;

        /// <summary>
        /// Gets the Y position.
        /// </summary>
        [Description("Y")]
        [TableColumnOrder(2)]
        public Length PositionY => this.Position.Y;

        /// <summary>
        /// Gets the Z position.
        /// </summary>
        [Description("Z")]
        [TableColumnOrder(3)]
        public Length PositionZ => this.Position.Z;

        /// <summary>
        /// Gets the transverse position measures from centerline to the position.
        /// </summary>
        public Length? TransversePosition => this.loadingCondition.GetTransverse(this.Position);
    }
}
