/*
 * Places a point where a referenced curve meets the curve that contains the point, using a
 * projection intersection. The point must sit under a CurveConcept ancestor, otherwise Evaluate
 * returns null. The referenced curve is registered on the parent PointConcept when set, resolved
 * by UpdateReferences and reported as the only source. No coordinate expressions are offered.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using SurfaceGeometryConcepts;
using System.Collections.Generic;
using System.Linq.Expressions;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// This class represents a definition of a PointConcept based on a curve.
    /// </summary>
    public class CurvePointDefinition : PointDefinition
    {
        private Reference<CurveConcept> curve;

        public Reference<CurveConcept> Curve
        {
            get => curve;
            set => SetReference(ref curve, value, () => Curve);
        }

        /// <summary>
        /// Calculate a value for the point concept and returns all of them (like absolute X value)
        /// depending on the definition type.
        /// </summary>
        /// <returns>The calculated value of the point concept and relative x, y and z coordinates</returns>
        public override CurvePoint Evaluate()
        {
            if (!Curve.HasValue)
                return null;

            // The containing curve is found by walking up the ancestors, and the intersection
            // needs it as the second curve.
            var parentCurve = this.GetAncestor<CurveConcept>();
            if (parentCurve == null)
                return null;

            // The referenced curve is projected onto the containing curve to find the point; a
            // null result skips recording the intersecting curve.
            var point = Curve.Value.Curve.IntersectProjection(parentCurve.Curve);
            point?.AddIntersectionCurve(Curve.Value.Curve);
            return point;
        }

        protected override bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate,
                                                                             out string expression)
        {
            // The position depends only on the two curves, so no coordinate has an expression of
            // its own.
            expression = null;
            return false;
        }

        public override string ToString()
        {
            // The label is just the curve name, or empty when no curve is set.
            if (!Curve.HasValue)
                return string.Empty;
            return Curve.Value.ScriptableName;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            // Without a parent PointConcept the curve cannot be registered, so nothing happens.
            PointConcept point = this.GetParent() as PointConcept;

            if (point == null)
            {
                return;
            }

            if (e.PropertyName == nameof(Curve))
            {
                if (Curve.HasValue)
                {
                    point.AddReference(Curve.Value);
                }
            }
        }

        public override void UpdateReferences()
        {
            ResolveReference(ref curve);
        }

        public override PointDefinition CreateCopy(PointConcept pointConcept,
                                                   TransformationInfo transInfo,
                                                   ICopyMappings mapping)
        {
            var copy = new CurvePointDefinition();
            // Attaching first lets the Curve setter below register the curve on the new point.
            pointConcept.Definition = copy;

            // The mapping may be null here; then, or when the curve was not copied, the copy keeps
            // the original curve.
            var copyCurve = mapping?.GetCopy<CurveConcept>(Curve.Value);

            copy.Curve = copyCurve ?? Curve.Value;

            return copy;
        }

        internal override IEnumerable<ISortableObject> GetSources()
        {
            // Lists the curve as a dependency only when it is set.
            var sources = new List<ISortableObject>();

            if (Curve.HasValue)
            {
                sources.Add(Curve.Value);
            }

            return sources;
        }
    }
}
