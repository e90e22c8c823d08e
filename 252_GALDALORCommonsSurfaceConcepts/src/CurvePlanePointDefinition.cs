/*
 * Places a point where a referenced curve meets a referenced plane object, evaluating all segments
 * of the curve with an equality condition. The curve and the plane are each registered on the
 * owning PointConcept when set, resolved by UpdateReferences, and reported by GetSources as
 * dependencies. CreateCopy attaches the new definition to the target point first, then points it
 * at mapped copies of the curve and plane where those exist.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using SurfaceGeometryConcepts;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// This class represents a definition of a PointConcept based on an Curve and a PLane.
    /// </summary>
    public class CurvePlanePointDefinition : PointDefinition
    {
        private Reference<CurveConcept> curve;
        private Reference<PlaneObjectConcept> plane;

        public Reference<CurveConcept> Curve
        {
            get => curve;
            set => SetReference(ref curve, value, () => Curve);
        }

        public Reference<PlaneObjectConcept> Plane
        {
            get => plane;
            set => SetReference(ref plane, value, () => Plane);
        }

        /// <summary>
        /// Calculate a value for the point concept and returns all of them (like absolute X value)
        /// depending on the definition type.
        /// </summary>
        /// <returns>The calculated value of the point concept and relative x, y and z coordinates</returns>

        public override CurvePoint Evaluate()
        {
            // Both references must hold values; if either is missing, Evaluate returns null
            // instead of failing.
            if (!Curve.HasValue || !Plane.HasValue)
                return null;

            var parentCurve = this.GetParentCurveOfPoint();
            // The intersection covers every segment of the curve and is limited by the curve that
            // owns this point, if any.
            var intersectionPoint = Curve.Value.Curve.IntersectGeneralPlane(Curve.Value.Curve.Segments, EnumIntersectAsign.Eqal, Plane.Value.PlaneObject, parentCurve, true);

            // A miss returns the null result directly, so no intersection curve is recorded.
            if (intersectionPoint == null)
            {
                return intersectionPoint;
            }

            intersectionPoint.AddIntersectionCurve(Curve.Value.Curve);
            return intersectionPoint;
        }

        public override string ToString()
        {
            // Missing references leave empty names; with only a plane P1 set, the label is "/P1".
            return $"{(Curve.HasValue ? Curve.Value.ScriptableName : string.Empty)}/{(Plane.HasValue ? Plane.Value.ScriptableName : string.Empty)}";
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            // Without a parent PointConcept nothing is registered.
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

            if (e.PropertyName == nameof(Plane))
            {
                if (Plane.HasValue)
                {
                    point.AddReference(Plane.Value);
                }
            }
        }

        public override void UpdateReferences()
        {
            ResolveReference(ref curve);
            ResolveReference(ref plane);
        }

        public override PointDefinition CreateCopy(PointConcept pointConcept,
                                                   TransformationInfo transInfo,
                                                   ICopyMappings mapping)
        {
            var copy = new CurvePlanePointDefinition();
            // Attaching first lets the property setters below register the curve and plane on the
            // new point through OnPropertyChanged.
            pointConcept.Definition = copy;

            // With no mapping, or no copy in it, the copy shares the original curve and plane.
            var copyCurve = mapping != null ? mapping.GetCopy<CurveConcept>(Curve.Value) : null;
            var copyPlaneObject = mapping != null ? mapping.GetCopy<PlaneObjectConcept>(Plane.Value) : null;

            copy.Curve = copyCurve ?? Curve.Value;
            copy.Plane = copyPlaneObject ?? Plane.Value;
            return copy;
        }

        internal override IEnumerable<ISortableObject> GetSources()
        {
            // Lists only the references that hold values, curve before plane; the list is empty
            // when neither is set.
            var sources = new List<ISortableObject>();

            if (Curve.HasValue)
            {
                sources.Add(Curve.Value);
            }

            if (Plane.HasValue)
            {
                sources.Add(Plane.Value);
            }

            return sources;
        }
    }
}
