namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModelConcept;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Services;
    using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Concept for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/> geometry.
    /// </summary>
    public class HorizontallyCorrugatedLongitudinalBulkhead : CrossSectionParameterBase
    {
        #region Members

        // Horizontally corrugated longitudinal bulkhead input parameters
        private RelationalProperty<LengthParameter> yPosition;

        /// <summary>
        /// Span, FirstLength and FirstProjectedHeight are created lazily on first read, like
        /// YPosition, so a deserialized instance gets its relational properties only when something
        /// touches them.
        /// </summary>
        private RelationalProperty<LengthParameter> span;
        private RelationalProperty<LengthParameter> firstLength;
        private RelationalProperty<LengthParameter> firstProjectedHeight;
        /// <summary>
        /// The field is spelled "Inclined" but the public property and its relation name are
        /// "FirstInclindedPartGoesLeft"; the relation name is the key the property is stored under,
        /// so renaming it changes the stored key.
        /// </summary>
        private RelationalProperty<BoolParameter> firstInclinedPartGoesLeft;

        /// <summary>
        /// Both intersection references stay null until SetInput or CopyFrom assigns them; their
        /// getters do no lazy creation.
        /// </summary>
        private Reference<SurfaceConceptBase> intersectionPanelBottom;
        private Reference<SurfaceConceptBase> intersectionPanelTop;

        private RelationalList<HorizontalCorrugationGroup> corrugations;

        #endregion

        #region Properties

        /// <summary>
        /// Panel y-position
        /// </summary>
        public LengthParameter YPosition
        {
            get
            {
                // The relation name passed here must match the property name, because it is the
                // key the value is stored and resolved under.
                return this.yPosition ?? (this.yPosition = new RelationalProperty<LengthParameter>(this, "YPosition", WorkspaceObject.CreateParameter<LengthParameter>));
            }
        }

        /// <summary>
        /// Total width of the horizontally corrugated longitudinal bulkhead.
        /// </summary>
        public LengthParameter Span
        {
            get
            {
                return this.span ?? (this.span = new RelationalProperty<LengthParameter>(this, "Span", WorkspaceObject.CreateParameter<LengthParameter>));
            }
        }

        /// <summary>
        /// Width of the first inclined part.
        /// </summary>
        public LengthParameter FirstLength
        {
            get
            {
                return this.firstLength ?? (this.firstLength = new RelationalProperty<LengthParameter>(this, "FirstLength", WorkspaceObject.CreateParameter<LengthParameter>));
            }
        }

        /// <summary>
        /// Height of the first inclined part.
        /// </summary>
        public LengthParameter FirstProjectedHeight
        {
            get
            {
                return this.firstProjectedHeight ?? (this.firstProjectedHeight = new RelationalProperty<LengthParameter>(this, "FirstProjectedHeight", WorkspaceObject.CreateParameter<LengthParameter>));
            }
        }

        /// <summary>
        /// True if the first inclined part goes to the left.
        /// </summary>
        public BoolParameter FirstInclindedPartGoesLeft
        {
            get
            {
                if (this.firstInclinedPartGoesLeft is null)
                {
                    // Created on demand so that SetInput, CopyFrom and the expression accessors
                    // can write to it without a prior null check.
                    this.firstInclinedPartGoesLeft = new RelationalProperty<BoolParameter>(this, "FirstInclindedPartGoesLeft", WorkspaceObject.CreateParameter<BoolParameter>);
                }

                return this.firstInclinedPartGoesLeft.Value;
            }
        }

        /// <summary>
        /// The corrugations in the bulkhead.
        /// </summary>
        public RelationalList<HorizontalCorrugationGroup> Corrugations
        {
            get
            {
                // The list is created on first access, so Count is zero for a new bulkhead and the
                // first group gets suffix "0".
                return this.corrugations ?? (this.corrugations = new RelationalList<HorizontalCorrugationGroup>(this, "Corrugations", true));
            }
        }

        /// <summary>
        /// The bottom panel created by intersection with <see cref="GirderBase"/> or <see cref="BulkheadBase"/>(part of <see cref="OuterPanelSurface"/>).
        /// </summary>
        public Reference<SurfaceConceptBase> IntersectionPanelBottom
        {
            get => this.intersectionPanelBottom;
            // Assignment goes through SetReference rather than a plain field write, so the
            // reference change is recorded by the base class.
            set => this.SetReference(ref this.intersectionPanelBottom, value, () => IntersectionPanelBottom);
        }

        /// <summary>
        /// The top panel created by intersection with <see cref="GirderBase"/> or <see cref="BulkheadBase"/> (part of <see cref="OuterPanelSurface"/>).
        /// </summary>
        public Reference<SurfaceConceptBase> IntersectionPanelTop
        {
            get => this.intersectionPanelTop;
            set => this.SetReference(ref this.intersectionPanelTop, value, () => IntersectionPanelTop);
        }
        #endregion

        #region Scriptable properties
        /// <summary>
        /// Script for YPosition
        /// </summary>
        public string YPositionExpression
        {
            get
            {
                return this.YPosition.Expression;
            }

            set
            {
                this.YPosition.Expression = value;
            }
        }

        /// <summary>
        /// Script for Span
        /// </summary>
        public string SpanExpression
        {
            get
            {
                return this.Span.Expression;
            }

            set
            {
                this.Span.Expression = value;
            }
        }

        /// <summary>
        /// Script for FirstLength
        /// </summary>
        public string FirstLengthExpression
        {
            get
            {
                return this.FirstLength.Expression;
            }

            set
            {
                this.FirstLength.Expression = value;
            }
        }

        /// <summary>
        /// Script for FirstProjectedHeight
        /// </summary>
        public string FirstProjectedHeightExpression
        {
            get
            {
                return this.FirstProjectedHeight.Expression;
            }

            set
            {
                this.FirstProjectedHeight.Expression = value;
            }
        }

        /// <summary>
        /// Script for FirstInclindedPartGoesLeft
        /// </summary>
        public string FirstInclinedPartGoesLeftExpression
        {
            get
            {
                return this.FirstInclindedPartGoesLeft.Expression;
            }

            set
            {
                this.FirstInclindedPartGoesLeft.Expression = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///  Constructor.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">
        /// Parent object.
        /// </param>
        /// <param name="name">
        /// The concept name
        /// </param>
        public HorizontallyCorrugatedLongitudinalBulkhead(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set input parameters for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/>.
        /// </summary>
        /// <param name="pos">The y-position of the bulkhead.</param>
        /// <param name="span">The width of the bulkhead.</param>
        /// <param name="firstLenght">The length the first inclined part.</param>
        /// <param name="firstProjHeight">The projected height of the first inclined part.</param>
        /// <param name="firstInclinedGoesLeft">Boolean that indicates if the first inclined part goes left.</param>
        /// <param name="corrugationParams">List with corrugation inputs.</param>
        /// <param name="intPanelBottom">The bottom inner structure intersection for geometry generation.</param>
        /// <param name="intPanelTop">The top inner structure intersection for geometry generation.</param>
        public void SetInput(LengthParameter pos, LengthParameter span, LengthParameter firstLenght, LengthParameter firstProjHeight, bool firstInclinedGoesLeft, IEnumerable<HorizontalCorrugationParameters> corrugationParams, SurfaceConceptBase? intPanelBottom, SurfaceConceptBase? intPanelTop)
        {
            // Only the expression strings are copied, not the parameter objects, so later edits to
            // the caller's parameters do not reach this bulkhead.
            this.YPosition.Expression = pos.Expression;
            this.Span.Expression = span.Expression;
            this.FirstLength.Expression = firstLenght.Expression;
            this.FirstProjectedHeight.Expression = firstProjHeight.Expression;
            // The direction flag is set as a value, not an expression, so it keeps no script link
            // to the input.
            this.FirstInclindedPartGoesLeft.Value = firstInclinedGoesLeft;
            // SetInput always turns splitting at inner structure on, whatever the earlier value
            // was.
            this.SplitAtInnerStructure.Value = true;

            this.IntersectionPanelBottom = intPanelBottom;
            this.IntersectionPanelTop = intPanelTop;

            // Groups are appended to the existing Corrugations, so a second call adds more groups
            // rather than replacing the first ones.
            foreach (var c in corrugationParams)
            {
                // The name suffix is the current group count, taken before the new child is added;
                // with two groups already present the next one is named ScriptableName + "2". This
                // relies on AddChild putting each created group into Corrugations.
                this.CreateChild<HorizontalCorrugationGroup>(this.ScriptableName + this.Corrugations.Count.ToString(), "Geometry").SetInput(c);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Adds the given child to change based on concept model type.
        /// </summary>
        /// <param name="concept">The child to add.</param>
        protected override void AddChild(Concept concept)
        {
            // Only corrugation groups are kept; any other child concept is ignored here.
            if (concept is HorizontalCorrugationGroup horizontalCorrugationGroup)
            {
                this.Corrugations.Add(horizontalCorrugationGroup);
            }
        }

        /// <inheritdoc cref="CrossSectionParameterBase.UpdateRelations"/>
        public override void UpdateRelations()
        {
            Reference<SurfaceConceptBase> old;

            // Groups refresh their own relations before this bulkhead re-resolves its panel
            // references.
            foreach (var cs in this.Corrugations)
            {
                cs.UpdateRelations();
            }

            // Resolve reference properties in case they refer to a removed part
            old = this.IntersectionPanelBottom;
            // Setting null and then the old value forces SetReference to see a change and resolve
            // the reference again; assigning the same value directly would be no change.
            this.IntersectionPanelBottom = (SurfaceConceptBase?)null;
            this.IntersectionPanelBottom = old;

            old = this.IntersectionPanelTop;
            this.IntersectionPanelTop = (SurfaceConceptBase?)null;
            this.IntersectionPanelTop = old;
        }
        #endregion

        #region Copying
        /// <inheritdoc cref="CrossSectionParameterBase.CopyFrom"/>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // Executing commands in an initialized commands scope. It will execute all commands at once on dispose of commands context.
            using (new InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), this.GetJournalService(), GeometryAsyncService.Service))
            {
                // Runs inside the initialization scope, so the commands collected here execute
                // together when the scope is disposed, including on this early return.
                if (!(source is HorizontallyCorrugatedLongitudinalBulkhead hbSource))
                {
                    return;
                }

                // transInfo defaults to null; IsReflectionAboutCentreLine gives false for null, so the
                // plain copy is made.
                if (transInfo.IsReflectionAboutCentreLine())
                {
                    // Mirroring about the centre line negates the expression text instead of its
                    // value, so the copy still follows the source script; source "B/2" becomes
                    // "(-1) * (B/2)".
                    this.YPosition.Expression = "(-1) * (" + hbSource.YPosition.Expression + ")";
                    // A mirror image also flips the direction of the first inclined part.
                    this.FirstInclindedPartGoesLeft.Value = !hbSource.FirstInclindedPartGoesLeft.Value;

                    // An unset source intersection panel gives a null panel in the copy; only a set
                    // panel is used to find its mirrored surface.
                    this.IntersectionPanelBottom = hbSource.IntersectionPanelBottom.Value?.FindReflectedSurface();
                    this.IntersectionPanelTop = hbSource.IntersectionPanelTop.Value?.FindReflectedSurface();
                }
                else
                {
                    this.YPosition.Expression = hbSource.YPosition.Expression;
                    this.FirstInclindedPartGoesLeft.Value = hbSource.FirstInclindedPartGoesLeft.Value;

                    this.IntersectionPanelBottom = hbSource.IntersectionPanelBottom.Value!;
                    this.IntersectionPanelTop = hbSource.IntersectionPanelTop.Value!;
                }

                // FirstLength, FirstProjectedHeight and Span are copied as they are in both
                // branches; mirroring leaves sizes unchanged.
                this.FirstLength.Expression = hbSource.FirstLength.Expression;
                this.FirstProjectedHeight.Expression = hbSource.FirstProjectedHeight.Expression;
                this.Span.Expression = hbSource.Span.Expression;
                this.SplitAtInnerStructure.Expression = hbSource.SplitAtInnerStructure.Expression;

                // The groups are copied in source order and named the same way as in SetInput, by
                // the running count.
                foreach (var c in hbSource.Corrugations)
                {
                    this.CreateChild<HorizontalCorrugationGroup>(this.ScriptableName + this.Corrugations.Count.ToString(), "Geometry").SetInput(c);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Horizontally corrugated longitudinal bulkhead corrugation group concept
    /// </summary>
    public class HorizontalCorrugationGroup : CrossSectionParameterBase
    {
        #region Members
        // Horizontally corrugated longitudinal bulkhead picture parameters
        private RelationalProperty<LengthParameter>? width;

        private RelationalProperty<LengthParameter>? projectedWidth;
        private RelationalProperty<LengthParameter>? depth;

        /// <summary>
        /// A plain int, not a relational parameter, so it holds no expression and is changed only
        /// through SetValue.
        /// </summary>
        private int noOfStraightParts;

        #endregion

        #region Properties

        /// <summary>
        /// Width of the corrugation
        /// </summary>
        public LengthParameter Width
        {
            get
            {
                if (this.width is null)
                {
                    this.width = new RelationalProperty<LengthParameter>(this, "Width", WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return this.width.Value;
            }
        }

        /// <summary>
        /// Width of the inclined part of the corrugation
        /// </summary>
        public LengthParameter ProjectedWidth
        {
            get
            {
                if (this.projectedWidth is null)
                {
                    this.projectedWidth = new RelationalProperty<LengthParameter>(this, "ProjectedWidth", WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return this.projectedWidth.Value;
            }
        }

        /// <summary>
        /// Depth of the corrugation
        /// </summary>
        public LengthParameter Depth
        {
            get
            {
                if (this.depth is null)
                {
                    this.depth = new RelationalProperty<LengthParameter>(this, "Depth", WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return this.depth.Value;
            }
        }
        #endregion

        #region Scriptable properties
        /// <summary>
        /// Script for Width
        /// </summary>
        public string WidthExpression
        {
            get
            {
                return this.Width.Expression;
            }
            set
            {
                this.Width.Expression = value;
            }
        }

        /// <summary>
        /// Script for ProjectedWidth
        /// </summary>
        public string ProjectedWidthExpression
        {
            get
            {
                return this.ProjectedWidth.Expression;
            }
            set
            {
                this.ProjectedWidth.Expression = value;
            }
        }

        /// <summary>
        /// Script for Depth
        /// </summary>
        public string DepthExpression
        {
            get
            {
                return this.Depth.Expression;
            }
            set
            {
                this.Depth.Expression = value;
            }
        }

        /// <summary>
        /// The number of straight parts the corrugation should be divided into.
        /// </summary>
        public int NoOfStraightParts
        {
            get
            {
                return this.noOfStraightParts;
            }

            set
            {
                // SetValue is passed a property selector, so the base class can tell which
                // property changed.
                this.SetValue(ref this.noOfStraightParts, value, () => this.NoOfStraightParts);
            }
        }

        /// <summary>
        /// The bulkhead the corrugation group belongs to.
        /// </summary>
        [XmlIgnore]
        public object HorizontallyCorrugatedBulkhead { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        ///  Constructor.
        /// </summary>
        public HorizontalCorrugationGroup()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">
        /// Parent object.
        /// </param>
        /// <param name="name">
        /// The concept name
        /// </param>
        public HorizontalCorrugationGroup(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets input parameters for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/>.
        /// </summary>
        /// <param name="inputParams">The inputs for the corrugation.</param>
        public void SetInput(HorizontalCorrugationParameters inputParams)
        {
            // The three SetInput/CopyFrom overloads copy the same four values; a new group
            // parameter has to be added to all of them.
            this.Width.Expression = inputParams.Width.Expression;
            this.ProjectedWidth.Expression = inputParams.ProjectedWidth.Expression;
            this.Depth.Expression = inputParams.Depth.Expression;
            this.NoOfStraightParts = inputParams.NoOfStraightParts;
        }

        /// <summary>
        /// Sets input parameters for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/>.
        /// </summary>
        /// <param name="inputParams">The inputs for the corrugation.</param>
        public void SetInput(HorizontalCorrugationGroup inputParams)
        {
            this.Width.Expression = inputParams.Width.Expression;
            this.ProjectedWidth.Expression = inputParams.ProjectedWidth.Expression;
            this.Depth.Expression = inputParams.Depth.Expression;
            this.NoOfStraightParts = inputParams.NoOfStraightParts;
        }

        /// <summary>
        /// Sets input parameters for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/>.
        /// </summary>
        /// <param name="corrugation">The corrugation.</param>
        public void CopyFrom(HorizontalCorrugationGroup corrugation)
        {
            this.Width.Expression = corrugation.Width.Expression;
            this.ProjectedWidth.Expression = corrugation.ProjectedWidth.Expression;
            this.Depth.Expression = corrugation.Depth.Expression;
            this.NoOfStraightParts = corrugation.NoOfStraightParts;
        }
        #endregion
    }
}
