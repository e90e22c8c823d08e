/*
 * Holds a point concept's curve-point settings and moves them between the concept, its underlying
 * Point and the data flow. The settings are the in and out angles, their codes, the rounding types
 * and radius, and the in and out direction vectors. The three LengthParameter values are the only
 * children handled in the data flow: they are referenced, registered under "Geometry" and deleted
 * along with the base point's children. SetProperties pushes the values onto Point,
 * CopyDerivedPropertiesFrom rebuilds them from another concept through a TransformationInfo, and
 * SetPoint loads them from a plain CurvePoint.
 */
using System.Linq.Expressions;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract class CurvePointConceptBase : PointConcept
    {
        public LengthParameter AngleOut
        {
            get => _angleOut;
            set => SetParameter(ref _angleOut, value, nameof(AngleOut));
        }

        public LengthParameter AngleIn
        {
            get => _angleIn;
            set => SetParameter(ref _angleIn, value, nameof(AngleIn));
        }

        public EnumAngleCode AngleInCode
        {
            get => _angleInCode;
            set
            {
                // The equality check makes SetValue run only on a real change, so assigning the
                // current code does nothing; the other three enum setters follow the same pattern.
                if (_angleInCode != value)
                    SetValue(ref _angleInCode, value, () => AngleInCode);
            }
        }

        public EnumAngleCode AngleOutCode
        {
            get => _angleOutCode;
            set
            {
                if (_angleOutCode != value)
                    SetValue(ref _angleOutCode, value, () => AngleOutCode);
            }
        }

        public EnumRoundCode RoundTypeIn
        {
            get => _roundTypeIn;
            set
            {
                if (_roundTypeIn != value)
                    SetValue(ref _roundTypeIn, value, () => RoundTypeIn);
            }
        }

        public EnumRoundCode RoundTypeOut
        {
            get => _roundTypeOut;
            set
            {
                if (_roundTypeOut != value)
                    SetValue(ref _roundTypeOut, value, () => RoundTypeOut);
            }
        }

        public LengthParameter RoundRadius
        {
            get => _roundRadius;
            set => SetParameter(ref _roundRadius, value, nameof(RoundRadius));
        }

        /// <summary>
        /// The two direction properties are plain auto-properties with no change notification,
        /// unlike the parameters and codes above; SetProperties copies them onto Point as they are.
        /// </summary>
        public Vector3DS DirectionIn { get; set; }

        public Vector3DS DirectionOut { get; set; }

        protected CurvePointConceptBase()
        {
        }

        protected CurvePointConceptBase(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public override void UpdateDataFlowRelations()
        {
            base.UpdateDataFlowRelations();
            // Each parameter is referenced only when set, so a point without rounding or given
            // angles adds no references for them.
            if (RoundRadius != null)
                AddReference(RoundRadius);

            if (_angleIn != null)
                AddReference(_angleIn);

            if (_angleOut != null)
                AddReference(_angleOut);
        }

        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();
            // The null-conditional calls skip unset parameters, and the ones that are set join the
            // "Geometry" data flow.
            RoundRadius?.RegisterInDataFlow("Geometry");
            _angleOut?.RegisterInDataFlow("Geometry");
            _angleIn?.RegisterInDataFlow("Geometry");
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();
            WorkspaceObject.DeleteFromDataFlow(RoundRadius);
            WorkspaceObject.DeleteFromDataFlow(_angleOut);
            WorkspaceObject.DeleteFromDataFlow(_angleIn);
        }

        protected override void SetProperties()
        {
            // An unset angle parameter leaves Point's current AngleIn or AngleOut untouched
            // instead of clearing it.
            if (AngleIn != null)
                Point.AngleIn = AngleIn.ValueInMeter;

            if (AngleOut != null)
                Point.AngleOut = AngleOut.ValueInMeter;

            Point.AngleInCode = AngleInCode;
            Point.AngleOutCode = AngleOutCode;

            if (RoundRadius != null)
            {
                Point.RoundRadius = RoundRadius.ValueInMeter;
                // IsRadiusFixed is only ever set to true here; with no RoundRadius, both it and
                // Point.RoundRadius keep whatever they held.
                Point.IsRadiusFixed = true;
            }

            Point.RoundTypeIn = RoundTypeIn;
            Point.RoundTypeOut = RoundTypeOut;
            Point.DirectionIn = DirectionIn;
            Point.DirectionOut = DirectionOut;
        }

        protected override void CopyDerivedPropertiesFrom(PointConcept originalPoint,
            TransformationInfo transInfo, ICopyMappings copyMap)
        {
            // Copying from a point of another concept type leaves every curve-point property of
            // this one unchanged.
            if (originalPoint is not CurvePointConceptBase originalCurvePoint)
                return;

            // Transform rotated axes
            var typeOfCurve = EnumEllipseType.Undefined;
            // The ellipse type comes from the original point's parent curve plane; when that
            // parent is not a CurveConcept it stays Undefined and is still passed to the angle
            // transform.
            if ((originalPoint.GetParent() as CurveConcept) is CurveConcept parentCurve)
            {
                typeOfCurve = SProjectionHelper.ToEnumEllipseType(parentCurve.CurvePlane);
            }
            if (originalCurvePoint.AngleIn != null)
                AngleIn = new LengthParameter(transInfo.TransformRelativeAngleInDegrees(originalCurvePoint.AngleIn.ValueInMeter, typeOfCurve));

            if (originalCurvePoint.AngleOut != null)
                AngleOut = new LengthParameter(transInfo.TransformRelativeAngleInDegrees(originalCurvePoint.AngleOut.ValueInMeter, typeOfCurve));

            AngleInCode = originalCurvePoint.AngleInCode;
            AngleOutCode = originalCurvePoint.AngleOutCode;

            // DirectionIn and DirectionOut are transformed through the copy or mirror like the angles.
            DirectionIn = transInfo.TransformRelativeVector(originalCurvePoint.DirectionIn);
            DirectionOut = transInfo.TransformRelativeVector(originalCurvePoint.DirectionOut);

            // Unlike the angles and directions, the radius value is not passed through transInfo;
            // it is copied unchanged into a new LengthParameter.
            if (originalCurvePoint.RoundRadius != null)
                RoundRadius = new LengthParameter(originalCurvePoint.RoundRadius.ValueInMeter);

            RoundTypeIn = originalCurvePoint.RoundTypeIn;
            RoundTypeOut = originalCurvePoint.RoundTypeOut;
        }

        /// <summary>
        ///     Copy property values from the given curve point to this
        /// </summary>
        public void SetPoint(CurvePoint curvePoint)
        {
            // Angles and directions are taken only when the code says they apply: Fixed loads the
            // angle, and VectorGiven loads a new Vector3DS built from the vector's components;
            // otherwise the existing values remain.
            SetPoint(curvePoint.X, curvePoint.Y, curvePoint.Z);
            AngleInCode = curvePoint.AngleInCode;
            AngleOutCode = curvePoint.AngleOutCode;

            if (curvePoint.AngleInCode == EnumAngleCode.Fixed)
                AngleIn = new LengthParameter(curvePoint.AngleIn);

            if (curvePoint.AngleOutCode == EnumAngleCode.Fixed)
                AngleOut = new LengthParameter(curvePoint.AngleOut);

            if (curvePoint.AngleInCode == EnumAngleCode.VectorGiven)
                DirectionIn = new Vector3DS(curvePoint.DirectionIn.X, curvePoint.DirectionIn.Y, curvePoint.DirectionIn.Z);

            if (curvePoint.AngleOutCode == EnumAngleCode.VectorGiven)
                DirectionOut = new Vector3DS(curvePoint.DirectionOut.X, curvePoint.DirectionOut.Y, curvePoint.DirectionOut.Z);

            // A radius of zero or below counts as no rounding: for example, RoundRadius 0 leaves
            // any current RoundRadius parameter in place, while 2.5 replaces it with a new
            // parameter.
            if (curvePoint.RoundRadius > 0)
                RoundRadius = new LengthParameter(curvePoint.RoundRadius);

            RoundTypeIn = curvePoint.RoundTypeIn;
            RoundTypeOut = curvePoint.RoundTypeOut;
        }

        #region fields
        /// <summary>
        /// A null LengthParameter field means the value is not set, and most methods above test for
        /// that before use.
        /// </summary>
        private LengthParameter _angleOut;
        private LengthParameter _angleIn;
        private EnumAngleCode _angleInCode;
        private EnumAngleCode _angleOutCode;
        private EnumRoundCode _roundTypeIn;
        private EnumRoundCode _roundTypeOut;
        private LengthParameter _roundRadius;
        #endregion
    }
}
