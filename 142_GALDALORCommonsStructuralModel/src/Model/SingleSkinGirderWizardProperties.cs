/*
 * Holds the settings a wizard uses to build a single-skin girder: material, web and face-plate
 * dimensions kept as expression strings, the panels the girder belongs to, and four end limits
 * stored as relational properties. End limits come in through the SetEnd methods, which turn a
 * ScantlingsLimitObject into either a coordinate limit or a surface limit. CreateCopy creates a
 * sibling girder on the parent StructuralPartModel, transforms the coordinate expressions, remaps
 * surface ends through the copy mappings, and then copies the plain values with CopyFrom.
 * SetPanelsOnCopy and GetWebsAndFlanges use surface intersection curves to find a panel for a
 * copied girder and to pair webs with flanges. After deserialization, OnDeserialized resolves the
 * panel references and the end limits.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ISurface = GALDALOR.Commons.SurfaceGeometry.Surface;
using SurfaceConceptBase = GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class SingleSkinGirderWizardProperties : SurfaceWizardProperties, ISingleSkinGirderWizardProperties
    {
        /// <summary>
        /// Created lazily on first access with this object as owner, so Panels never returns null,
        /// even after deserialization.
        /// </summary>
        private ReferentialList<Panel> _panels;
        public ReferentialList<Panel> Panels
        {
            get
            {
                if (_panels == null)
                    _panels = new ReferentialList<Panel>(this, nameof(Panels));
                return _panels;
            }
        }

        public EnumCoordinate Coordinate { get; set; }
        /// <summary>
        /// CreateCopy transforms this value along the Coordinate axis, so the two properties are
        /// read together.
        /// </summary>
        public LengthParameter CoordinateValue { get; set; }
        /// <summary>
        /// Each end field stays null until its setter first runs, and its getter returns null until
        /// then.
        /// </summary>
        private RelationalProperty<ScantlingsObjectEndLimit> _end1;
        private RelationalProperty<ScantlingsObjectEndLimit> _end2;
        private RelationalProperty<ScantlingsObjectEndLimit> _end1_2;
        private RelationalProperty<ScantlingsObjectEndLimit> _end2_2;

        public ScantlingsObjectEndLimit End1
        {
            get { return _end1?.Value; }
            set
            {
                // The first assignment creates the wrapper from a lambda that returns the assigned
                // value. Later assignments write into the existing wrapper instead of replacing
                // it, so its link to this owner is kept.
                if (_end1 == null)
                    _end1 = new RelationalProperty<ScantlingsObjectEndLimit>(this, nameof(End1), () => value);
                else
                    _end1.Value = value;
            }
        }

        public ScantlingsObjectEndLimit End2
        {
            get { return _end2?.Value; }
            set
            {
                if (_end2 == null)
                    _end2 = new RelationalProperty<ScantlingsObjectEndLimit>(this, nameof(End2), () => value);
                else
                    _end2.Value = value;
            }
        }

        public ScantlingsObjectEndLimit End1_2
        {
            get { return _end1_2?.Value; }
            set
            {
                if (_end1_2 == null)
                    _end1_2 = new RelationalProperty<ScantlingsObjectEndLimit>(this, nameof(End1_2), () => value);
                else
                    _end1_2.Value = value;
            }
        }

        public ScantlingsObjectEndLimit End2_2
        {
            get { return _end2_2?.Value; }
            set
            {
                if (_end2_2 == null)
                    _end2_2 = new RelationalProperty<ScantlingsObjectEndLimit>(this, nameof(End2_2), () => value);
                else
                    _end2_2.Value = value;
            }
        }

        /// <summary>
        /// Returns only the first referenced panel and ignores any others. Returns null when the
        /// list is empty.
        /// </summary>
        public IPanel GetPanel()
        {
            return !Panels.Any() ? null : Panels.First().Value;
        }

        /// <summary>
        /// Both source plates are excluded from XML, so they are lost after a save and reload.
        /// While set, they take priority in the Get* methods below.
        /// </summary>
        [XmlIgnore]
        public Plate WebPlateToCopyFrom { get; internal set; }
        [XmlIgnore]
        public Plate FlangePlateToCopyFrom { get; internal set; }

        /// <summary>
        /// Falls back to this girder's MaterialId when no web plate is set. For example, with no
        /// plate and the default MaterialId of 1, the result is 1.
        /// </summary>
        public int GetWebMaterial()
        {
            return WebPlateToCopyFrom?.MaterialId ?? MaterialId;
        }

        public int GetFlangeMaterial()
        {
            return FlangePlateToCopyFrom?.MaterialId ?? MaterialId;
        }

        /// <summary>
        /// Uses Center when no source plate is set, so the material side never depends on this
        /// object's own state.
        /// </summary>
        public EnumMaterialSides GetWebMaterialSide()
        {
            return WebPlateToCopyFrom?.MaterialSide ?? EnumMaterialSides.Center;
        }

        public EnumMaterialSides GetFlangeMaterialSide()
        {
            return FlangePlateToCopyFrom?.MaterialSide ?? EnumMaterialSides.Center;
        }

        /// <summary>
        /// Null means either that no plate is set or that the plate has no override. Callers cannot
        /// tell these two cases apart.
        /// </summary>
        public double? GetWebBendingOverride()
        {
            return WebPlateToCopyFrom?.BendingEffectivenessOverride;
        }

        public double? GetFlangeBendingOverride()
        {
            return FlangePlateToCopyFrom?.BendingEffectivenessOverride;
        }

        public double? GetWebShearOverride()
        {
            return WebPlateToCopyFrom?.ShearEffectivenessOverride;
        }

        public double? GetFlangeShearOverride()
        {
            return FlangePlateToCopyFrom?.ShearEffectivenessOverride;
        }

        public int MaterialId { get; set; }
        public WebOrientations WebOrientation { get; set; }
        public bool IsInsidePanel { get; set; }
        public string WebHeightExpression { get; set; }
        public string WebThicknessExpression { get; set; }
        public bool IsTBar { get; set; }
        public bool HasFacePlateStiffener { get; set; }
        public string FacePlateWidthExpression { get; set; }
        public string FacePlateThicknessExpression { get; set; }
        public bool IsFlangeDirectionRight { get; set; }
        /// <summary>
        /// The tapered-end values are not serialized. CopyFrom and AddToScript also leave them out,
        /// so they survive neither a copy nor a reload.
        /// </summary>
        [XmlIgnore]
        public bool IsTaperedEnd { get; set; }
        [XmlIgnore]
        public string TaperedEndWebHeightExpression { get; set; }
        [XmlIgnore]
        public string TaperedEndWebThicknessExpression { get; set; }
        [XmlIgnore]
        public string TaperedEndFacePlateWidthExpression { get; set; }
        [XmlIgnore]
        public string TaperedEndFacePlateThicknessExpression { get; set; }

        /// <summary>
        /// Derived and not stored. It is always the opposite of HasFacePlateStiffener.
        /// </summary>
        public bool HasFacePlateTypePlate { get { return !HasFacePlateStiffener; } }

        /// <summary>
        /// Each get builds a new LengthParameter from the stored string, so changing the returned
        /// object does not change this girder. Each set keeps only the Expression, which is the
        /// form that gets serialized.
        /// </summary>
        [XmlIgnore]
        public LengthParameter WebHeight
        {
            get { return new LengthParameter(WebHeightExpression); }
            set { WebHeightExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter WebThickness
        {
            get { return new LengthParameter(WebThicknessExpression); }
            set { WebThicknessExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter FacePlateWidth
        {
            get { return new LengthParameter(FacePlateWidthExpression); }
            set { FacePlateWidthExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter FacePlateThickness
        {
            get { return new LengthParameter(FacePlateThicknessExpression); }
            set { FacePlateThicknessExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter TaperedEndWebHeight
        {
            get { return new LengthParameter(TaperedEndWebHeightExpression); }
            set { TaperedEndWebHeightExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter TaperedEndWebThickness
        {
            get { return new LengthParameter(TaperedEndWebThicknessExpression); }
            set { TaperedEndWebThicknessExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter TaperedEndFacePlateWidth
        {
            get { return new LengthParameter(TaperedEndFacePlateWidthExpression); }
            set { TaperedEndFacePlateWidthExpression = value.Expression; }
        }

        [XmlIgnore]
        public LengthParameter TaperedEndFacePlateThickness
        {
            get { return new LengthParameter(TaperedEndFacePlateThicknessExpression); }
            set { TaperedEndFacePlateThicknessExpression = value.Expression; }
        }

        /// <summary>
        /// Checks for a coordinate limit before a surface limit, so an object that answers both
        /// becomes a coordinate end. A null input, or one that is neither kind, yields null.
        /// </summary>
        private static ScantlingsObjectEndLimit GetEndLimit(ScantlingsLimitObject limitObj)
        {
            if (limitObj == null)
                return null;

            if (limitObj.IsCoordinateLimit(out EnumCoordinate wooCoord, out LengthParameter wooVal))
                return new ScantlingsObjectEndLimit_Coordinate { Coordinate = wooCoord, Expression = wooVal.Expression };

            if (limitObj.IsSurfaceLimit(out SurfaceConceptBase suLim))
                return new ScantlingsObjectEndLimit_Surface { Surface = suLim };

            return null;
        }

        /// <summary>
        /// A null or unrecognised limit object clears End1 to null, because GetEndLimit returns
        /// null for it.
        /// </summary>
        public void SetEnd1(ScantlingsLimitObject limitObj)
        {
            End1 = GetEndLimit(limitObj);
        }

        public void SetEnd2(ScantlingsLimitObject limitObj)
        {
            End2 = GetEndLimit(limitObj);
        }

        public void SetEnd1_2(ScantlingsLimitObject limitObj)
        {
            End1_2 = GetEndLimit(limitObj);
        }

        public void SetEnd2_2(ScantlingsLimitObject limitObj)
        {
            End2_2 = GetEndLimit(limitObj);
        }

        #region ISurfaceWizardProperties Implementation

        public override SurfaceWizardProperties CreateCopy(ICopyMappings mapping, TransformationInfo transInfo)
        {
            // Returns null when the parent is not a StructuralPartModel or creation fails. The new
            // name is this name plus "Copy", so "G1" becomes "G1Copy".
            var newProperties = (this.GetParent() as StructuralPartModel)?.CreateSingleSkinGirder(this.Name + "Copy");

            if (newProperties == null)
                return null;

            // Ends and the coordinate are copied here because CopyFrom does not touch them.
            // CopyFrom runs last and only fills in the material and dimension values.
            newProperties.Coordinate = Coordinate;
            newProperties.End1 = CreateEndCopy(this.End1, transInfo, mapping);
            newProperties.End1_2 = CreateEndCopy(this.End1_2, transInfo, mapping);
            newProperties.End2 = CreateEndCopy(this.End2, transInfo, mapping);
            newProperties.End2_2 = CreateEndCopy(this.End2_2, transInfo, mapping);

            // The expression is transformed along the original Coordinate axis, matching how
            // coordinate ends are transformed in CreateEndCopy.
            newProperties.CoordinateValue = new LengthParameter(transInfo.TransformLengthParameterExpression(CoordinateValue, Coordinate));
            newProperties.CopyFrom(this);

            return newProperties;
        }

        /// <summary>
        /// A surface end is remapped only when a mapping exists and holds a copy of that surface.
        /// Otherwise control falls through to the coordinate check, and any end that is not a
        /// coordinate end yields null.
        /// </summary>
        private static ScantlingsObjectEndLimit CreateEndCopy(ScantlingsObjectEndLimit originalEnd, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (originalEnd == null)
                return null;

            if (originalEnd.IsSurfaceLimit(out SurfaceConceptBase surface) && mapping != null)
            {
                if (mapping.TryGetCopy(surface, out SurfaceConceptBase newSurfaceLimit))
                    return new ScantlingsObjectEndLimit_Surface { Surface = newSurfaceLimit };
            }

            if (originalEnd is ScantlingsObjectEndLimit_Coordinate endCoordinate)
            {
                // Keeps the same axis and transforms only the expression, so a coordinate end
                // moves with the copy.
                return new ScantlingsObjectEndLimit_Coordinate
                {
                    Coordinate = endCoordinate.Coordinate,
                    Expression = transInfo.TransformLengthParameterExpression(new LengthParameter(endCoordinate.Expression), endCoordinate.Coordinate)
                };
            }

            return null;
        }

        /// <summary>
        /// Gives a copied girder a panel: each curve where the original girder meets one of its
        /// panels is transformed, and the copy's limit lines are searched for a curve overlapping
        /// it. The matching limit's panel is then added.
        /// </summary>
        public void SetPanelsOnCopy(SurfaceConceptBase copy, SurfaceConceptBase original, GALDALOR.Commons.SurfaceConcepts.Commands.CopyTranslateGeometryInput input)
        {
            // Returns silently unless the copy is a SurfaceObjectConcept with owner-limit
            // definitions and both objects carry single-skin girder properties.
            if (input == null || original == null || !(copy is SurfaceObjectConcept newSurface) || !(newSurface.Definition is OwnerLimitsSurfaceObjectDefinition ownerLimDef))
                return;

            if (!(original.WizardProperties.Value is SingleSkinGirderWizardProperties origSingleSkinGirderProps))
                return;

            if (!(copy.WizardProperties.Value is SingleSkinGirderWizardProperties newSingleSkinGirderProps))
                return;

            var transInfo = input.CreateTransformationInfo();

            // Only an out target for HasSurface. Its value is not used after the call.
            ISurface s = default;
            foreach (var panelRef in origSingleSkinGirderProps.Panels)
            {
                // Only the panel's first surface is intersected with the original girder.
                var geometry = panelRef.Value.GetSurfaces().FirstOrDefault();
                foreach (var curve in original.Surface.GetIntersectionCurves(geometry))
                {
                    var transformedCurve = curve.CreateCopy(transInfo);

                    foreach (var limitLine in newSurface.SurfaceObject.LimitSurfaces)
                    {
                        if (!limitLine.HasSurface(out s))
                            continue;

                        foreach (var limCurve in limitLine.IntersectionCurves)
                        {
                            // Both overlap tolerances use the snap tolerance. The extra out values
                            // are discarded.
                            if (!limCurve.IsOverlapping(transformedCurve, Tolerance.Snap, Tolerance.Snap, out _, out _, out _))
                                continue;

                            var limName = limCurve.LimitNames.FirstOrDefault();
                            // The limit is found by comparing each limit's Id, as a string, with
                            // the curve's first limit name.
                            var limit = ownerLimDef.SurfaceLimits.FirstOrDefault(l => l.Id.ToString() == limName);
                            if (limit?.Surface.Value?.GetScantlingsPanelThisOrTarget() is Panel panel)
                            {
                                newSingleSkinGirderProps.Panels.Add(panel);
                                // Returns from the whole method, so at most one panel is added to
                                // the copy.
                                return;
                            }
                        }
                    }
                }
            }
        }

        protected override void OnDeserialized()
        {
            // Panel references are resolved first, then each end limit that is present is
            // notified. Null ends are skipped through the null-conditional call.
            Panels.ResolveAll();
            ((IRelationalObject)End1)?.OnDeserialized();
            ((IRelationalObject)End2)?.OnDeserialized();
            ((IRelationalObject)End1_2)?.OnDeserialized();
            ((IRelationalObject)End2_2)?.OnDeserialized();
        }

        #endregion

        /// <summary>
        /// The explicit interface member forwards to the base class implementation.
        /// </summary>
        ICollection<SurfaceConceptBase> ISingleSkinGirderWizardProperties.GetSurfaces()
        {
            return base.GetSurfaces();
        }

        /// <summary>
        /// Writes one assignment line. For example, ("props", "MaterialId", "1") produces
        /// "props.MaterialId = 1; " followed by a newline.
        /// </summary>
        private static void AddValueToScript(System.Text.StringBuilder builder, string propertiesVariableName, string fieldName, string value)
        {
            builder.Append(propertiesVariableName);
            builder.Append(".");
            builder.Append(fieldName);
            builder.Append(" = ");
            builder.Append(value);
            builder.Append("; ");
            builder.AppendLine();
        }

        /// <summary>
        /// Booleans are lowercased so they read as C# literals true and false. Expressions are
        /// written unquoted, exactly as stored. The orientation is written as type name and member,
        /// such as WebOrientations.Normal, and only when requested.
        /// </summary>
        internal void AddToScript(System.Text.StringBuilder builder, string propertiesVariableName, bool addWebOrientation)
        {
            AddValueToScript(builder, propertiesVariableName, "MaterialId", MaterialId.ToString());
            AddValueToScript(builder, propertiesVariableName, "IsInsidePanel", IsInsidePanel.ToString().ToLower());
            if (addWebOrientation)
                AddValueToScript(builder, propertiesVariableName, "WebOrientation", WebOrientation.GetType().Name + "." + WebOrientation.ToString());
            AddValueToScript(builder, propertiesVariableName, "WebHeight", WebHeightExpression);
            AddValueToScript(builder, propertiesVariableName, "WebThickness", WebThicknessExpression);
            AddValueToScript(builder, propertiesVariableName, "IsTBar", IsTBar.ToString().ToLower());
            AddValueToScript(builder, propertiesVariableName, "HasFacePlateStiffener", HasFacePlateStiffener.ToString().ToLower());
            AddValueToScript(builder, propertiesVariableName, "IsFlangeDirectionRight", IsFlangeDirectionRight.ToString().ToLower());
            AddValueToScript(builder, propertiesVariableName, "FacePlateWidth", FacePlateWidthExpression);
            AddValueToScript(builder, propertiesVariableName, "FacePlateThickness", FacePlateThicknessExpression);
        }

        /// <summary>
        /// Copies the same ten values that AddToScript writes. It does not copy panels, ends, the
        /// coordinate, tapered-end values or source plates.
        /// </summary>
        internal void CopyFrom(SingleSkinGirderWizardProperties singleSkinGirderProperties)
        {
            MaterialId = singleSkinGirderProperties.MaterialId;
            IsInsidePanel = singleSkinGirderProperties.IsInsidePanel;
            WebOrientation = singleSkinGirderProperties.WebOrientation;
            WebHeightExpression = singleSkinGirderProperties.WebHeightExpression;
            WebThicknessExpression = singleSkinGirderProperties.WebThicknessExpression;
            IsTBar = singleSkinGirderProperties.IsTBar;
            HasFacePlateStiffener = singleSkinGirderProperties.HasFacePlateStiffener;
            IsFlangeDirectionRight = singleSkinGirderProperties.IsFlangeDirectionRight;
            FacePlateWidthExpression = singleSkinGirderProperties.FacePlateWidthExpression;
            FacePlateThicknessExpression = singleSkinGirderProperties.FacePlateThicknessExpression;
        }

        /// <summary>
        /// Every dimension starts as the expression "0m". The flags default to a T-bar with a
        /// face-plate stiffener inside the panel, flange to the right.
        /// </summary>
        private void SetDefaults()
        {
            MaterialId = 1;
            IsInsidePanel = true;
            WebOrientation = WebOrientations.Normal;

            WebHeightExpression = "0m";
            WebThicknessExpression = "0m";
            IsTBar = true;
            HasFacePlateStiffener = true;
            IsFlangeDirectionRight = true;
            FacePlateWidthExpression = "0m";
            FacePlateThicknessExpression = "0m";
        }
        public static SingleSkinGirderWizardProperties CreateSingleSkinGirderProperties()
        {
            // Construction and defaulting run inside both scopes, and both scopes are disposed
            // before the object is returned.
            using (new InitializationScope(false, false))
            using (new SuspendDataFlowServiceScope(true, true))
            {
                var newObject = new SingleSkinGirderWizardProperties();
                newObject.SetDefaults();
                return newObject;
            }
        }

        /// <summary>
        /// Pairs each web girder of this girder with a flange girder it intersects, and marks which
        /// side belongs to the surfaces being copied.
        /// </summary>
        public List<WebAndFlangeToCopy> GetWebsAndFlanges(List<SurfaceConceptBase> surfacesToCopy)
        {
            // Holds the panel of every surface being copied, not only flanges. It is used for
            // membership tests on both webs and flanges.
            var allFlanges = new HashSet<GALDALOR.Commons.Plugin.Interfaces.IPanel>(surfacesToCopy.Select(s => s.GetScantlingsPanelThisOrTarget()));

            // Only non-owner SurfaceObjectConcept objects that refer to this properties object are
            // considered.
            var girders = GetReferrers().OfType<SurfaceObjectConcept>().Where(s => !s.IsOwner).ToList();
            var results = new List<WebAndFlangeToCopy>();
            List<SurfaceConceptBase> allWebs = new List<SurfaceConceptBase>();
            List<SurfaceConceptBase> allFlangeGirders = new List<SurfaceConceptBase>();
            foreach (var gi in girders)
            {
                if (gi.Definition is OwnerLimitsSurfaceObjectDefinition owner)
                {
                    // A girder that is limited by one of this girder's panels counts as a web. Any
                    // other girder counts as a flange girder. Girders without owner-limit
                    // definitions are skipped.
                    if (owner.SurfaceLimits.Any(l => Panels.Contains(l.Surface.Value?.GetScantlingsPanel())))
                        allWebs.Add(gi);
                    else
                        allFlangeGirders.Add(gi);
                }
            }

            foreach (var web in allWebs)
            {
                var webPanel = web.GetScantlingsPanelThisOrTarget() as Panel;
                var copyWeb = webPanel != null && allFlanges.Contains(webPanel);
                // Every flange girder that intersects the web is found, but only the first one is
                // paired.
                var flanges = FindFlanges(allFlangeGirders, web);
                if (flanges.Any())
                {
                    var flangePanel = flanges.First().GetScantlingsPanelThisOrTarget() as Panel;
                    var copyFlange = flangePanel != null && allFlanges.Contains(flangePanel);
                    // An entry is added only when the web, the flange or both are being copied. A
                    // web with no flange is added only if the web itself is copied.
                    if (copyWeb || copyFlange)
                        AddToList(new WebAndFlangeToCopy(webPanel, copyWeb, flangePanel, copyFlange, this), results);
                }
                else if (copyWeb)
                    AddToList(new WebAndFlangeToCopy(webPanel, copyWeb, null, false, this), results);

            }

            return results;
        }

        /// <summary>
        /// A flange surface is kept when its surface has at least one intersection curve with the
        /// web surface. The input order is preserved.
        /// </summary>
        private static List<SurfaceConceptBase> FindFlanges(List<SurfaceConceptBase> flangeSurfaces, SurfaceConceptBase web)
        {
            var flangeConnectors = new List<SurfaceConceptBase>();
            foreach (var flangeSurface in flangeSurfaces)
            {
                if (flangeSurface.Surface.GetIntersectionCurves(web.Surface).Any())
                    flangeConnectors.Add(flangeSurface);
            }
            return flangeConnectors;
        }

        /// <summary>
        /// Keeps one entry per web. A repeated web merges the copy flags with OR and takes the
        /// newer flange. For example, (W, true, F1, false) followed by (W, false, F2, true) becomes
        /// (W, true, F2, true).
        /// </summary>
        private static void AddToList(WebAndFlangeToCopy webFlangePair, List<WebAndFlangeToCopy> currentList)
        {
            for (int i = 0; i < currentList.Count; i++)
            {
                if (currentList[i].Web == webFlangePair.Web)
                {
                    var copyWeb = currentList[i].CopyWeb || webFlangePair.CopyWeb;
                    var copyFlange = currentList[i].CopyFlange || webFlangePair.CopyFlange;

                    currentList[i] = new GALDALOR.Commons.SurfaceConcepts.Helpers.WebAndFlangeToCopy(webFlangePair.Web, copyWeb, webFlangePair.Flange, copyFlange, webFlangePair.GirderProperties);
                    return;
                }
            }
            currentList.Add(webFlangePair);
        }
    }
}
