/*
 * Places a point at an indexed reference position on a referenced curve, chosen by a reference
 * type and an index. Evaluate asks the curve to create that reference point and records the curve
 * on it. The curve is registered on the parent PointConcept when set, resolved by UpdateReferences
 * and reported as the only source. CreateCopy carries over the index and the type unchanged.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// This class represents a definition of a PointConcept based on a curve index.
    /// </summary>
    public class CurvePointIndexPointDefinition : PointDefinition
    {
        /// <summary>
        /// A new definition starts with index 1.
        /// </summary>
        private int index = 1;

        private Reference<CurveConcept> curve;

        private EnumPointIndexReferenceType _referenceType;

        public Reference<CurveConcept> Curve
        {
            get => curve;
            set => SetReference(ref curve, value, () => Curve);
        }

        public EnumPointIndexReferenceType ReferenceType
        {
            get => _referenceType;
            set => SetValue(ref _referenceType, value, () => ReferenceType);
        }

        public int Index
        {
            get => index;
            set => SetValue(ref index, value, () => Index);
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

            // The curve decides what ReferenceType and Index select; a null result is passed on
            // unchanged.
            var point = Curve.Value.Curve.CreateReferencePoint(ReferenceType, Index);
            point?.AddIntersectionCurve(Curve.Value.Curve);
            return point;
        }

        public override string ToString()
        {
            // Label example: curve C1, type T and index 3 give "C1/T=3"; without a curve the label
            // starts with "/".
            return $"{(Curve.HasValue ? Curve.Value.ScriptableName : string.Empty)}/{ReferenceType}={Index}";
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            PointConcept point = this.GetParent() as PointConcept;

            if (point == null)
            {
                return;
            }

            // Only Curve changes are registered, because the index and the type are plain values,
            // not references.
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
            var copy = new CurvePointIndexPointDefinition();
            // Attaching first lets the Curve setter below register the curve on the new point.
            pointConcept.Definition = copy;

            // With no mapping, or no copy in it, the copy shares the original curve.
            var copyCurve = mapping != null ? mapping.GetCopy<CurveConcept>(Curve.Value) : null;

            copy.Curve = copyCurve ?? Curve.Value;
            // The index and the type need no transformation and are copied as they are.
            copy.Index = Index;
            copy.ReferenceType = ReferenceType;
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
