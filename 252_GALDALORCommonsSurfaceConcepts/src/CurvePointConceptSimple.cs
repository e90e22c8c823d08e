/*
 * Keeps only the in and out angle codes and direction vectors on top of PointConceptSimple, with
 * no angle or radius parameters. Its data-flow overrides have empty bodies, so it adds no
 * references or children to the data flow. SetProperties pushes the codes and directions to Point.
 * The copy and SetPoint methods bring in a direction only when its code satisfies IsVectorGiven.
 */
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CurvePointConceptSimple : PointConceptSimple
    {
        public EnumAngleCode AngleInCode
        {
            get => _angleInCode;
            set
            {
                // The code is compared first, so SetValue runs only when it actually changes.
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

        public Vector3DS DirectionIn { get; set; }

        public Vector3DS DirectionOut { get; set; }

        public CurvePointConceptSimple()
        {
        }

        public CurvePointConceptSimple(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// The empty body means the base version is not called, so no base relations are added
        /// either; the two methods below do the same for registration and deletion.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
        }

        protected override void RegisterChildrenInDataFlow()
        {
        }

        protected override void DeleteChildrenFromDataFlow()
        {
        }

        protected override void SetProperties()
        {
            // Directions are written even when the codes do not use them.
            Point.AngleInCode = AngleInCode;
            Point.AngleOutCode = AngleOutCode;
            Point.DirectionIn = DirectionIn;
            Point.DirectionOut = DirectionOut;
        }

        protected override void CopyDerivedPropertiesFrom(PointConceptSimple originalPoint,
            TransformationInfo transInfo, ICopyMappings copyMap)
        {
            if (originalPoint is not CurvePointConceptSimple originalCurvePoint)
                return;

            AngleInCode = originalCurvePoint.AngleInCode;
            AngleOutCode = originalCurvePoint.AngleOutCode;

            // Only vector-given directions are transformed; for other codes, this point's current
            // direction is kept.
            if (originalCurvePoint.AngleInCode.IsVectorGiven())
                DirectionIn = transInfo.TransformRelativeVector(originalCurvePoint.DirectionIn);

            if (originalCurvePoint.AngleOutCode.IsVectorGiven())
                DirectionOut = transInfo.TransformRelativeVector(originalCurvePoint.DirectionOut);
        }

        /// <summary>
        ///     Copy property values from the given curve point to this
        /// </summary>
        public void SetPoint(CurvePoint curvePoint)
        {
            SetPoint(curvePoint.X, curvePoint.Y, curvePoint.Z);
            AngleInCode = curvePoint.AngleInCode;
            AngleOutCode = curvePoint.AngleOutCode;

            // Unlike the base concept, the CurvePoint's vector is assigned directly instead of
            // being rebuilt from its components.
            if (curvePoint.AngleInCode.IsVectorGiven())
                DirectionIn = curvePoint.DirectionIn;

            if (curvePoint.AngleOutCode.IsVectorGiven())
                DirectionOut = curvePoint.DirectionOut;
        }

        private EnumAngleCode _angleInCode;
        private EnumAngleCode _angleOutCode;
    }
}
