/*
 * Holds the shape inputs of a vertical corrugation: height, flange width, projected width, and the
 * point the corrugation starts from. The three lengths are kept as expressions, while the start is
 * an enum value exposed directly through CorrugationStartValue. Values arrive either from an
 * input-parameter object or from another corrugation. From an input-parameter object, an Undefined
 * start is resolved from the parent bulkhead's Y position. From another corrugation, SetInput also
 * calls DeleteChildrenFromDataFlow on the source, and CopyFrom does not.
 */
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class VerticalCorrugation : CrossSectionParameterBaseNonScriptable
    {
        /// <summary>
        /// Created on the first read of Height with this owner, the name and CreateParameter. The
        /// other three fields, including the enum one, follow the same pattern.
        /// </summary>
        private RelationalProperty<LengthParameter> height;
        public LengthParameter Height
        {
            get
            {
                if (height == null)
                    height = new RelationalProperty<LengthParameter>(this, "Height", CreateParameter<LengthParameter>);
                return height.Value;
            }
        }

        private RelationalProperty<LengthParameter> flangeWidth;
        public LengthParameter FlangeWidth
        {
            get
            {
                if (flangeWidth == null)
                    flangeWidth = new RelationalProperty<LengthParameter>(this, "FlangeWidth", CreateParameter<LengthParameter>);
                return flangeWidth.Value;
            }
        }

        private RelationalProperty<LengthParameter> widthProj;
        public LengthParameter WidthProj
        {
            get
            {
                if (widthProj == null)
                    widthProj = new RelationalProperty<LengthParameter>(this, "WidthProj", CreateParameter<LengthParameter>);
                return widthProj.Value;
            }
        }

        private RelationalProperty<EnumParameter<EnumCorrugationStart>> corrugationStart;
        public EnumParameter<EnumCorrugationStart> CorrugationStart
        {
            get
            {
                if (corrugationStart == null)
                    corrugationStart = new RelationalProperty<EnumParameter<EnumCorrugationStart>>(this, "CorrugationStart", CreateParameter<EnumParameter<EnumCorrugationStart>>);
                return corrugationStart.Value;
            }
        }


        public string HeightExpression
        {
            get { return Height.Expression; }
            set { Height.Expression = value; }
        }

        public string FlangeWidthExpression
        {
            get { return FlangeWidth.Expression; }
            set { FlangeWidth.Expression = value; }
        }

        public string WidthProjExpression
        {
            get { return WidthProj.Expression; }
            set { WidthProj.Expression = value; }
        }

        /// <summary>
        /// Unlike the expression properties, this one passes the enum itself. Reading it creates
        /// the CorrugationStart parameter if it does not exist yet.
        /// </summary>
        public EnumCorrugationStart CorrugationStartValue
        {
            get { return CorrugationStart.Value; }
            set { CorrugationStart.Value = value; }
        }

        #region Constructors

        public VerticalCorrugation()
        {
        }

        public VerticalCorrugation(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        public void SetInput(VerticalCorrugationParameters inputParams)
        {
            Height.Expression = inputParams.Height.Expression;
            // The input names differ here: WidthFlange feeds FlangeWidth, and WidthProjection
            // feeds WidthProj.
            FlangeWidth.Expression = inputParams.WidthFlange.Expression;
            WidthProj.Expression = inputParams.WidthProjection.Expression;
            // Null when the parent is not a VerticallyCorrugatedLongitudinalBulkhead. The next
            // check treats that the same as a non-negative position.
            double? bulkheadYPosition = (GetParent() as VerticallyCorrugatedLongitudinalBulkhead)?.YPosition.ValueInMeter;
            // An Undefined start becomes Left only for a negative Y position. For example, -3.2 m
            // gives Left, while 0 m, 2.5 m or a null position give Middle. The resolved value is
            // written back into inputParams, so the caller's object no longer reads Undefined.
            if (inputParams.CorrugationStart == EnumCorrugationStart.Undefined)
                inputParams.CorrugationStart = (bulkheadYPosition != null && bulkheadYPosition < 0) ? EnumCorrugationStart.Left : EnumCorrugationStart.Middle;
            CorrugationStart.Value = inputParams.CorrugationStart;
        }

        /// <summary>
        /// Reads all four values from the source before DeleteChildrenFromDataFlow is called on it.
        /// CopyFrom below does the same copy without that call.
        /// </summary>
        public void SetInput(VerticalCorrugation corrugation)
        {
            Height.Expression = corrugation.Height.Expression;
            FlangeWidth.Expression = corrugation.FlangeWidth.Expression;
            WidthProj.Expression = corrugation.WidthProj.Expression;
            CorrugationStart.Value = corrugation.CorrugationStart.Value;
            corrugation.DeleteChildrenFromDataFlow();
        }

        public void CopyFrom(VerticalCorrugation corrugation)
        {
            Height.Expression = corrugation.Height.Expression;
            FlangeWidth.Expression = corrugation.FlangeWidth.Expression;
            WidthProj.Expression = corrugation.WidthProj.Expression;
            CorrugationStart.Value = corrugation.CorrugationStart.Value;
        }

    }
}
