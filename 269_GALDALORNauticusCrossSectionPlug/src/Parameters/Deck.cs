using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// Parameters for Deck 3D.
    /// </summary>
    public class Deck : PlanePanelParameters
    {
        #region Members

        /// <summary>
        /// Backing store for ZPos. It stays null until ZPos is first read, and then the relational
        /// property is created under the name "ZPos".
        /// </summary>
        private RelationalProperty<LengthParameter> zPos;

        #endregion

        #region Properties ------------------------------------------------------------------------

        public LengthParameter ZPos =>
            (zPos ?? (zPos = new RelationalProperty<LengthParameter>(this, "ZPos", CreateParameter<LengthParameter>))).Value;

        //This hack to be able to use ParameterWithScriptingExpression's SetExpressionScriptText method from Common.Service.
        public string YPosExpression
        {
            // YPosExpression reads and writes the expression of ZPos, which is the deck height,
            // not a Y coordinate.
            get { return ZPos.Expression; }
            set { ZPos.Expression = value; }
        }

        #endregion

        #region Constructors ----------------------------------------------------------------------

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Deck()
        { }

        /// <summary>
        /// Constructor with parent and name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public Deck(CompositeConcept parent, string name) : base(parent, name) { }

        #endregion

        #region Public methods --------------------------------------------------------------------
        /// <summary>
        /// Set input.
        /// </summary>
        /// <param name="pos">Height vector [m].</param>
        /// <param name="split">Cut at longitudinals.</param>
        /// <param name="functionType1">Function type 1.</param>
        /// <param name="functionType2">Function type 2.</param>
        /// <param name="waterTight">Waterright parameter.</param>
        public override void SetInput(DatagridLengthParameter pos, BoolParameter split,
            EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED,
            BoolParameter waterTight = null)
        {
            // The position and split flag are copied as expression text, not as evaluated values.
            ZPos.Expression = pos.Expression;
            SplitAtInnerStructure.Expression = split.Expression;
            FunctionType = functionType1;
            FunctionType2 = functionType2;
        }

        /// <summary>
        /// Returns true if this is the deck and false otherwise.
        /// </summary>
        /// <param name="value">Value to compare to.</param>
        /// <returns>True if the same deck.</returns>
        public override bool Equals(double value)
        {
            // A value matches when it differs from the deck height by strictly less than
            // Tolerance.Snap1D, in metres. For example, a deck at 12.0 m matches any value within
            // Snap1D of 12.0. Matching is therefore not transitive.
            return Math.Abs(ZPos.ValueInMeter - value) < Tolerance.Snap1D;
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
                // A source that is not a Deck leaves this instance unchanged.
                var deckParameters = source as Deck;
                if (deckParameters == null)
                {
                    return;
                }

                // Only the Z transformation is applied to the height expression. The split flag is
                // copied as a plain value.
                ZPos.Expression = transInfo.TransformLengthParameterExpression(deckParameters.ZPos, EnumCoordinate.Z);
                SplitAtInnerStructure.Value = deckParameters.SplitAtInnerStructure.Value;
            }

        }

        #endregion
    }
}
