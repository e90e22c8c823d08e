/*
 * Defines a point as the intersection of two curve concepts, optionally narrowed by an axis, a
 * sign and a length value. With a full axis constraint, Evaluate calls the constrained curve-curve
 * intersection. Otherwise it reuses an axis point already stored on the first curve that refers to
 * the second curve, and falls back to a plain intersection. Any point found records both curves.
 * Property changes and GetSources expose the curves to the parent point and to sorting, and
 * CreateCopy produces a transformed duplicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class TwoCurvesPointDefinition : PointDefinition
    {
        /// <summary>
        /// Either curve reference may be unresolved, so Evaluate, ToString and GetSources check
        /// HasValue before using it.
        /// </summary>
        private Reference<CurveConcept> curve1;

        private Reference<CurveConcept> curve2;

        /// <summary>
        /// The axis constraint applies only when axisType is X, Y or Z and axisValue is set; both
        /// Evaluate and ToString use this same test.
        /// </summary>
        private EnumIntersectPlane axisType;
        private EnumIntersectAsign axisAsign;
        private LengthParameter axisValue;

        public EnumIntersectPlane AxisType
        {
            get { return this.axisType; }
            set { this.SetValue(ref this.axisType, value, () => this.AxisType); }
        }

        public EnumIntersectAsign AxisAsign
        {
            get { return this.axisAsign; }
            set { this.SetValue(ref this.axisAsign, value, () => this.AxisAsign); }
        }

        public LengthParameter AxisValue
        {
            get { return this.axisValue; }
            set { this.SetValue(ref this.axisValue, value, () => this.AxisValue); }
        }

        public Reference<CurveConcept> Curve1
        {
            get { return this.curve1; }
            set { this.SetReference(ref this.curve1, value, () => this.Curve1); }
        }

        public Reference<CurveConcept> Curve2
        {
            get { return this.curve2; }
            set { this.SetReference(ref this.curve2, value, () => this.Curve2); }
        }

        /// <summary>
        /// Returns null when either curve is unresolved, and passes a null intersection result
        /// through unchanged.
        /// </summary>
        public override CurvePoint Evaluate()
        {
            if (!this.Curve1.HasValue || !this.Curve2.HasValue)
            {
                return null;
            }

            CurvePoint curvePoint = null;
            if ((this.axisType == EnumIntersectPlane.X ||
                 this.axisType == EnumIntersectPlane.Y ||
                 this.axisType == EnumIntersectPlane.Z) && axisValue != null)
            {
                curvePoint = this.curve1.Value.Curve.IntersectCurveCurve(this.curve2.Value.Curve,
                    axisAsign, axisType, axisValue.ValueInMeter);
            }
            else
            {
                bool found = false;
                // Matching is by ScriptableName: the first stored point on curve 1 whose
                // CurveAxisPointDefinition refers to a curve named like curve 2 is reused as a new
                // CurvePoint, and the loop stops there.
                foreach (CurvePointConcept curvePlanePoint in this.Curve1.Value.CurvePlanePoints)
                {
                    if (curvePlanePoint.Definition is CurveAxisPointDefinition axisDef &&
                        axisDef.Curve.HasValue &&
                        axisDef.Curve.Value.ScriptableName == this.Curve2.Value.ScriptableName)
                    {
                        curvePoint = new CurvePoint(curvePlanePoint.Point);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    curvePoint = this.Curve1.Value.Curve.IntersectCurveCurve(this.Curve2.Value.Curve);
                }
            }

            // The result records curve 1 and then curve 2 as its intersection curves.
            if (curvePoint != null)
            {
                curvePoint.AddIntersectionCurve(this.Curve1.Value.Curve);
                curvePoint.AddIntersectionCurve(this.Curve2.Value.Curve);
            }
            
            return curvePoint;
        }

        /// <summary>
        /// Example: curves A and B with axis X and value 1.5 give "A/B/X", then IntersectHelper's
        /// sign text, then 1.5. An unresolved curve prints as an empty name.
        /// </summary>
        public override string ToString()
        {
            if ((this.axisType == EnumIntersectPlane.X ||
                 this.axisType == EnumIntersectPlane.Y ||
                 this.axisType == EnumIntersectPlane.Z) && axisValue != null)
            {
                return string.Format("{0}/{1}/{2}", this.Curve1.HasValue ? this.Curve1.Value.ScriptableName : string.Empty,
                    this.Curve2.HasValue ? this.Curve2.Value.ScriptableName : string.Empty,
                    AxisType.ToString() + IntersectHelper.EnumIntersectionAsignToString(axisAsign) + axisValue.ValueInMeter.ToString());
            }

            return string.Format("{0}/{1}", this.Curve1.HasValue ? this.Curve1.Value.ScriptableName : string.Empty,
                this.Curve2.HasValue ? this.Curve2.Value.ScriptableName : string.Empty);
        }

        /// <summary>
        /// Adds a newly assigned curve to the parent point's references when it resolves; changes
        /// to the axis settings add nothing here.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            PointConcept point = this.GetParent() as PointConcept;

            if (point == null)
            {
                return;
            }

            if (e.PropertyName == "Curve1")
            {
                if (this.Curve1.HasValue)
                {
                    point.AddReference(this.Curve1.Value);
                }
            }

            if (e.PropertyName == "Curve2")
            {
                if (this.Curve2.HasValue)
                {
                    point.AddReference(this.Curve2.Value);
                }
            }
        }

        public override void UpdateReferences()
        {
            this.ResolveReference(ref this.curve1);
            this.ResolveReference(ref this.curve2);
        }

        /// <summary>
        /// The sign is transformed together with the axis type, and AxisValue is rebuilt from its
        /// meter value passed through TransformCoordinate rather than copied. Each curve is
        /// replaced by its mapped copy when mapping supplies one.
        /// </summary>
        public override PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo, ICopyMappings mapping)
        {
            TwoCurvesPointDefinition definition = new TwoCurvesPointDefinition();
            pointConcept.Definition = definition;

            definition.AxisAsign = transInfo.TransformIntersectionAsign(this.AxisAsign, this.AxisType);
            definition.AxisType = this.AxisType;
            if (this.AxisValue != null)
            {
                definition.AxisValue = new LengthParameter(transInfo.TransformCoordinate(this.AxisValue.ValueInMeter, this.AxisType));
            }

            var newCurveRef1 = mapping?.GetCopy(this.Curve1.Value);
            definition.Curve1 = newCurveRef1 ?? this.Curve1.Value;

            var newCurveRef2 = mapping?.GetCopy(this.Curve2.Value);
            definition.Curve2 = newCurveRef2 ?? this.Curve2.Value;

            return definition;
        }

        /// <summary>
        /// Lists each resolved curve, curve 1 first, and leaves out an unresolved one.
        /// </summary>
        internal override IEnumerable<ISortableObject> GetSources()
        {
            var sources = new List<ISortableObject>();
            if (Curve1.HasValue)
            {
                sources.Add(Curve1.Value);
            }

            if (Curve2.HasValue)
            {
                sources.Add(Curve2.Value);
            }

            return sources;
        }


    }
}
