using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Services;
    using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;

    /// <summary>
    /// This class is the corresponding parameter class for the vertical Corrugated Longitudinal Bulkhead.
    /// It is also the class used when the plugin has got the corresponding user control.
    /// </summary>
    public class VerticallyCorrugatedLongitudinalBulkhead : CrossSectionParameterBase
    {
        /// <summary>
        /// The y-position of the Transverse bulkhead in the Rulepoint coordinate system.
        /// </summary>
        private RelationalProperty<LengthParameter> yPosition;

        /// <summary>
        /// Each relational property is created lazily on first access to its public property, so
        /// these fields stay null until then.
        /// </summary>
        private RelationalProperty<BulkheadStool> stoolInnerBottom;

        private RelationalProperty<BulkheadStool> stoolTop;

        private RelationalProperty<VerticalCorrugation> verticalCorrugation;

        private RelationalProperty<MomentFactors> momentFactors;

        private Reference<SurfaceConceptBase> intersectionPanelBottom;

        private Reference<SurfaceConceptBase> intersectionPanelTop;

        /// <summary>
        /// Defaults to false so the corrugation is treated as not in compression until it is set.
        /// </summary>
        private bool _corrugationInCompression = false;

        private string _loadModel;

        public LengthParameter YPosition
        {
            get
            {
                // Unlike the other parameters, this returns the relational property itself cast to
                // LengthParameter, not its Value.
                return (LengthParameter)(this.yPosition ?? (this.yPosition = new RelationalProperty<LengthParameter>(this, "YPosition", WorkspaceObject.CreateParameter<LengthParameter>)));
            }
        }
        public BulkheadStool StoolInnerBottom
        {
            get
            {
                return (this.stoolInnerBottom ?? (this.stoolInnerBottom = new RelationalProperty<BulkheadStool>(this, "StoolInnerBottom", () => { return new BulkheadStool(); })))
                    .Value;
            }
        }
        public BulkheadStool StoolTop
        {
            get
            {
                return (this.stoolTop ?? (this.stoolTop = new RelationalProperty<BulkheadStool>(this, "StoolTop", () => { return new BulkheadStool(); })))
                    .Value;
            }
        }
        public MomentFactors MomentFactor
        {
            get
            {
                return (this.momentFactors ?? (this.momentFactors = new RelationalProperty<MomentFactors>(this, "MomentFactor", () => { return new MomentFactors(); })))
                    .Value;
            }
        }
        public VerticalCorrugation VerticalCorrugation
        {
            get
            {
                return (this.verticalCorrugation ?? (this.verticalCorrugation = new RelationalProperty<VerticalCorrugation>(this, "VerticalCorrugation", () => { return new VerticalCorrugation(); })))
                    .Value;
            }
        }
        public Reference<SurfaceConceptBase> IntersectionPanelBottom
        {
            get { return this.intersectionPanelBottom; }
            set { this.SetReference(ref this.intersectionPanelBottom, value, () => this.IntersectionPanelBottom); }
        }
        public Reference<SurfaceConceptBase> IntersectionPanelTop
        {
            get { return this.intersectionPanelTop; }
            set { this.SetReference(ref this.intersectionPanelTop, value, () => this.IntersectionPanelTop); }
        }

        /// <summary>
        /// The Expression properties pass values through the child objects, so assigning one copies
        /// into the existing child and never replaces it.
        /// </summary>
        public string YPositionExpression
        {
            get { return this.YPosition.Expression; }
            set { this.YPosition.Expression = value; }
        }
        public BulkheadStool StoolTopExpression
        {
            get { return this.StoolTop; }
            // Setting copies the stool's inputs into the existing StoolTop through SetInput. The
            // getter returns that same instance.
            set { this.StoolTop.SetInput(value); }
        }
        public BulkheadStool StoolInnerBottomExpression
        {
            get { return this.StoolInnerBottom; }
            set { this.StoolInnerBottom.SetInput(value); }
        }
        public VerticalCorrugation VerticalCorrugationExpression
        {
            get
            {
                return this.VerticalCorrugation;
            }

            set
            {
                this.VerticalCorrugation.SetInput(value);
            }
        }
        public MomentFactors MomentFactorsExpression
        {
            get { return this.MomentFactor; }
            set { this.MomentFactor.SetInput(value); }
        }
        public bool CorrugationInCompression
        {
            get { return this._corrugationInCompression; }
            set { this.SetValue(ref this._corrugationInCompression, value, () => this.CorrugationInCompression); }
        }
        public string LoadModel
        {
            get { return this._loadModel; }
            set { this.SetValue(ref this._loadModel, value, () => this.LoadModel); }
        }

        /// <summary>
        /// This constructor is called witch the Object is deserialised by XML.
        /// Remember to use the the same namespace as the original.
        /// </summary>
        public VerticallyCorrugatedLongitudinalBulkhead()
        {
        }

        /// <summary>
        /// This constructor is called witch the Object is created.
        /// </summary>
        /// <param name="parent">The parent is the section this object is connected to, it is set by the framework.</param>
        /// <param name="name">The name of the object.</param>
        public VerticallyCorrugatedLongitudinalBulkhead(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Used to update the Transverse bulkhead with all the inputs given to this function,
        /// the variables are then set into the class variables.
        /// </summary>
        /// <param name="pos">The position of the corrugated longitudinal bulkhead.</param>
        /// <param name="upperStool">The upper stool given from the <see cref="BulkheadStoolParameters"/> class.</param>
        /// <param name="lowerStool">The lower stool given from the <see cref="BulkheadStoolParameters"/> class.</param>
        /// <param name="vertCorr">The corrugation given from the <see cref="VerticalCorrugationParameters"/> class</param>
        /// <param name="fbdg1">The value defining factor for bending moments fields.</param>
        /// <param name="fbdg2">The value defining factor for bending moments fields.</param>
        /// <param name="fbdg3">The value defining factor for bending moments fields.</param>
        /// <param name="corrugationInCompression">True if the corrugation is in compression.</param>
        /// <param name="loadModel">The load model selected in the ship data section.</param>
        /// <param name="intPanelBottom">The panel that lies in the Crossing while adding the bulkhead.</param>
        /// <param name="intPanelTop">The panel that lies in the Crossing while adding the bulkhead.</param>
        public void SetInput(
            LengthParameter pos,
            BulkheadStoolParameters upperStool,
            BulkheadStoolParameters lowerStool,
            VerticalCorrugationParameters vertCorr,
            double fbdg1,
            double fbdg2,
            double fbdg3,
            bool corrugationInCompression,
            string loadModel,
            SurfaceConceptBase intPanelBottom,
            SurfaceConceptBase intPanelTop)
        {
            this.YPosition.Expression = pos.Expression;

            // This always switches on splitting at inner structure whenever input is applied
            // through this method.
            this.SplitAtInnerStructure.Value = true;

            this.StoolTop.SetInput(upperStool);
            this.StoolTop.Name = "Stool top";
            this.StoolInnerBottom.SetInput(lowerStool);
            this.StoolInnerBottom.Name = "Stool inner bottom";
            this.VerticalCorrugation.SetInput(vertCorr);
            this.VerticalCorrugation.Name = "Corrugation";
            // This overload of SetInput bypasses change notification and leaves the existing
            // override flags as they are.
            this.MomentFactor.SetInput(fbdg1, fbdg2, fbdg3);
            this.MomentFactor.Name = "MomentFactors";
            this.IntersectionPanelBottom = intPanelBottom;
            // The top panel is set through its property, like the bottom panel on the line above.
            this.IntersectionPanelTop = intPanelTop;
            this.CorrugationInCompression = corrugationInCompression;
            this.LoadModel = loadModel;
        }

        /// <summary>
        /// Update the relation to the longitudinal bulkhead. Calls UpdateRelations functions
        /// inside the .cs files for each parameters.
        /// </summary>
        public override void UpdateRelations()
        {
            // The child parameters are resolved against the parent part before the panel
            // references are refreshed.
            this.StoolTop.UpdateRelations(this.ParentPart);
            this.StoolInnerBottom.UpdateRelations(this.ParentPart);
            this.VerticalCorrugation.UpdateRelations(this.ParentPart);

            var intPanelBottom = this.IntersectionPanelBottom;
            // Setting the reference to null and back forces SetReference to treat it as a change
            // and re-establish the relation. Assigning the same value once might be skipped as
            // unchanged.
            this.IntersectionPanelBottom = (SurfaceConceptBase)null;
            this.IntersectionPanelBottom = intPanelBottom;

            var intPanelTop = this.IntersectionPanelTop;
            this.IntersectionPanelTop = (SurfaceConceptBase)null;
            this.IntersectionPanelTop = intPanelTop;
        }

        /// <summary>
        /// Copies the object variables to a new object. It is used when the Vertically
        /// Corrugated Longitudinal Bulkhead has a mirrored counterpart i.e. a corrugated
        /// longitudinal bulkhead is created at the opposite side of the ship(Mirrored about
        /// the centerline of the ship).  
        /// </summary>
        /// <param name="source">The object being copied from.</param>
        /// <param name="transInfo">The transinformation for the section (used to store the mirrored values).</param>
        /// <param name="mapping">The copy mappings.</param>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // All assignments below run inside one initialization scope that uses the undo/redo,
            // data flow, journal and geometry services.
            using (new InitializationScope(
                this.GetUndoRedoService(),
                this.GetDataFlowService(),
                this.GetJournalService(),
                GeometryAsyncService.Service,
                null))
            {
                // A source of any other parameter type is ignored and leaves this object
                // unchanged.
                if (!(source is VerticallyCorrugatedLongitudinalBulkhead vertCorrBhdSrc))
                    return;

                // transInfo defaults to null but is dereferenced here. The extension method has to
                // handle null, or callers must pass it.
                var isMirroredAboutCenterLine = transInfo.IsReflectionAboutCentreLine();
                if (isMirroredAboutCenterLine)
                {
                    // The mirrored position stays an expression tied to the source instead of a
                    // fixed number. For example, a source expression "12.5" becomes "(-1) *
                    // (12.5)", which is -12.5 m.
                    this.YPosition.Expression = $"(-1) * ({vertCorrBhdSrc.YPosition.Expression})";
                    // A panel with no reflected counterpart gives null, and an unset source panel
                    // stays null through the null-conditional.
                    this.IntersectionPanelBottom = vertCorrBhdSrc.IntersectionPanelBottom.Value?.FindReflectedSurface();
                    this.IntersectionPanelTop = vertCorrBhdSrc.IntersectionPanelTop.Value?.FindReflectedSurface();
                }
                else
                {
                    this.YPosition.Expression = vertCorrBhdSrc.YPosition.Expression;
                    // Without reflection, both copies refer to the same panel objects.
                    this.IntersectionPanelBottom = vertCorrBhdSrc.IntersectionPanelBottom.Value;
                    this.IntersectionPanelTop = vertCorrBhdSrc.IntersectionPanelTop.Value;
                }

                // Values and override flags are copied field by field so the target keeps its own
                // MomentFactors instance, and each assignment raises notification.
                MomentFactor.Fbdg1 = vertCorrBhdSrc.MomentFactor.Fbdg1;
                MomentFactor.Fbdg2 = vertCorrBhdSrc.MomentFactor.Fbdg2;
                MomentFactor.Fbdg3 = vertCorrBhdSrc.MomentFactor.Fbdg3;
                MomentFactor.Fbdg1IsOverridden = vertCorrBhdSrc.MomentFactor.Fbdg1IsOverridden;
                MomentFactor.Fbdg2IsOverridden = vertCorrBhdSrc.MomentFactor.Fbdg2IsOverridden;
                MomentFactor.Fbdg3IsOverridden = vertCorrBhdSrc.MomentFactor.Fbdg3IsOverridden;

                // Stools and corrugation are copied through SetInput into the target's own
                // instances, so no child object is shared with the source.
                this.StoolTopExpression = vertCorrBhdSrc.StoolTop;
                this.StoolInnerBottomExpression = vertCorrBhdSrc.StoolInnerBottom;
                this.VerticalCorrugationExpression = vertCorrBhdSrc.VerticalCorrugation;

                this.CorrugationInCompression = vertCorrBhdSrc.CorrugationInCompression;
                this.LoadModel = vertCorrBhdSrc.LoadModel;
            }
        }

        /// <summary>
        /// This function is used in the Section Modulus Plugin calculations
        /// to find out if the the vertically corrugated longitudinal bulkhead
        /// lies within the centerline of the ship. 
        /// </summary>
        public bool IsInCentreLine
        {
            get
            {
                // Snap1D is the tolerance for counting the bulkhead as on the centreline, so tiny
                // expression round-off still counts. The value is in metres.
                return Math.Abs(YPosition.ValueInMeter) < Tolerance.Snap1D;
            }
        }
    }
}
