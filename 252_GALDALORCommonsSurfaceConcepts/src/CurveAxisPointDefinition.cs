/*
 * Places a point where a referenced curve crosses a coordinate plane, given by an axis, a
 * comparison sign and a length value, with fallbacks along X. Setting the curve or the axis value
 * triggers OnPropertyChanged, which registers them as references of the owning PointConcept.
 * UpdateReferences resolves the stored curve reference, and GetSources reports the curve as the
 * only dependency. Evaluate reads the current properties on every call and attaches the
 * intersected curve to its result. CreateCopy rebuilds the definition on another point, mapping
 * the curve to its copy and transforming the sign and the value.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GALDALOR.Commons.SurfaceConcepts
{    
    /// <summary>
    /// This class represents a definition of a PointConcept based on a curve, an IntersectionType and a axis.
    /// </summary>
    public class CurveAxisPointDefinition : PointDefinition
    {
        /// <summary>
        /// Curve to intersect; Evaluate returns null while it holds no value.
        /// </summary>
        private Reference<CurveConcept> curve;

        /// <summary>
        /// Axis of the intersecting plane; ToEnumCoordinate maps it onto the coordinate whose
        /// expression this definition can provide.
        /// </summary>
        private EnumIntersectPlane axisType;

        private EnumIntersectAsign axisAsign;
        /// <summary>
        /// Plane position in metres; the frame-number value below is read only by Evaluate, as a
        /// last retry when AxisType is X.
        /// </summary>
        private LengthParameter axisValue;
        private LengthParameter axisValueFromFrameNumber;

        public Reference<CurveConcept> Curve
        {
            get => curve;
            set => SetReference(ref curve, value, () => Curve);
        }

        public EnumIntersectPlane AxisType
        {
            get => axisType;
            set => SetValue(ref axisType, value, () => AxisType);
        }

        public EnumIntersectAsign AxisAsign
        {
            get => axisAsign;
            set => SetValue(ref axisAsign, value, () => AxisAsign);
        }

        public LengthParameter AxisValue
        {
            get => axisValue;
            set => SetParameter(ref axisValue, value, nameof(AxisValue));
        }

        public LengthParameter AxisValueFromFrameNumber
        {
            get => axisValueFromFrameNumber;
            set => SetParameter(ref axisValueFromFrameNumber, value, nameof(AxisValueFromFrameNumber));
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

            var parentCurve = this.GetParentCurveOfPoint();
            // The first try uses the stored sign and value, limited by the curve that owns this
            // point, if there is one.
            var point = Curve.Value.Curve.Intersect(AxisType, axisAsign, AxisValue.ValueInMeter, parentCurve, true);

            // Along X an empty result is retried with GreaterThan at the same value, then with
            // GreaterThan at the frame-number value if one exists. Example: X, Eqal, 12.0 m finds
            // nothing, so the next try looks past 12.0 m, and a frame value of 11.5 m gives a
            // third try past 11.5 m. Other axes get a single try.
            if (point == null && AxisType == EnumIntersectPlane.X)
            {
                point = Curve.Value.Curve.Intersect(AxisType, EnumIntersectAsign.GreaterThan, AxisValue.ValueInMeter, parentCurve, true);
            }

            if (point == null && AxisType == EnumIntersectPlane.X && AxisValueFromFrameNumber != null)
            {
                point = Curve.Value.Curve.Intersect(AxisType, EnumIntersectAsign.GreaterThan, AxisValueFromFrameNumber.ValueInMeter, parentCurve, true);
            }

            // Recording the intersected curve is skipped when every try returned null.
            point?.AddIntersectionCurve(Curve.Value.Curve);
            return point;
        }

        protected override bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate,
                                                                             out string expression)
        {
            expression = null;

            // Only an equality on the axis fixes a coordinate: for axis Y with Eqal, asking for Y
            // returns AxisValue's expression, while asking for X or Z returns false.
            if (axisType.ToEnumCoordinate() == coordinate && axisAsign == EnumIntersectAsign.Eqal)
            {
                expression = axisValue.Expression;
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            // A full label needs both a value and a defined axis; curve C1, axis X and value 12
            // give "C1/X", then the sign text, then "12".
            if ((AxisValue != null) && AxisType != EnumIntersectPlane.Undefined)
            {
                return
                    $"{(Curve.HasValue ? Curve.Value.ScriptableName : string.Empty)}/{AxisType}{IntersectHelper.EnumIntersectionAsignToString(axisAsign)}{AxisValue.ValueInMeter}";
            }

            //No valid definition found - name of curve only
            return Curve.HasValue ? Curve.Value.ScriptableName : string.Empty;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            // References can only be registered once the definition sits under a PointConcept;
            // until then changes are not recorded.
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

            // The axis parameter is registered as a reference too, so the point also depends on
            // it.
            if (e.PropertyName == nameof(AxisValue))
            {
                point.AddReference(AxisValue);
            }
        }

        public override void UpdateReferences()
        {
            ResolveReference(ref curve);
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            // The two length parameters belong to this definition, so they are removed from the
            // data flow after the base cleanup.
            base.DeleteChildrenFromDataFlow();
            WorkspaceObject.DeleteFromDataFlow(AxisValue);
            WorkspaceObject.DeleteFromDataFlow(AxisValueFromFrameNumber);
        }

        public override PointDefinition CreateCopy(PointConcept pointConcept,
                                                   TransformationInfo transInfo,
                                                   ICopyMappings mapping)
        {
            var copy = new CurveAxisPointDefinition();
            // Attaching the copy before its properties are set lets OnPropertyChanged, which
            // returns early without a parent PointConcept, register the copied curve and parameter
            // on the new point.
            pointConcept.Definition = copy;

            // If the curve was copied in the same operation, the mapping yields that copy;
            // otherwise the copy shares the original curve.
            var copyCurve = mapping.GetCopy<CurveConcept>(Curve.Value);

            copy.Curve = copyCurve ?? Curve.Value;
            copy.AxisType = AxisType;
            // The sign and the value are both transformed according to the axis they refer to.
            copy.AxisAsign = transInfo.TransformIntersectionAsign(AxisAsign, AxisType);
            // The copied value is a new parameter built from the transformed metre value.
            copy.AxisValue = new LengthParameter(transInfo.TransformCoordinate(AxisValue.ValueInMeter,
                                                                               AxisType));
            return copy;
        }

        internal override IEnumerable<ISortableObject> GetSources()
        {
            // Lists the curve as a dependency only when it is set; otherwise the list is empty.
            var sources = new List<ISortableObject>();

            if (Curve.HasValue)
            {
                sources.Add(Curve.Value);
            }

            return sources;
        }
    }
}
