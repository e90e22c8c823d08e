/*
 * A 3D panel whose surface is bounded by a list of opposite limits, each either a fixed coordinate
 * along an intersect plane or another surface concept. The CreateGeneralPanelLimit overloads add
 * limits to a relational list that is created on first read, and they refuse a limit that already
 * exists. When geometry is built with exactly one general panel and at least one limit,
 * CreateSurface clears the shared SurfaceObject and turns every limit into a SurfaceLimit.
 * NodeCylinderBuilder then generates curves and split surfaces, and a matching curve is handed
 * back to the general panel. The copy and mirror methods rebuild limits from another panel, and
 * the same limits feed the data-flow references and sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.DataFlow;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// GeneralLimitPanel
    /// </summary>
    public class GeneralLimitPanel3D : GeneralPanel3DBase
    {
        /// <summary>
        /// Backing field for OppositeLimits; it stays null until the getter first runs, so code
        /// should read the property instead.
        /// </summary>
        private RelationalList<GeneralPanelLimit> oppositeLimits;

        /// <summary>
        /// Backing field for Surface, created on first read; all geometry methods work on this one
        /// instance, which CreateSurface clears rather than replaces.
        /// </summary>
        private SurfaceObject _surface;

        #region Construction
        /// <summary>
        /// Default constructor, used when deserialized
        /// </summary>
        public GeneralLimitPanel3D()
        {
        }

        /// <summary>
        /// Non default constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        public GeneralLimitPanel3D(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, string name) : base(parent, name)
        {
        }
        #endregion

        /// <summary>
        /// Intentionally public, used by web
        /// </summary>
        public RelationalList<GeneralPanelLimit> OppositeLimits
        {
            get
            {
                if (oppositeLimits == null)
                {
                    // The list is created once, with this panel and the property name, so every
                    // later read returns the same list.
                    oppositeLimits = new RelationalList<GeneralPanelLimit>(this, "OppositeLimits", true);
                }
                return oppositeLimits;
            }
        }

        [XmlIgnore]
        public SurfaceObject SurfaceObject => Surface as SurfaceObject;

        [XmlIgnore]
        public RegenerateNodes RegenerateNodes { get; set; }

        public override Surface Surface
        {
            get
            {
                // The name is taken from ScriptableName only when the object is first created; a
                // later rename does not change it.
                return _surface ?? (_surface = new SurfaceObject { Name = ScriptableName });
            }
        }

        /// <summary>
        /// Intentionally public
        /// </summary>
        public GeneralPanelLimit CreateGeneralPanelLimit(
            GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane,
            LengthParameter value
            )
        {
            // A limit on the same plane whose value lies within Tolerance.Snap1D metres of an
            // existing one counts as a duplicate, and null is returned instead of a new limit, so
            // callers must handle null.
            if (LimitExists(restrictionPlane, value))
            {
                return null;
            }

            // Only the expression is copied into a new LengthParameter, so the limit does not
            // share the caller's parameter object.
            GeneralPanelLimit newLimit = new GeneralPanelLimit
            {
                Restriction = restriction,
                Value = new LengthParameter { Expression = value.Expression },
                RestrictionPlane = restrictionPlane
            };

            AddLimit(newLimit);
            return newLimit;
        }

        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value)
        {
            // Surface-based limits with a null Value never match here; for example, an existing X
            // limit at 5.0 m blocks a new X limit at 5.0 m plus any amount below Snap1D.
            return OppositeLimits.Any(limit => limit.RestrictionPlane == restrictionPlane && limit.Value != null && Math.Abs(limit.Value.ValueInMeter - value.ValueInMeter) < Tolerance.Snap1D);
        }

        private void AddLimit(GeneralPanelLimit limit)
        {
            OppositeLimits.Add(limit);
        }

        /// <summary>
        /// Intentionally public method, used by web!!!
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="restriction"></param>
        /// <param name="restrictionPlane"></param>
        /// <returns></returns>
        public GeneralPanelLimit CreateGeneralPanelLimit(SurfaceConceptBase panel, GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
        {
            // A duplicate is a limit on the same plane that references the same panel object; null
            // is returned in that case.
            if (LimitExists(panel, restrictionPlane))
            {
                return null;
            }

            GeneralPanelLimit newLimit;

            // The limit is built inside an InitializationScope that is disposed before the limit
            // is added to the list.
            using (new InitializationScope(false, false))
            {
                newLimit = new GeneralPanelLimit()
                {
                    Surface = panel,
                    Restriction = restriction,
                    RestrictionPlane = restrictionPlane
                };
            }

            AddLimit(newLimit);
            return newLimit;
        }

        public bool LimitExists(SurfaceConceptBase panel, EnumIntersectPlane restrictionPlane)
        {
            return OppositeLimits.Any(limit => limit.RestrictionPlane == restrictionPlane && limit.Surface.Value == panel);
        }

        public bool LimitExists(SurfaceConceptBase panel, EnumIntersectPlane restrictionPlane, out GeneralPanelLimit existingLimit)
        {
            // Same test as the two-argument overload, but it also hands back the first matching
            // limit, or null when none matches.
            existingLimit = OppositeLimits.FirstOrDefault(limit => limit.RestrictionPlane == restrictionPlane && limit.Surface.Value == panel);
            return existingLimit != null;
        }

        private void BuildGeometryOnePanelAndLimits()
        {
            // Only a single general panel is handled; with zero or several panels nothing is
            // built.
            if (GeneralPanels.Count != 1)
            {
                return;
            }

            // A surface is created only when the panel has at least two UV nodes, while the change
            // handlers are attached in either case.
            if (GeneralPanels[0].UVNodes.Count > 1)
            {
                CreateSurface();
            }

            SetGeneralPanelCollectionChangedMethods();
        }

        private void SetGeometryLimits()
        {
            // Cleared first so that repeated builds do not add limits on top of those from earlier
            // runs.
            SurfaceObject.LimitSurfaces.Clear();

            // Evaluated once before the loop because the answer depends on all limits together.
            bool shouldCreateTempStarboardLimits = ShouldCreateTempStarboardLimits();

            foreach (var limit in OppositeLimits)
            {
                // Coordinate limits win: a limit that has both a Value and a Surface is treated as
                // a coordinate limit.
                if (limit.Value != null)
                {
                    SurfaceObject.AddSurfaceLimit(new SurfaceLimit(limit.RestrictionPlane, limit.Value.ValueInMeter, limit.Restriction));
                }
                else if (limit.Surface.HasValue && limit.Surface.Value != null)
                {
                    AddSurfaceLimit(limit.Surface.Value, limit.Restriction, limit.RestrictionPlane);
                    // When this panel reaches starboard and every limiting surface lies fully on
                    // port, each port-side surface limit that is not on the Z plane also gets a
                    // flattened copy mirrored about the centre line. That copy is named with a
                    // "TempMirrored" suffix and is added as an extra limit, so the starboard part
                    // is bounded too.
                    if (shouldCreateTempStarboardLimits && limit.RestrictionPlane != EnumIntersectPlane.Z)
                    {
                        if (limit.Surface.Value.Surface.IsAtPortSide(allowSomeFacesInCentreLine: false))
                        {
                            Surface tempStbdLimit = limit.Surface.Value.Surface.CreateCopyFlattened(null, limit.Surface.Value.Surface.Name + "TempMirrored", TransformationInfo.CreateMirrorAboutCentreLineInfo());
                            SurfaceObject.AddSurfaceLimit(new SurfaceLimit(tempStbdLimit, limit.Restriction, limit.RestrictionPlane, null));
                        }
                    }
                }
            }
        }

        private bool ShouldCreateTempStarboardLimits()
        {
            // A node counts as starboard only when its Y is below -Snap1D, so nodes within
            // tolerance of the centre line do not count.
            var nodeStbd = GetNodes().Any(n => n.CurvePoint.Y < -Tolerance.Snap1D);
            if (!nodeStbd)
            {
                return false;
            }
            // With no limits the answer is false; otherwise every limit surface must lie fully on
            // the port side.
            List<SurfaceConceptBase> surfaces = OppositeLimits.Select(l => l.Surface.Value).ToList();
            if (surfaces.Count == 0)
            {
                return false;
            }
            //Surfaces completly should be on Port side.
            foreach (var surface in surfaces)
            {
                if (!surface.Surface.IsAtPortSide(allowSomeFacesInCentreLine: false))
                {
                    return false;
                }
            }
            return true;
        }

        private void AddSurfaceLimit(SurfaceConceptBase surface, GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
        {
            SurfaceObject.AddSurfaceLimit(new SurfaceLimit(surface.Surface, restriction, restrictionPlane, null));
        }

        public override void CopyFrom(GeneralPanel3DBase origPanel, TransformationInfo transInfo, ICopyMappings? mapping = null)
        {
            // Important that the this is done before assigning the surface to re-use the line object!!!!!!!!!!
            base.CopyFrom(origPanel, transInfo, mapping);

            // Limits are copied only from another GeneralLimitPanel3D; they are appended, and
            // limits already on this panel are kept.
            if (origPanel is GeneralLimitPanel3D origLimitedPanel)
            {
                CopyLimitsFrom(origLimitedPanel, transInfo, mapping);
            }
        }

        public override void CopyFrom(GeneralPanel3DBase origPanel, int indexStartIncluding, int indexEndExcluding, ICopyMappings? mapping = null)
        {
            base.CopyFrom(origPanel, indexStartIncluding, indexEndExcluding, mapping);
            // The range-based copy passes a default-constructed TransformationInfo to
            // CopyLimitsFrom.
            TransformationInfo transInfo = new TransformationInfo();
            if (origPanel is GeneralLimitPanel3D origPanelLimits)
            {
                CopyLimitsFrom(origPanelLimits, transInfo, mapping);
            }
        }

        private void CopyLimitsFrom(GeneralLimitPanel3D originalPanel, TransformationInfo transInfo, ICopyMappings? surfaceMap = null)
        {
            // De-serialized objects are modified, therefore ToList is necessary in order to get a copy of the collection
            foreach (var limit in originalPanel.OppositeLimits.ToList())
            {
                GeneralPanelLimit panelLimit = new GeneralPanelLimit
                {
                    Restriction = transInfo.TransformRelativeLimitRestriction(limit.Restriction, limit.RestrictionPlane),
                    RestrictionPlane = limit.RestrictionPlane,
                };

                // For a surface limit, the copy mapping is tried first, then the parent part's
                // transformed surface, and the original surface is kept when neither finds one. A
                // coordinate limit has its metre value transformed along its plane.
                if (limit.Surface.HasValue)
                {
                    var newSurface = surfaceMap?.GetCopy(limit.Surface.Value) ?? ParentPart.FindTransformedSurface(limit.Surface.Value);
                    panelLimit.Surface = newSurface ?? limit.Surface.Value;
                }
                else if (limit.Value != null)
                {
                    var newValue = transInfo.TransformCoordinate(limit.Value.ValueInMeter, limit.RestrictionPlane);
                    panelLimit.Value = new LengthParameter(newValue);
                }

                AddLimit(panelLimit);
            }
        }

        public override void UpdateAfterMirroringIfInCentreLine(ICopyMappings mapping)
        {
            // Only panels on the centre line or reaching starboard receive mirrored limits.
            if (!IsInCentreLineOrPartlyOrCompletelyOnStarboardSide())
            {
                return;
            }
            // The snapshot is needed because CreateGeneralPanelLimit appends to OppositeLimits
            // inside the loop. Each surface limit whose mirrored counterpart is found gets an
            // extra limit with the mirrored restriction, and the original limit stays in place.
            foreach (var limit in OppositeLimits.Where(l => l.Surface.HasValue).ToList())
            {
                var newSurface = mapping.GetCopy(limit.Surface.Value) ?? ParentPart.FindTransformedSurface(limit.Surface.Value);
                if (newSurface != null)
                {
                    var transInfo = TransformationInfo.CreateMirrorAboutCentreLineInfo();

                    CreateGeneralPanelLimit(newSurface, transInfo.TransformRelativeLimitRestriction(limit.Restriction, limit.RestrictionPlane), limit.RestrictionPlane);
                }
            }
        }

        public override void UpdateAfterUnMirroringIfInCentreLine()
        {
            if (!IsInCentreLineOrPartlyOrCompletelyOnStarboardSide())
            {
                return;
            }
            // Walking backwards keeps RemoveAt from shifting indexes that have not been visited
            // yet; every limit whose surface is an IGeneralPanel3DTransformed is removed.
            for (int i = OppositeLimits.Count - 1; i >= 0; i--)
            {
                var limit = OppositeLimits[i];

                if (limit.Surface.HasValue && limit.Surface.Value is IGeneralPanel3DTransformed)
                {
                    OppositeLimits.RemoveAt(i);
                }
            }
        }

        protected override void CreateSurface()
        {
            // Uses the first general panel; when reached from BuildGeometryOnePanelAndLimits there
            // is exactly one.
            GeneralPanel generalPanel = GeneralPanels[0];

            // SurfaceObject is in this class, therefore Clear can never be moved to Surface Class
            SurfaceObject.Clear();

            if (!UseReferenceGeneralPanel())
            {
                SetGeometryProperties();
            }

            // Limits must be on SurfaceObject before NodeCylinderBuilder generates curves and
            // limits from it.
            SetGeometryLimits();

            var geometrySegmentsFromConcepts = generalPanel.GetGeometrySegmentsFromConcepts().ToList();
            var splitSurfacesGeneratedSurfaces = new List<SurfaceObject>(
                NodeCylinderBuilder.GenerateSurfaceCurvesAndLimits(SurfaceObject, geometrySegmentsFromConcepts,
                    generalPanel.LocationPlane));

            // SplitSurfaces is appended to here, not cleared.
            SplitSurfaces.AddRange(splitSurfacesGeneratedSurfaces);
            ValidateSnapPanelsAndLogErrors();

            // The main surface and its generated split surfaces are prepared together in one list.
            var powerTransformedSurfaces = new List<SurfaceObject>
            {
                SurfaceObject
            };
            powerTransformedSurfaces.AddRange(splitSurfacesGeneratedSurfaces);

            NodeCylinderBuilder.Prepare(powerTransformedSurfaces);

            // This needs to be done after creating surface (as hull plating seach children surface builder - makes non deep copy ) !!!!!!!!
            SetGeneralPanelCurves();
        }

        protected override void SetGeneralPanelCurves()
        {
            if (GeneralPanels.Count == 0)
            {
                return;
            }

            GeneralPanel generalPanel = GeneralPanels[0];

            // The first curve lying in the general panel's location plane at its location value
            // wins. Otherwise the owner surface's first curve reference is used, and if there is
            // none the panel's curve is left unchanged.
            foreach (var curveReference in Surface.CurveReferences)
            {
                if (curveReference.Curve != null && curveReference.Curve.IsInPlane(generalPanel.LocationPlane, generalPanel.LocationPlaneValue.ValueInMeter))
                {
                    generalPanel.Curve = curveReference.Curve;
                    return;
                }
            }

            if (SurfaceObject.OwnerSurface != null && SurfaceObject.OwnerSurface.CurveReferences.Count > 0)
            {
                generalPanel.Curve = SurfaceObject.OwnerSurface.CurveReferences[0].Curve;
            }
        }

        protected override void BuildGeometrySubTypeSpecific()
        {
            // A panel with no limits, or with any count of general panels other than one, builds
            // nothing here.
            if (GeneralPanels.Count == 1 && OppositeLimits.Count > 0)
            {
                BuildReferencePointGeometry();
                BuildGeometryOnePanelAndLimits();
            }
        }

        protected override void PerformActionSubTypeSpecific()
        {
            CreateSurface();
        }

        protected override void OnDeserializedTypeSpecific_GeneralPanel()
        {
            foreach (var limit in OppositeLimits)
            {
                limit.UpdateRelations();
            }
        }

        public override void UpdateDataFlowRelations()
        {
            base.UpdateDataFlowRelations();

            foreach (var limit in OppositeLimits)
            {
                if (limit.Surface.HasValue)
                {
                    // Both the limiting surface and the coordinate parameter of each limit are
                    // registered as references.
                    AddReference(limit.Surface.Value);
                }

                if (limit.Value != null)
                {
                    AddReference(limit.Value);
                }
            }
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            // Limit surfaces are added as sources of this panel, while coordinate values are not.
            List<ISortableObject> S = base.GetSources().ToList();

            foreach (var limit in OppositeLimits)
            {
                //From XmlIO it could be that the surface is not set, xmlio does not follow the recipe in GetSources
                if (limit.Surface.HasValue)
                {
                    S.Add(limit.Surface.Value);
                }
            }

            return S;
        }

        //Not gonna be used (side effects)
        public override void CreateNewInstanceUndoRedoAction()
        {
        }

        public override bool IsDirectlyLimitedBy(SurfaceConceptBase otherSurface)
        {
            // Only surface limits count, and they are compared by reference to otherSurface.
            return OppositeLimits.Any(s => s.Surface.Value == otherSurface);
        }
    }
}
