/*
 * Holds the inputs of a vertically corrugated transverse bulkhead: an x position, a top stool, an
 * inner-bottom stool and a vertical corrugation, each a relational property created on first
 * access. Callers fill it from parameter objects through SetInput or from another bulkhead through
 * CopyFrom. Both paths copy the x position as expression text and pass each child its own input or
 * copy call. UpdateRelations then ties the three children to ParentPart.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class VerticallyCorrugatedTransverseBulkhead : CrossSectionParameterBase
    {
        private RelationalProperty<LengthParameter> xPosition;

        /// <summary>
        /// Created lazily on first access and bound to this object under the property's name, with
        /// CreateParameter as the factory.
        /// </summary>
        public LengthParameter XPosition => xPosition ??
                                                         (xPosition =
                                                             new RelationalProperty<LengthParameter>(
                                                                 this,
                                                                 nameof(XPosition),
                                                                 CreateParameter<LengthParameter>));

        private RelationalProperty<BulkheadStool> stoolInnerBottom;

        /// <summary>
        /// Uses the same lazy pattern as XPosition, but defaults to a new BulkheadStool and returns
        /// the property's Value.
        /// </summary>
        public BulkheadStool StoolInnerBottom => (stoolInnerBottom ??
            (stoolInnerBottom = new RelationalProperty<BulkheadStool>(
                this,
                nameof(StoolInnerBottom),
                () => new BulkheadStool()))).Value;

        private RelationalProperty<BulkheadStool> stoolTop;

        public BulkheadStool StoolTop => (stoolTop ??
            (stoolTop = new RelationalProperty<BulkheadStool>(
                this,
                nameof(StoolTop),
                () => new BulkheadStool()))).Value;

        private RelationalProperty<VerticalCorrugation> verticalCorrugation;

        public VerticalCorrugation VerticalCorrugation =>
            (this.verticalCorrugation ?? (this.verticalCorrugation = new RelationalProperty<VerticalCorrugation>(
                this, nameof(this.VerticalCorrugation),
                () => new VerticalCorrugation()))).Value;

        /// <summary>
        /// Exposes only the position's expression text, so setting it changes the formula rather
        /// than the parameter instance.
        /// </summary>
        public string XPositionExpression
        {
            get { return XPosition.Expression; }
            set { XPosition.Expression = value; }
        }

        /// <summary>
        /// The object-typed Expression properties return the live child, and their setters copy
        /// input into it through SetInput, so this bulkhead keeps holding the same child instance.
        /// </summary>
        public BulkheadStool StoolInnerBottomExpression
        {
            get { return StoolInnerBottom; }
            set { StoolInnerBottom.SetInput(value); }
        }

        public BulkheadStool StoolTopExpression
        {
            get { return StoolTop; }
            set { StoolTop.SetInput(value); }
        }

        public VerticalCorrugation VerticalCorrugationExpression
        {
            get { return this.VerticalCorrugation; }
            set { this.VerticalCorrugation.SetInput(value); }
        }

        public VerticallyCorrugatedTransverseBulkhead()
        {
        }

        public VerticallyCorrugatedTransverseBulkhead(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// upperStool feeds StoolTop and lowerStool feeds StoolInnerBottom, and each child also
        /// gets a fixed display name that overwrites any earlier one.
        /// </summary>
        public void SetInput(
            LengthParameter xPos,
            BulkheadStoolParameters upperStool,
            BulkheadStoolParameters lowerStool,
            VerticalCorrugationParameters vertCorr)
        {
            // Only the expression text of xPos is copied here, not the parameter object.
            XPosition.Expression = xPos.Expression;
            StoolTop.SetInput(upperStool);
            StoolTop.Name = "Stool top";
            StoolInnerBottom.SetInput(lowerStool);
            StoolInnerBottom.Name = "Stool inner bottom";
            this.VerticalCorrugation.SetInput(vertCorr);
            this.VerticalCorrugation.Name = "Corrugation";
        }

        public override void UpdateRelations()
        {
            // Each child is related to ParentPart, while XPosition has no step here.
            this.StoolTop.UpdateRelations(ParentPart);
            this.StoolInnerBottom.UpdateRelations(ParentPart);
            this.VerticalCorrugation.UpdateRelations(ParentPart);
        }

        public override void CopyFrom(
            CrossSectionParameterBase source,
            TransformationInfo transInfo = null,
            ICopyMappings mapping = null)
        {
            // The scope is opened with the undo/redo, data-flow, journal and geometry services and
            // disposed at the end of the using block, including on the early return.
            using (new InitializationScope(
                GetUndoRedoService(),
                GetDataFlowService(),
                GetJournalService(),
                GeometryAsyncService.Service,
                null))
            {
                // A source of any other type, or null, fails this pattern match and leaves this
                // object unchanged.
                if (!(source is VerticallyCorrugatedTransverseBulkhead copySource))
                {
                    return;
                }

                XPosition.Expression = copySource.XPosition.Expression;
                // The children copy through their own CopyFrom, while XPosition receives only the
                // source's expression text.
                StoolTop.CopyFrom(copySource.StoolTop);
                StoolInnerBottom.CopyFrom(copySource.StoolInnerBottom);
                this.VerticalCorrugation.CopyFrom(copySource.VerticalCorrugation);
            }
        }
    }
}
