using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// This class represents a definition of a PointConcept based on coordinates.
    /// </summary>
    public class CoordinatePointDefinition : PointDefinition
    {
        /// <summary>
        /// Calculate a value for the point concept and returns all of them (like absolute X value)
        /// depending on the definition type.
        /// </summary>
        /// <returns>The calculated value of the point concept and relative x, y and z coordinates</returns>
        public override CurvePoint Evaluate()
        {
            // Coordinates live on the parent point itself, so this definition holds no state of
            // its own.
            var pt = ParentPoint;
            // Evaluation needs all three coordinates; if any is missing, or there is no parent
            // point, the result is null rather than a partial point.
            if (pt?.X == null || pt.Y == null || pt.Z == null)
            {
                return null;
            }

            return new CurvePoint(new Point3D(pt.X.ValueInMeter, pt.Y.ValueInMeter, pt.Z.ValueInMeter));
        }

        /// <summary>
        /// Returns true only when the parent point supplies an expression for the requested axis;
        /// any other enum value leaves the expression null.
        /// </summary>
        protected override bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate,
                                                                             out string expression)
        {
            expression = null;
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    expression = ParentPoint?.X?.Expression;
                    break;
                case EnumCoordinate.Y:
                    expression = ParentPoint?.Y?.Expression;
                    break;
                case EnumCoordinate.Z:
                    expression = ParentPoint?.Z?.Expression;
                    break;
            }

            return expression != null;
        }

        public override void UpdateReferences()
        {
            // no reference to update!
        }

        /// <summary>
        /// Nothing is copied because the coordinates belong to the point concept, not to this
        /// definition.
        /// </summary>
        public override PointDefinition CreateCopy(PointConcept pointConcept,
                                                   TransformationInfo transInfo,
                                                   ICopyMappings mapping)
        {
            return new CoordinatePointDefinition();
        }

        /// <summary>
        /// Coordinate points depend on no other objects, so ordering puts nothing before them.
        /// </summary>
        internal override IEnumerable<ISortableObject> GetSources()
        {
            // no sources
            return new ISortableObject[0];
        }
    }
}
