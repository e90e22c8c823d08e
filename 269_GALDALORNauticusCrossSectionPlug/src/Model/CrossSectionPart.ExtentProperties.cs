/*
 * Gives a cross-section part its typed views of child structure, its longitudinal extent and
 * position parameters, and the surface lists used for scantlings. The typed properties such as
 * Decks filter Surfaces or CombinedPanels by type and build a new list on every read; they are
 * marked XmlIgnore, so they are never written out. Each length or bool parameter sits in a
 * relational property that is created on first access with CreateParameter as its factory. The
 * Expression and plain bool properties read and write through those parameters, and the millimetre
 * overrides read their converted values. The XmlInclude list lets XmlSerializer write and read the
 * derived types it names when they appear in the model.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System.Xml.Serialization;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Represents a midship section
    /// </summary>
    [XmlInclude(typeof(HorizontallyCorrugatedLongitudinalBulkhead))]
    [XmlInclude(typeof(HorizontallyCorrugatedLongitudinalBulkhead3D))]
    [XmlInclude(typeof(HorizontallyCorrugatedLongitudinalBulkhead3DTransformed))]
    [XmlInclude(typeof(VerticallyCorrugatedTransverseBulkhead3D))]
    [XmlInclude(typeof(VerticallyCorrugatedLongitudinalBulkhead3D))]
    [XmlInclude(typeof(VerticallyCorrugatedTransverseBulkhead3DTransformed))]
    [XmlInclude(typeof(VerticallyCorrugatedLongitudinalBulkhead3DTransformed))]
    [XmlInclude(typeof(PlaneTransverseBulkhead3D))]
    [XmlInclude(typeof(OuterShell3D))]
    [XmlInclude(typeof(TopDeck3D))]
    [XmlInclude(typeof(TopWingTank3D))]
    [XmlInclude(typeof(InnerBottomHopper3D))]
    [XmlInclude(typeof(InnerBottomSide3D))]
    [XmlInclude(typeof(LongGirder3D))]
    [XmlInclude(typeof(Stringer3D))]
    [XmlInclude(typeof(Deck3D))]
    [XmlInclude(typeof(PlaneLongitudinalBulkhead3D))]
    [XmlInclude(typeof(LongGirder3D))]
    [XmlInclude(typeof(VerticallyCorrugatedTransverseBulkhead))]
    [XmlInclude(typeof(VerticallyCorrugatedLongitudinalBulkhead))]
    [XmlInclude(typeof(PlaneTransverseBulkhead))]
    [XmlInclude(typeof(OuterShell))]
    [XmlInclude(typeof(StrengthDeck))]
    [XmlInclude(typeof(TopWingTank))]
    [XmlInclude(typeof(InnerBottomHopper))]
    [XmlInclude(typeof(InnerBottomSide))]
    [XmlInclude(typeof(LongGirder))]
    [XmlInclude(typeof(Stringer))]
    [XmlInclude(typeof(Deck))]
    [XmlInclude(typeof(PlaneLongitudinalBulkhead))]
    [XmlInclude(typeof(LongGirder))]
    [XmlInclude(typeof(GirderStringer))]
    [XmlInclude(typeof(GirderStringer3D))]
    [XmlInclude(typeof(GirderStringerWebPanel))]
    [XmlInclude(typeof(GirderStringerFlangePanel))]
    [XmlInclude(typeof(GirderStringer3DTransformed))]
    [XmlInclude(typeof(GirderStringerWebPanelTransformed))]
    [XmlInclude(typeof(GirderStringerFlangePanelTransformed))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalyses))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.RuleCheckAnalyses))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.PanelAnalyses))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.PlateAnalyses))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.Epp))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.Lcp))]
    [XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.AnalysisTask))]
    [XmlInclude(typeof(GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection))]
    [XmlInclude(typeof(GALDALOR.Nauticus.Hull.ExportImportHMX.Slot))]
    [XmlInclude(typeof(StiffenerConnectionConcept_LongitudinalOnCrossSection))]
    public partial class CrossSectionPart : StructuralPartModel
    {

        #region Public properties

        /// <summary>
        /// Decks of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<Deck3D> Decks => Surfaces.OfType<Deck3D>().ToList();

        /// <summary>
        /// Planar longitudinal bulkheads of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<PlaneLongitudinalBulkhead3D> PlaneLongitudinalBulkheads => Surfaces.OfType<PlaneLongitudinalBulkhead3D>().ToList();

        /// <summary>
        /// Vertically corrugated transverse bulkheads of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<VerticallyCorrugatedTransverseBulkhead3D> VerticallyCorrugatedTransverseBulkheads => CombinedPanels.OfType<VerticallyCorrugatedTransverseBulkhead3D>().ToList();
       
        /// <summary>
        /// Vertically corrugated longitudinal bulkheads of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<VerticallyCorrugatedLongitudinalBulkhead3D> VerticallyCorrugatedLongitudinalBulkheads => CombinedPanels.OfType<VerticallyCorrugatedLongitudinalBulkhead3D>().ToList();

        /// <summary>
        /// Horizontally corrugated longitudinal bulkheads of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<HorizontallyCorrugatedLongitudinalBulkhead3D> HorizontallyCorrugatedLongitudinalBulkheads => Surfaces.OfType<HorizontallyCorrugatedLongitudinalBulkhead3D>().ToList();


        /// <summary>
        /// Planar transverse bulkheads of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<PlaneTransverseBulkhead3D> PlaneTransverseBulkheads => Surfaces.OfType<PlaneTransverseBulkhead3D>().ToList();

        /// <summary>
        /// Girder stringers of <see cref="CrossSectionPart"/>
        /// </summary>
        [XmlIgnore]
        public List<GirderStringer3D> GirderStringers => CombinedPanels.OfType<GirderStringer3D>().ToList();
        
        /// <summary>
        /// Collects the general panels that are not part of transverse structure. It returns null,
        /// not an empty list, when the part has no descendant panels. It can still return an empty
        /// list when every panel found is filtered out, so callers must handle both cases.
        /// </summary>
        public List<GeneralPanel3DBase> GetLongitudinalPanels()
        {
            // The base helper gathers the panels; this method only filters them and does not
            // change the model.
            List<GeneralPanel3DBase> resultPanelBases = GetDescendantsOfTypeGeneralPanel3DBase();

            // Return early so that callers can tell "no panels at all" (null) apart from "all
            // panels excluded" (empty list).
            if (resultPanelBases == null || !resultPanelBases.Any()) return null;

            List<GeneralPanel3DBase> resultList = new List<GeneralPanel3DBase>();
            // The input order is kept, so the result follows the order of the descendant list.
            foreach (GeneralPanel3DBase panel in resultPanelBases)
            {
                // A panel is dropped if its parent is a VerticallyCorrugatedTransverseBulkhead3D,
                // or if the panel is itself a PlaneTransverseBulkhead3D. A panel whose parent is
                // any other type passes through.
                if (!(panel.GetParent() is VerticallyCorrugatedTransverseBulkhead3D) &&
                    !(panel is PlaneTransverseBulkhead3D))//腹板不获取（通过垂直波纹横舱壁或横平面壁获得）
                {
                    resultList.Add(panel);
                }
            }

            // The list is new on each call, so callers may change it without affecting the part.
            return resultList;
        }

        /// <summary>
        /// Returns all the surfaces of this cross-section and of potential sub-surface 
        /// cross-sections for scantlings (from GALDALOR.Commons.SurfaceGeometryPlugin application) method
        /// </summary>
        /// <returns>The list of surfaces in this cross-section and its sub-surface cross-sections</returns>
        public override List<ISurface> GetSurfacesForScantlings()
        {
            // Takes the Surface of every descendant surface concept first. The four referenced
            // lists are then appended in a fixed order: bottom side, deck, mirrored bottom side,
            // mirrored deck. Duplicates are not removed, so a surface that is both a descendant
            // and a reference appears twice.
            List<Surface> res = GetDescendantsOfTypeSurface().Select(s => s.Surface).ToList();
            // The references are read through each entry's Value, so every entry in these lists is
            // expected to resolve to a concept whose Surface can be read.
            res.AddRange(BottomSideReferences.Select(s => s.Value.Surface));
            res.AddRange(DeckReferences.Select(s => s.Value.Surface));
            res.AddRange(BottomSideReferencesMirrored.Select(s => s.Value.Surface));
            res.AddRange(DeckReferencesMirrored.Select(s => s.Value.Surface));
            // The result is cast to ISurface so it matches the overridden signature. Each call
            // builds a new list.
            return res.Cast<ISurface>().ToList();
        }

        /// <summary>
        /// X value of starting position (automatically converted to Millimeter)
        /// </summary>
        public override double XStartInMillimeter => XStart.ValueInMillimeter;

        /// <summary>
        /// X value of starting position (Automatically converted to Millimeter)
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter XStart => xStart ??
            (xStart = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this, "XStart", CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        /// <summary>
        /// Editing the expression changes the XStart parameter in place. XStartInMillimeter reads
        /// the converted value of that same parameter, so it reflects the new expression without
        /// any further step.
        /// </summary>
        public string XStartExpression
        {
            get
            {
                return XStart.Expression;
            }
            set
            {
                XStart.Expression = value;
            }
        }

        /// <summary>
        /// X value of end position (automatically converted to Millimeter)
        /// </summary>
        public override double XEndInMillimeter => XEnd.ValueInMillimeter;

        /// <summary>
        /// X value of end position (Automatically converted to Millimeter)
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter XEnd => xEnd ??
            (xEnd = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this, "XEnd", CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        public string XEndExpression
        {
            get
            {
                return XEnd.Expression;
            }
            set
            {
                XEnd.Expression = value;
            }
        }

        /// <summary>
        /// The second longitudinal range reads its own SecondXStart and SecondXEnd parameters.
        /// These are separate from XStart and XEnd, and nothing here relates the two ranges to each
        /// other.
        /// </summary>
        public override double SecondXStartInMillimeter
            => SecondXStart.ValueInMillimeter;

        /// <summary>
        /// Second X start Position
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter SecondXStart
            => secondXStart ?? (secondXStart = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this,
                "SecondXStart",
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        public string SecondXStartExpression
        {
            get
            {
                return SecondXStart.Expression;
            }
            set
            {
                SecondXStart.Expression = value;
            }
        }

        /// <summary>
        /// The millimetre value comes from SecondXEnd.ValueInMillimeter, so it follows whatever
        /// expression SecondXEndExpression last set.
        /// </summary>
        public override double SecondXEndInMillimeter => SecondXEnd.ValueInMillimeter;

        /// <summary>
        /// Second X end Position
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter SecondXEnd => secondXEnd ??
            (secondXEnd = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this, "SecondXEnd",
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        public string SecondXEndExpression
        {
            get
            {
                return SecondXEnd.Expression;
            }
            set
            {
                SecondXEnd.Expression = value;
            }
        }

        /// <summary>
        /// The Position expression drives XPositionInMeter, and its setter also renames the browser
        /// node.
        /// </summary>
        public string PositionExpression
        {
            get
            {
                return Position.Expression;
            }
            set
            {
                Position.Expression = value;
                // After the new expression is stored, the node name is rebuilt with
                // GetBrowserNodeName. Setting the expression before the rename lets the name use
                // the new position. When there is no browser node, only the expression changes.
                if (BrowserNode != null)
                    BrowserNode.Name = GetBrowserNodeName();
            }
        }

        /// <summary>
        /// This passes straight through to StandardSpan, whose millimetre value is exposed by
        /// StandardSpanInMillimeter.
        /// </summary>
        public string StdSpanExpression
        {
            get
            {
                return StandardSpan.Expression;
            }
            set
            {
                StandardSpan.Expression = value;
            }
        }

        /// <summary>
        /// This passes straight through to the StandardSpacing parameter's expression.
        /// </summary>
        public string StdSpacingExpression
        {
            get
            {
                return StandardSpacing.Expression;
            }
            set
            {
                StandardSpacing.Expression = value;
            }
        }

        /// <summary>
        /// The Position parameter is created on first read and cached in position. XPositionInMeter
        /// reads the same parameter in metres, while the other extent overrides use millimetres.
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter Position
            => position ?? (position = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this,
                "Position", CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        /// <summary>
        /// The x position of the cross section in meter
        /// </summary>
        [XmlIgnore]
        public double XPositionInMeter => Position.ValueInMeter;

        /// <summary>
        /// The StandardSpacing parameter is created and cached on first access, like the other
        /// length parameters.
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter StandardSpacing => standardSpacing ??
            (standardSpacing = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this, "StandardSpacing",
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        /// <summary>
        /// The flag is stored in IsStandardSpanAppliedParameter rather than in a field, so the
        /// value lives with the other relational parameters of the part.
        /// </summary>
        public override bool IsStandardSpanApplied
        {
            get
            {
                return IsStandardSpanAppliedParameter.Value;
            }
            set
            {
                this.IsStandardSpanAppliedParameter.Value = value;
            }
        }

        /// <summary>
        /// XmlSerializer calls a ShouldSerialize method to decide whether to write the matching
        /// member. This one returns false while CsOrigin is Undefined.
        /// </summary>
        public bool ShouldSerializeOrigin()
        {
            return CsOrigin != CSOrigin.Undefined;
        }

        /// <summary>
        /// This is a plain auto-property that is not backed by a relational parameter. Undefined is
        /// the value the two methods below treat as "no origin".
        /// </summary>
        public CSOrigin CsOrigin { get; set; }
        
        /// <summary>
        /// This gives the same result as ShouldSerializeOrigin: true for any CsOrigin other than
        /// Undefined.
        /// </summary>
        public bool IsDefinedByIntersection()
        {
            return CsOrigin != CSOrigin.Undefined;
        }

        /// <summary>
        /// Reads and writes the bool held in IsWithinCylindricalExtentOfShipParameter; the
        /// parameter is created on first use if needed.
        /// </summary>
        public bool IsWithinCylindricalExtentOfShip
        {
            get
            {
                return IsWithinCylindricalExtentOfShipParameter.Value;
            }
            set
            {
                IsWithinCylindricalExtentOfShipParameter.Value = value;
            }
        }

        /// <summary>
        /// Reads and writes the bool held in IcreasedPermHGStressOutsideMidshipRegionParameter,
        /// keeping the member name as it is spelled.
        /// </summary>
        public bool IcreasedPermHGStressOutsideMidshipRegion
        {
            get
            {
                return IcreasedPermHGStressOutsideMidshipRegionParameter.Value;
            }
            set
            {
                IcreasedPermHGStressOutsideMidshipRegionParameter.Value = value;
            }
        }

        /// <summary>
        /// This is a nullable value kept in a plain field, so null is accepted and stored as is.
        /// </summary>
        public double? CorrAddUserSpecified
        {
            get
            {
                return _corrAddUserSpecified;
            }
            set
            {
                // SetValue updates _corrAddUserSpecified with the property name taken from the
                // lambda. RaisePropertyChanged then sends a change notification for the same
                // property.
                SetValue(ref _corrAddUserSpecified, value, () => CorrAddUserSpecified);
                RaisePropertyChanged(() => CorrAddUserSpecified);
            }
        }

        /// <summary>
        /// Unlike the length parameters, which are keyed by a property-name string, this relation
        /// is keyed by nameof the backing field, which is "_isStandardSpanAppliedParameter".
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.BoolParameter IsStandardSpanAppliedParameter => _isStandardSpanAppliedParameter ??
            (_isStandardSpanAppliedParameter = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>(this,
                nameof(_isStandardSpanAppliedParameter),
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)).Value;

        /// <summary>
        /// This is keyed by the backing field's name as well. Renaming that field would change the
        /// key the relation is registered under.
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.BoolParameter IsWithinCylindricalExtentOfShipParameter => _isWithinCylindricalExtentOfShipParameter ??
            (_isWithinCylindricalExtentOfShipParameter = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>(this,
                nameof(_isWithinCylindricalExtentOfShipParameter),
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)).Value;

        /// <summary>
        /// Created on first access and keyed by the field name, like the two bool parameters above.
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.BoolParameter IcreasedPermHGStressOutsideMidshipRegionParameter => _icreasedPermHGStressOutsideMidshipRegionParameter ??
            (_icreasedPermHGStressOutsideMidshipRegionParameter = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>(this,
                nameof(_icreasedPermHGStressOutsideMidshipRegionParameter),
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)).Value;

        /// <summary>
        /// This override reads StandardSpan.ValueInMillimeter, so it follows StdSpanExpression.
        /// </summary>
        public override double StandardSpanInMillimeter => StandardSpan.ValueInMillimeter;

        /// <summary>
        /// The StandardSpan parameter is created on first access and cached in standardSpan.
        /// </summary>
        public GALDALOR.Commons.Plugin.Service.Model.LengthParameter StandardSpan => standardSpan ??
            (standardSpan = new GALDALOR.Commons.ModelCore.RelationalProperty<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>(this, "StandardSpan",
                CreateParameter<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)).Value;

        /// <summary>
        /// A referential list of surface concepts, registered on this part under the name
        /// "DeckReferences". It is one of the four lists whose surfaces GetSurfacesForScantlings
        /// appends.
        /// </summary>
        public GALDALOR.Commons.ModelCore.ReferentialList<SurfaceConceptBase> DeckReferences => deckReferences ??
            (deckReferences = new ReferentialList<SurfaceConceptBase>(this, "DeckReferences"));

        /// <summary>
        /// The bottom side references are appended to the scantling surfaces before the deck
        /// references.
        /// </summary>
        public GALDALOR.Commons.ModelCore.ReferentialList<SurfaceConceptBase> BottomSideReferences => bottomSideReferences ??
            (bottomSideReferences = new ReferentialList<SurfaceConceptBase>(this, "BottomSideReferences"));

        /// <summary>
        /// The mirrored deck references are appended last in GetSurfacesForScantlings.
        /// </summary>
        public GALDALOR.Commons.ModelCore.ReferentialList<SurfaceConceptBase> DeckReferencesMirrored => deckReferencesMirrored ??
            (deckReferencesMirrored = new ReferentialList<SurfaceConceptBase>(this, "DeckReferencesMirrored"));

        /// <summary>
        /// The mirrored bottom side references are appended third, after the non-mirrored deck
        /// references.
        /// </summary>
        public GALDALOR.Commons.ModelCore.ReferentialList<SurfaceConceptBase> BottomSideReferencesMirrored => bottomSideReferencesMirrored ??
            (bottomSideReferencesMirrored = new ReferentialList<SurfaceConceptBase>(this, "BottomSideReferencesMirrored"));
        #endregion
    }
}
