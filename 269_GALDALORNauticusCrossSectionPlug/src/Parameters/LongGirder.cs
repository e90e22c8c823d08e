using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// Parameters for the Longitudinal Girder 3D.
    /// </summary>
    /// <seealso cref="PlanePanelParameters" />
    public class LongGirder : PlanePanelParameters
    {
        #region Members

        /// <summary>
        /// Backing stores stay null until YPosition or WaterTight is first read. Then the
        /// relational property is created under that name.
        /// </summary>
        private RelationalProperty<LengthParameter> yPosition;
        private RelationalProperty<BoolParameter> _waterTight;

        #endregion

        #region Properties ------------------------------------------------------------------------

        public LengthParameter YPosition =>
            (yPosition ?? (yPosition = new RelationalProperty<LengthParameter>(this, "YPosition", CreateParameter<LengthParameter>))).Value;

        public BoolParameter WaterTight => (_waterTight ?? (_waterTight =
            new RelationalProperty<BoolParameter>(this, "WaterTight",
                CreateParameter<BoolParameter>))).Value;

        //This hack is necessary in order to be able to use ParameterWithScriptingExpression's SetExpressionScriptText method in Common.Service.
        public string YPositionExpression
        {
            // YPositionExpression reads and writes the expression of YPosition directly.
            get { return YPosition.Expression; }
            set { YPosition.Expression = value; }
        }

        #endregion

        #region Constructors ----------------------------------------------------------------------

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LongGirder()
        { }

        /// <summary>
        /// Constructor with parent and name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public LongGirder(CompositeConcept parent, string name) : base(parent, name) { }

        #endregion

        #region Public methods --------------------------------------------------------------------
        /// <summary>
        /// Set input.
        /// </summary>
        /// <param name="y">Width vector [m].</param>
        public void SetInput(DatagridLengthParameter y)
        {
            // Sets only the transverse position. The split flag, watertightness and function types
            // keep their current values.
            YPosition.Expression = y.Expression;
        }
        /// <summary>
        /// Set input.
        /// </summary>
        /// <param name="pos">Width vector to datagrid [m].</param>
        /// <param name="split">Cut at stifferners.</param>
        /// <param name="functionType1">Function type 1.</param>
        /// <param name="functionType2">Function type 2.</param>
        /// <param name="waterTight">Watertight parameter.</param>
        public override void SetInput(DatagridLengthParameter pos, BoolParameter split,
            EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED,
            BoolParameter waterTight = null)
        {
            // The position is copied as expression text, but the split flag is copied only as its
            // current value.
            YPosition.Expression = pos.Expression;
            SplitAtInnerStructure.Value = split.Value;
            // A null waterTight leaves the current watertightness unchanged.
            if (waterTight != null)
            {
                WaterTight.Value = waterTight.Value;
            }
            FunctionType = functionType1;
            FunctionType2 = functionType2;
        }
        /// <summary>
        /// Returns true if this is the girder and false otherwise.
        /// </summary>
        /// <param name="value">The value to compare with.</param>
        /// <returns>True if the same girder.</returns>
        public override bool Equals(double value)
        {
            // A value matches when it differs from the transverse position by strictly less than
            // Tolerance.Snap1D, in metres. For example, a girder at 3.5 m matches any value within
            // Snap1D of 3.5. Matching is therefore not transitive.
            return Math.Abs(YPosition.ValueInMeter - value) < Tolerance.Snap1D;
        }
        /// <summary>
        /// Copies the source into this instance.
        /// </summary>
        /// <param name="source">Source to copy from.</param>
        /// <param name="transInfo">Translation information.</param>
        /// <param name="mapping">Copy mapping to add copy information relationship mapping.</param>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null,
            ICopyMappings mapping = null)
        {
            // The scope covers every assignment below. It is disposed on the early return as well.
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service, null))
            {
                // A source that is not a LongGirder leaves this instance unchanged.
                var keelParameters = source as LongGirder;
                if (keelParameters == null)
                {
                    return;
                }

                // Only the Y transformation is applied to the position expression. The function
                // type and watertightness are copied as plain values.
                YPosition.Expression = transInfo.TransformLengthParameterExpression(keelParameters.YPosition, EnumCoordinate.Y);
                FunctionType = keelParameters.FunctionType;
                WaterTight.Value = keelParameters.WaterTight.Value;
            }
        }

        #endregion
    }
}
