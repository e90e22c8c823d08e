/*
 * Keeps a geometry Surface, supplied by each subclass, in step with concept-level settings such as
 * name, function types, watertightness, rule parameters, outside direction and the reference flag;
 * most setters write both the concept field and the matching Surface property. Geometry is rebuilt
 * in one of two ways: BuildGeometry clears it, calls the subclass's BuildGeometryTypeSpecific,
 * starts mesh generation and reports warnings, while the data-flow PerformAction clears it and
 * calls PerformActionTypeSpecific. The split-surface list sits beside the main Surface, and
 * naming, type queries, bounding boxes and meshing walk both of them. ModifyNow stamps
 * LastModified on the concept and on the Surface. Copying, combined-surface lookups, tooltips and
 * import warnings build on the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
using GALDALOR.Commons.SurfaceGeometry.Services;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Contour = GALDALOR.Commons.SurfaceConcepts.Curves.Contour;
using RuleParametersModel = GALDALOR.Commons.SurfaceGeometry.Model.RuleParameters;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Serialized in two ways: [NonSerialized] fields are skipped by binary serialization and
    /// [XmlIgnore] members by XML, so those values are rebuilt lazily or pushed again by
    /// SetProperties and BuildGeometry.
    /// </summary>
    [Serializable]
    public abstract class SurfaceConceptBase : CompositeConcept, IBrowserNodeProvider, ISurfaceConcept,
        IGraphicModelProvider, IGeometryConcept, ISortableObject, IObjectSnappableTo, IConceptTooltipProvider
    {
        /// <summary>
        /// Registered in data flow under ScriptableName + "GraphicsContainer" by
        /// RegisterChildrenInDataFlow and removed again in DeleteChildrenFromDataFlow; the mesh
        /// generator posts updates to it.
        /// </summary>
        [NonSerialized]
        private readonly SurfaceConceptGraphicsContainer _graphicsContainer = new SurfaceConceptGraphicsContainer();
        /// <summary>
        /// Created on first use by SplitSurfaces. It is emptied before every rebuild in both
        /// ClearGeometry and PerformAction, so subclasses refill it while they build.
        /// </summary>
        private List<Surface> _splitSurfaces;

        [NonSerialized]
        private string name;

        private DateTime _lastModified;

        [NonSerialized]
        private SurfacePrepareOptions _prepOptions;

        [NonSerialized]
        private bool _isReferenceSurface;

        public Point3D PointOnSurface { get; set; } = Point3D.Undefined;

        private Reference<SurfaceWizardProperties> _wizardProperties;
        /// <summary>
        /// Stored by BuildGeometryWithoutModifyNow. While it is null,
        /// TriangulatePlanarAndNurbsPatches returns at once, so data-flow rebuilds produce meshes
        /// only after a build has supplied a generator.
        /// </summary>
        protected IGraphicsMeshGenerator _meshGenerator;

        private EnumSurfaceFunctionType _functionType;

        private EnumSurfaceFunctionTypeLevel2 _functionTypeLevel2;

        private RelationalProperty<RuleParametersConcept> _ruleParameters;

        private RelationalProperty<BoolParameter> _isWaterTight;
        /// <summary>
        /// Nesting counter for BeginSuspendBuildGeometry and EndSuspendBuildGeometry. Any positive
        /// value makes BuildGeometry do nothing.
        /// </summary>
        private int buildGeometrySuspensionCounter;
        /// <summary>
        /// Backing fields passed to SetValue by the scripting properties; their getters work the
        /// value out from the function types again rather than returning these fields.
        /// </summary>
        private PositionCodes _positionCode;
        private GirderCodes _girderCode;
        private bool _outerShell;
        protected readonly List<SurfacePlanePatch> _meshCompletedList = new List<SurfacePlanePatch>();
        /// <summary>
        /// A zero vector means no outside direction has been given. SetProperties passes it on to
        /// Surface only when it is longer than the snap tolerance.
        /// </summary>
        private Vector3DS _outside = new Vector3DS(0.0, 0.0, 0.0);

        [XmlIgnore]
        public abstract Surface Surface { get; }

        [XmlIgnore]
        public DateTime LastModified
        {
            get => _lastModified;
            // Writing here also stamps Surface.LastModified, so the concept and its geometry
            // always carry the same timestamp.
            private set
            {
                _lastModified = value;
                Surface.LastModified = _lastModified;
            }
        }

        public void ModifyNow()
        {
            // Uses local time. Every geometry rebuild and every function-type or watertightness
            // change goes through here.
            LastModified = DateTime.Now;
        }

        [XmlIgnore]
        public SurfacePrepareOptions PrepOptions
        {
            // The first read creates the default (8, 8, true, true). Assigning null makes the next
            // read create a fresh default.
            get => _prepOptions ??= new SurfacePrepareOptions(8, 8, true, true);
            set => _prepOptions = value;
        }

        [XmlIgnore]
        public IPanel ScantlingsPanel { get; set; }

        [XmlIgnore]
        public Contour OuterContour { get; set; }

        public string Name
        {
            get => name;
            set
            {
                // Leaving early on an unchanged name avoids renaming every split surface again.
                if (name == value)
                    return;
                name = value;
                Surface.DisplayName = value;
                // Each split surface's display name is built from the new name, its index in the
                // list and its own function types. Reordering SplitSurfaces therefore changes the
                // names.
                for (var i = 0; i < SplitSurfaces.Count; i++)
                {
                    SplitSurfaces[i].DisplayName =
                        ConnectionNodeSurfaceBuilder.GetSplitSurfaceDisplayName(value, i, SplitSurfaces[i].FunctionType,
                            SplitSurfaces[i].FunctionTypeLevel2);
                }

                // Also pushes ScriptableName and Name into the parent-name fields of the main and
                // split surfaces.
                SetParentConceptName();
            }
        }

        public bool IsReferenceSurface
        {
            get => _isReferenceSurface;
            set
            {
                // The concept field goes through SetValue for change notification, while the
                // Surface flag is written every time, even when the value is unchanged.
                SetValue(ref _isReferenceSurface, value, () => IsReferenceSurface);
                Surface.IsReferenceSurface = value;
            }
        }

        public Reference<SurfaceWizardProperties> WizardProperties
        {
            get => _wizardProperties;
            set
            {
                SetReference(ref _wizardProperties, value, () => WizardProperties);
                // Only ever switches the cell-topology flag on. Replacing a single-skin girder
                // wizard with another kind does not clear it.
                if (_wizardProperties.HasValue && _wizardProperties.Value is ISingleSkinGirderWizardProperties)
                {
                    Surface.TreatAsNonWatertightInCellTopology = true;
                }
            }
        }

        public bool ShouldSerializeWizardProperties()
        {
            // XML serialization skips the reference when it points to no object.
            return _wizardProperties.Value != null;
        }
        
        [XmlIgnore]
        public GeometryPartConceptModel ParentPart => this.GetAncestor<GeometryPartConceptModel>(false);

        [XmlIgnore]
        public IDataFlowSource GraphicsContainer => _graphicsContainer;

        protected SurfaceConceptBase()
        {
            // The default watertight value is set inside an initialization scope. Reading
            // IsWaterTight here also creates the parameter for the first time.
            using (new InitializationScope(false, false))
            {
                IsWaterTight.Value = true;
                // Removing the handler before adding it means it is attached at most once, so a
                // change never runs IsWaterTightOnPropertyChanged twice.
                IsWaterTight.PropertyChanged -= IsWaterTightOnPropertyChanged;
                IsWaterTight.PropertyChanged += IsWaterTightOnPropertyChanged;
            }
        }

        /// <summary>
        /// Same initialization as the parameterless constructor, after the base has attached the
        /// concept to its parent with the given name.
        /// </summary>
        protected SurfaceConceptBase(CompositeConcept parent, string name) : base(parent, name)
        {
            using (new InitializationScope(false, false))
            {
                IsWaterTight.Value = true;
                IsWaterTight.PropertyChanged -= IsWaterTightOnPropertyChanged;
                IsWaterTight.PropertyChanged += IsWaterTightOnPropertyChanged;
            }
        }

        private void SetParentConceptName()
        {
            foreach (var surf in SplitSurfaces)
            {
                // Each split surface and the main Surface record the owning concept's scriptable
                // name and display name. UpdateCompartmentTopologyNames later matches surfaces by
                // that scriptable name.
                surf.ParentConceptScriptableName = ScriptableName;
                surf.ParentConceptName = Name;
            }

            Surface.ParentConceptScriptableName = ScriptableName;
            Surface.ParentConceptName = Name;
        }

        /// <summary>
        /// Sealed so the order stays fixed: base deserialization, then repair of the wizard
        /// reference, then migration of old function-type values, and finally the subclass hook.
        /// </summary>
        protected sealed override void OnDeserialized()
        {
            base.OnDeserialized();

            // See Sim-52415. If WizardProperties are set to a "null" value in versions of Nauticus
            // prior to 2.4.0, that we must migrate, these values will "serialize" to an all-zeroes
            // GUID. When these are deserialized, the ResolveReference-method doesn't know what
            // WizardProperties parents the is looking for, and might fetch the wrong object in case
            // there are multiple WizardProperties. For this reason, we explicitly check if
            // WizardProperties are "null", and then search for a more likely source to resolve from.
            if (_wizardProperties.Value == null && _wizardProperties.Id != Guid.Empty)
            {
                // Uses the owning part's wizard-property list as the candidates to resolve from.
                // If there is no such ancestor part, null is passed.
                var wizardPropList = this.GetAncestor<GeometryPartConceptModel>(false)?.SurfaceWizardProperties;
                ResolveReference(ref _wizardProperties, wizardPropList, master => WizardProperties = master);
            }

            // Old function-type values are replaced with their current equivalents directly in the
            // field, so no change notification or ModifyNow is raised.
            if (EnumSurfaceFunctionTypeHelper.ShouldBeMigratedToNewValue(_functionType, out var newType))
            {
                _functionType = newType;
            }

            OnDeserializedTypeSpecific();
        }

        protected virtual void OnDeserializedTypeSpecific()
        {
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Drops the graphic model when the concept leaves its parent.
            GraphicModel = null;
        }

        public void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete,
            List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis,
            out bool updateTargets)
        {
            // Only surface concepts are passed on to the overridable handler. Deleting any other
            // geometry concept leaves this surface alone, with both outputs false.
            switch (geometryConceptToDelete)
            {
                case SurfaceConceptBase surface:
                    OnDeletingReferencedSurface(surface, combinedTargetsOfSurfaceToDelete, keepShape, out deleteThis,
                        out updateTargets);
                    break;
                default:
                    deleteThis = false;
                    updateTargets = false;
                    break;
            }
        }

        internal virtual void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete,
            List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis,
            out bool updateTargets)
        {
            // By default a surface neither deletes itself nor updates its targets when a
            // referenced surface is deleted; subclasses override this.
            deleteThis = false;
            updateTargets = false;
        }

        /// <summary>
        /// Copies every concept-level setting onto Surface in one pass. It runs after copying and
        /// when watertightness arrives through data flow, and it does not rebuild geometry.
        /// </summary>
        public virtual void SetProperties()
        {
            // Squared length is compared with squared snap tolerance. A zero or tiny vector leaves
            // Surface.Outside as it was.
            if (Outside.LengthSquared > Tolerance.SnapSquared)
            {
                Surface.Outside = Outside;
            }

            Surface.FunctionType = FunctionType;
            Surface.FunctionTypeLevel2 = FunctionTypeLevel2;
            Surface.IsWaterTight = IsWaterTight.Value;
            Surface.DisplayName = Name;
            Surface.IsReferenceSurface = IsReferenceSurface;
            // Surface receives its own model copy of the rule parameters rather than the concept
            // object.
            Surface.RuleParameters = RuleParametersModel.CopyFrom(RuleParameters);

            if (WizardProperties.HasValue)
            {
                if (WizardProperties.Value is ISingleSkinGirderWizardProperties)
                {
                    Surface.TreatAsNonWatertightInCellTopology = true;
                }
            }
        }

        public bool IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(double? tolerance = null)
        {
            return Surface.IsInCentreLineOrPartlyOnStarboardSide(tolerance);
        }

        public bool IsSurfacePartlyOfType(EnumSurfaceFunctionType type,
            EnumSurfaceFunctionTypeLevel2 type2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
        {
            // True when any one of three type pairs matches both type and type2: the concept's
            // own, the Surface's, or that of any split surface. Because type2 defaults to
            // UNDEFINED, passing only a type matches only entries whose level-2 type is undefined.
            if ((!FunctionType.Equals(type) || !FunctionTypeLevel2.Equals(type2)) &&
                (!Surface.FunctionType.Equals(type) || !Surface.FunctionTypeLevel2.Equals(type2)) &&
                !SplitSurfaces.Any(y => y.FunctionType.Equals(type) && y.FunctionTypeLevel2.Equals(type2)))
            {
                return false;
            }

            return true;
        }

        public bool IsSurfacePartlyOfTypeLevel2(EnumSurfaceFunctionTypeLevel2 type2)
        {
            // Same three-way check, using only the level-2 type.
            if (!FunctionTypeLevel2.Equals(type2) && !Surface.FunctionTypeLevel2.Equals(type2) &&
                !SplitSurfaces.Any(y => y.FunctionTypeLevel2.Equals(type2)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only for surfaces with no level-2 type whose main type is outer shell, girder,
        /// bracket or dummy panel.
        /// </summary>
        [XmlIgnore]
        public bool CannotExplode => FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED &&
            (FunctionType == EnumSurfaceFunctionType.OUTERSHELL ||
                FunctionType == EnumSurfaceFunctionType.Girder ||
                FunctionType == EnumSurfaceFunctionType.Bracket ||
                FunctionType == EnumSurfaceFunctionType.DUMMY_PANEL);

        public bool IsSurfacePurelyOfTypes(List<EnumSurfaceFunctionType> types)
        {
            // True if the concept's type is in the list, or the Surface's type is, or there is at
            // least one split surface and every split type is in the list. For example, with types
            // {A}, a concept and Surface of type B and splits A, A gives true, and splits A, B
            // gives false. With no splits the third test stays false.
            var surfaceInMainPart = types.Any(f => FunctionType.Equals(f));
            var surfaceInSplitPart = types.Any(f => Surface.FunctionType.Equals(f));
            var surfaceSplitPartsDoNotHaveOtherTypes = false;
            if (SplitSurfaces.Count > 0)
            {
                surfaceSplitPartsDoNotHaveOtherTypes = true;
                foreach (var surface in SplitSurfaces)
                {
                    var surfaceInSplitPartsHasOtherTypes = types.Any(f => surface.FunctionType.Equals(f));
                    if (!surfaceInSplitPartsHasOtherTypes)
                    {
                        surfaceSplitPartsDoNotHaveOtherTypes = false;
                    }
                }
            }

            return surfaceInMainPart || surfaceInSplitPart || surfaceSplitPartsDoNotHaveOtherTypes;
        }

        public bool ThisOrSplitSurfaceHasGirderCode()
        {
            // Any defined level-2 type counts as a girder code, on the concept, its Surface or any
            // split surface.
            if (FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED ||
                Surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                return true;
            }

            return SplitSurfaces.Any(s => s.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED);
        }

        public BoundingBox GetBoundingBox(EnumSurfaceFunctionType type = EnumSurfaceFunctionType.UNDEFINED)
        {
            // UNDEFINED, or a type equal to the main Surface's type, returns the whole Surface
            // box. Otherwise the box is the union of the split surfaces of that type.
            if (Surface.FunctionType == type || type == EnumSurfaceFunctionType.UNDEFINED)
                return Surface.GetBoundingBox();

            var bbox = new BoundingBox();
            // Reset is called before the Update calls so that the union starts from an empty box.
            // If no split matches, the reset box is returned as it is.
            bbox.Reset();
            foreach (var splitSurface in SplitSurfaces)
                if (splitSurface.FunctionType == type)
                    bbox.Update(splitSurface.GetBoundingBox());
            return bbox;
        }

        protected virtual void UpdateDataFlowRelationsTypeSpecific()
        {
        }

        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();
            // Registers only while no entry exists, so calling this again does not register a
            // second container.
            if (_graphicsContainer.DataFlowEntry == null)
            {
                DataFlowService.Service?.Register("Geometry", String.Concat(ScriptableName, "GraphicsContainer"), _graphicsContainer);
            }
        }

        public override void UpdateDataFlowRelations()
        {
            // Base relations are updated first, then references are added on the scantlings panel
            // entry, the graphics container, the subclass relations and the parent part's geometry
            // container. Missing panels or parts are skipped.
            base.UpdateDataFlowRelations();
            ScantlingsPanel?.DataFlowEntry?.AddReference(this);
            _graphicsContainer.AddReference(this);
            UpdateDataFlowRelationsTypeSpecific();
            ParentPart?.GeometryContainer.AddReference(this);
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();
            // Removes the same container that RegisterChildrenInDataFlow added.
            WorkspaceObject.DeleteFromDataFlow(GraphicsContainer);
        }

        public sealed override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // A change to IsWaterTight only pushes properties when it is the only source; it is
            // not a rebuild trigger. For example, [IsWaterTight] calls SetProperties and returns,
            // while [IsWaterTight, curve] calls SetProperties and then rebuilds fully.
            foreach (var source in sourceArray)
            {
                if (ReferenceEquals(IsWaterTight, source))
                {
                    SetProperties();
                    if (sourceArray.Length == 1)
                        return;
                }
            }

            // Old geometry is cleared before the subclass rebuilds. Unlike ClearGeometry, this
            // path leaves _meshCompletedList untouched.
            SplitSurfaces.Clear();
            Surface.Clear();

            PerformActionTypeSpecific(sourceArray);
            // Mesh generation is started but not awaited, so naming and ModifyNow run before the
            // meshes are finished.
            TriangulatePlanarAndNurbsPatches();
            SetParentConceptName();
            ModifyNow();
        }

        protected abstract void BuildGeometryTypeSpecific();

        protected abstract void PerformActionTypeSpecific(IDataFlowSource[] sourceArray);

        public abstract IEnumerable<ISortableObject> GetSources();

        public virtual IBrowserNode GetBrowserNode()
        {
            // The browser node points to the nearest GeometryPartConcept ancestor and uses a fixed
            // blank icon.
            var part = this.GetAncestor<GeometryPartConcept>(false);
            return new BrowserNode
            {
                Name = Name,
                Object = this,
                WorkspaceItem = part,
                ImageUri =
                    @"pack://application:,,,/GALDALOR.Commons.SurfaceConcepts;component/ResourceFolder/Images/blank.png"
            };
        }

        public virtual List<Surface> GetSurfacesForScantlings()
        {
            // By default scantlings use only the main Surface. Subclasses may return other
            // surfaces.
            return new List<Surface> { Surface };
        }

        public bool CanAddScantlings()
        {
            // Scantlings are allowed only on a surface that is not an owner, not a reference
            // surface, not an unbounded plane, not a combination containing infinite planes, and
            // not a part of any combined surface.
            return !IsOwner && !IsReferenceSurface && !Surface.IsUnboundedPlane() &&
                   !Surface.IsCombinedAndHasInfinitePlanes() && !GetCombinedTargets().Any();
        }

        public void CopyBasePropertiesFrom(SurfaceConceptBase originalSurface, TransformationInfo transInfo)
        {
            // Outside is transformed as a relative vector, so it follows the rotation or mirroring
            // in transInfo. RuleParameters passes the original's concept object itself rather than
            // a copy.
            Outside = transInfo.TransformRelativeVector(originalSurface.Outside);
            FunctionType = originalSurface.FunctionType;
            FunctionTypeLevel2 = originalSurface.FunctionTypeLevel2;
            IsWaterTight.Value = originalSurface.IsWaterTight.Value;
            IsReferenceSurface = originalSurface.IsReferenceSurface;
            RuleParameters = originalSurface.RuleParameters;
        }

        public SurfaceConceptBase CreateCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null,
            ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            // The base CreateConceptCopy returns null, so only subclasses that override it produce
            // copies.
            var copiedSurface = CreateConceptCopy(part, suggestedNewScriptableName, mapping, transInfo);
            if (copiedSurface == null)
                return null;

            using (new InitializationScope(false, false))
            {
                // Base properties are copied inside an initialization scope. SetProperties then
                // pushes them onto the new Surface before its geometry is copied from this one.
                copiedSurface.CopyBasePropertiesFrom(this, transInfo);
            }

            copiedSurface.SetProperties();
            copiedSurface.Surface.CopyFrom(Surface, transInfo, mapping); // Copy SurfaceGeometry Surface
            // Records that this Surface maps to the copy's Surface, for callers that resolve
            // references through the mapping.
            mapping?.AddNewMapping(Surface, copiedSurface.Surface); // Add SurfaceGeometry Surface mapping
            return copiedSurface;
        }

        /// <summary>
        /// Always produces a plain SurfaceConcept with a through-curves definition. That definition
        /// is built from fresh copies of every curve this Surface references, with limit and seam
        /// names removed.
        /// </summary>
        public SurfaceConcept CreateFlattenedCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null,
            ICopyMappings mapping = null, TransformationInfo transInfo = null, bool extendAtOuterShell = false)
        {
            if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
            {
                // A blank or missing name falls back to this concept's own scriptable name.
                suggestedNewScriptableName = ScriptableName;
            }

            var copiedSurface = part.CreateSurfaceConcept(suggestedNewScriptableName);

            if (copiedSurface == null)
                return null;

            var copiedCurves = new List<Curve>();
            ThroughCurvesSurfaceDefinition copiedSurfaceDefinition;
            using (new InitializationScope(false, false))
            {
                copiedSurface.CopyBasePropertiesFrom(this, transInfo);

                copiedSurfaceDefinition = new ThroughCurvesSurfaceDefinition();
                copiedSurface.Definition = copiedSurfaceDefinition; // Create definition

                var curveCopyMapping = new CopyMapping();
                foreach (var curveReference in Surface.CurveReferences)
                {
                    var refCurve = curveReference.Curve;
                    // Each referenced curve is copied and transformed, keeping its name but none
                    // of its limit or seam links.
                    var curve = new Curve();
                    curve.CopyFrom(refCurve, transInfo);

                    curve.Name = refCurve.Name;
                    curve.LimitNames.Clear();
                    curve.SeamNames.Clear();

                    copiedCurves.Add(curve);
                    curveCopyMapping.AddNewMapping(refCurve, curve); // Add Curve mapping for copy
                }
            }

            // Curve concepts are created outside the initialization scope, each named after its
            // curve with "_Copy" appended, and then added to the new definition.
            foreach (var curve in copiedCurves)
            {
                var curveConcept = part.CreateCurveConcept($"{curve.Name}_Copy");
                curveConcept.SetFromCurve(curve, false);
                copiedSurfaceDefinition.Curves.Add(curveConcept);
            }

            mapping?.AddNewMapping(Surface, copiedSurface.Surface); // Add SurfaceGeometry Surface mapping

            // Build goemetry for new concept
            copiedSurface.BuildGeometry(GeometryAsyncService.Service);

            return copiedSurface;
        }

        /// <summary>
        /// A simple helper method to determine if a given IntersectionEntry belongs to a surface on the
        /// outer shell.
        /// </summary>
        /// <param name="curve">The curve that the IntersectionEntry relates to</param>
        /// <returns>A boolean indicating if the curve belongs to a surface on the outer shell</returns>
        private static bool IsCurveOnOuterShell(Curve curve)
        {
            return curve?.IntersectionEntries?.Any(e => e.Face?.Surface?.FunctionType == EnumSurfaceFunctionType.OUTERSHELL && e.Face?.Surface.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED) ?? false;
        }

        /// <summary>
        /// Returns the point `distance` beyond endPoint along the line from startPoint, using
        /// factor (distance + d) / d, where d is the distance between the two points. For example,
        /// start (0,0,0), end (2,0,0) and distance 1 give d = 2, factor 1.5 and the point (3,0,0).
        /// A negative distance pulls the point back toward the start. Points closer together than
        /// the snap tolerance return startPoint.
        /// </summary>
        public static Point3D ExtendTwoPointsByDistance(Point3D startPoint, Point3D endPoint, double distance)
        {
            var dist = startPoint.DistanceTo(endPoint);
            if (dist < Tolerance.Snap)
            {
                return startPoint;
            }

            var factor = (distance + dist) / dist;
            var x1 = startPoint.X;
            var y1 = startPoint.Y;
            var z1 = startPoint.Z;
            var x2 = endPoint.X;
            var y2 = endPoint.Y;
            var z2 = endPoint.Z;

            var x = factor * (x2 - x1) + x1;
            var y = factor * (y2 - y1) + y1;
            var z = factor * (z2 - z1) + z1;

            return new Point3D(x, y, z);
        }

        protected virtual SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part,
            string suggestedNewScriptableName = null, ICopyMappings mapping = null,
            TransformationInfo transInfo = null)
        {
            // The base class cannot copy itself, so CreateCopy returns null for it.
            return null;
        }

        public virtual SurfaceConceptBase Mirror()
        {
            // Mirroring and transform lookup are handled by the parent part. They give null when
            // the parent is not a GeometryPartConceptModel.
            return (this.GetParent() as GeometryPartConceptModel)?.Mirror(this);
        }

        public SurfaceConceptBase FindTransformedSurface()
        {
            return (this.GetParent() as GeometryPartConceptModel)?.FindTransformedSurface(this);
        }

        public SurfaceConceptBase FindReflectedSurface()
        {
            // Reflection lookup is the same as the general transform lookup.
            return FindTransformedSurface();
        }

        public virtual bool IsTransformed()
        {
            return false;
        }

        public virtual bool CanBeReflected(double? tolerance = null)
        {
            // A surface can be reflected only when it is neither in the centre line nor partly on
            // the starboard side.
            return !IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(tolerance);
        }

        public virtual bool IsDirectlyLimitedBy(SurfaceConceptBase otherSurface)
        {
            return false;
        }

        public void AddPanelWarnings()
        {
            // Every message reported below carries this external reference, which is null when
            // there is no panel or its reference is not an ExternalReference.
            var panelExternalReference = ScantlingsPanel?.GetExternalReference() as ExternalReference;

            //Warning in split surface
            foreach (var split in SplitSurfaces)
            {
                foreach (var error in split.Messages)
                {
                    // Messages recorded under another name are printed to the console and then
                    // relabelled with the current name.
                    if (error.ObjectName != Name)
                    {
                        Console.WriteLine(@"Error on surface. Original name: " + error.ObjectName + @", Current name: " +
                                          Name);
                    }

                    error.ObjectName = Name;
                    error.ExternalReference = panelExternalReference;
                    error.LogError();

                    // During import each split-surface message also becomes an import warning with
                    // two-level surface-error category.
                    if (ImportOptions.IsImporting)
                    {
                        ParentPart.AddImportWarning(new SurfaceWarning(this, new List<object>(), panelExternalReference,
                            error.GetDetailedErrorMessage(), true, Name, EnumImportWarningCategory.SurfaceErrorTwoLevels));
                    }
                }

                // Split-surface messages are cleared once reported. Main Surface messages are
                // logged below but left in place.
                split.Messages.Clear();
            }

            //Warning in this surface
            foreach (var error in Surface.Messages)
            {
                if (error.ObjectName != Name)
                {
                    Console.WriteLine(@"Error on surface. Original name: " + error.ObjectName + @", Current name: " +
                                      Name);
                }

                // A new visited list is made for each message, so each root search starts afresh.
                var rootObjectsChecked = new List<SurfaceConceptBase>();
                error.ObjectName = Name;
                error.ExternalReference = panelExternalReference;
                error.LogError();

                // Only surface objects have owner limits. For them the chain of limits is searched
                // for the deepest surface that also carries messages, and an extra warning names
                // that root.
                if (this is SurfaceObjectConcept surfaceObject)
                {
                    //Recursively look for errors in root object
                    var deepestLevelFound = 0;
                    var rootObject =
                        GetRootObjectWithLimitErrorMessageRecursive(surfaceObject, rootObjectsChecked, 0, ref deepestLevelFound);

                    if (rootObject != null)
                    {
                        if (rootObject.Surface.HasValue)
                        {
                            //Inform on root object causing this reflected surface to be wrongly placed
                            var geomError = GeometryError.CreateWarning("Surface warning", "Root object causing previous warning for:", Name);
                            geomError.ExternalReference = rootObject.Surface.Value.ScantlingsPanel?.GetExternalReference() as ExternalReference;
                            geomError.LogError();
                            if (ImportOptions.IsImporting)
                            {
                                ParentPart.AddImportWarning(new SurfaceWarning(rootObject.Surface.Value,
                                    new List<object>(), geomError.ExternalReference, geomError.GetDetailedErrorMessage(),
                                    true, rootObject.Surface.Value.Name, EnumImportWarningCategory.SurfaceWarning));
                            }
                        }
                    }
                }
            }

            //Warning in this surface, but really a warning for the panel, since no split surface are selected for a panel
            if (ImportOptions.IsImporting)
            {
                if (Surface.ErrorInfoList != null)
                {
                    // A snapshot is taken because handled entries are removed from the live list
                    // during the loop. Entries of any other error type stay in
                    // Surface.ErrorInfoList.
                    foreach (var errorInfo in Surface.ErrorInfoList.ToList())
                    {
                        if (errorInfo.ErrorType == ErrorInfoType.SurfaceNormal)
                        {
                            ParentPart.AddImportWarning(new SurfaceWarning(this, errorInfo.RelatedObjects,
                                panelExternalReference, errorInfo.Description, true, Name,
                                EnumImportWarningCategory.SurfaceWarning));
                            Surface.ErrorInfoList.Remove(errorInfo);
                        }
                        else if (errorInfo.ErrorType == ErrorInfoType.SurfaceNormalWithDetails)
                        {
                            ParentPart.AddImportWarning(new SurfaceWarning(this, errorInfo.RelatedObjects,
                                panelExternalReference, errorInfo.Description, true, Name,
                                EnumImportWarningCategory.SurfaceErrorTwoLevels));
                            Surface.ErrorInfoList.Remove(errorInfo);
                        }
                        else if (errorInfo.ErrorType == ErrorInfoType.EdgeLoop)
                        {
                            ParentPart.AddImportWarning(new EdgeLoopWarning(this, errorInfo.RelatedObjects,
                                panelExternalReference, errorInfo.Description, null, true, Name,
                                EnumImportWarningCategory.EdgeLoopWarning));
                            Surface.ErrorInfoList.Remove(errorInfo);
                        }
                    }
                }

                // Face-level edge-loop errors are reported with the face itself and its name, then
                // removed from that face's list.
                foreach (var face in Surface.Faces)
                {
                    if (face.ErrorInfoList != null)
                    {
                        foreach (var errorInfo in face.ErrorInfoList.ToList())
                        {
                            if (errorInfo.ErrorType == ErrorInfoType.EdgeLoop)
                            {
                                ParentPart.AddImportWarning(new EdgeLoopWarning(this, errorInfo.RelatedObjects,
                                    panelExternalReference, errorInfo.Description, face, true, face.Name,
                                    EnumImportWarningCategory.EdgeLoopWarning));
                                face.ErrorInfoList.Remove(errorInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursive algorithm to check if this surface has root objects that did cause a warning.
        /// </summary>
        private SurfaceLimitConcept GetRootObjectWithLimitErrorMessageRecursive(SurfaceObjectConcept currentObject,
            List<SurfaceConceptBase> checkedRootObjects, int currentLevel, ref int deepestLevelFound)
        {
            // Depth beyond 1000 returns null. Together with the visited list, which stops each
            // limit surface being entered twice, this bounds the walk on cyclic limit chains.
            currentLevel++;
            if (currentLevel > 1000)
            {
	            return null;
            }

            SurfaceLimitConcept deepestLimitLevel = null;

            // Only owner-limits definitions contribute limits. Any other definition ends the walk
            // here with null.
            if (currentObject.Definition is OwnerLimitsSurfaceObjectDefinition ownerDefinition)
            {
                foreach (var limit in ownerDefinition.SurfaceLimits)
                {
                    if (limit.Surface.HasValue)
                    {
                        if (!checkedRootObjects.Contains(limit.Surface.Value))
                        {
                            checkedRootObjects.Add(limit.Surface.Value);
                            // Only limits whose geometry has messages count, and the walk goes
                            // deeper only through those limits.
                            if (limit.Surface.Value.Surface.Messages.Count > 0)
                            {
                                // A hit replaces the current one only when it is deeper than any
                                // found so far in the whole search. For example, if a level-1
                                // limit L1 has messages and its own limit L2 at level 2 does too,
                                // the deepest level becomes 2 and L2 is returned.
                                if (currentLevel > deepestLevelFound)
                                {
                                    deepestLevelFound = currentLevel;
                                    deepestLimitLevel = limit;
                                }

                                if (limit.Surface.Value is SurfaceObjectConcept limitSurfaceObject)
                                {

                                    var deepestLimitLevel1 = GetRootObjectWithLimitErrorMessageRecursive(limitSurfaceObject, checkedRootObjects, currentLevel, ref deepestLevelFound);
                                    if (deepestLimitLevel1 != null)
                                    {
                                        // A non-null result from deeper in the chain overrides the
                                        // limit chosen at this level.
                                        deepestLimitLevel = deepestLimitLevel1;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return deepestLimitLevel;
        }

        public void UpdateCompartmentTopologyNames()
        {
            // ParentPart is dereferenced without a null check, so a part is required. Surfaces in
            // the room arrangement whose recorded scriptable name matches this concept take its
            // current name.
            var topologyParent = ParentPart.GetGeometryPart();
            if (topologyParent?.RoomArrangement?.GeometryPart != null)
            {
                var surfaces = topologyParent.RoomArrangement.GeometryPart.Surfaces;
                foreach (var surface in surfaces)
                {
                    if (surface.ParentConceptScriptableName == ScriptableName)
                    {
                        surface.ParentConceptName = Name;
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the faces of the main Surface and of every split surface. NURBS patches go first
        /// and plane patches after, then the mesh is awaited and posted to the graphics container.
        /// A failure in AddUpdate is logged, but one thrown by CreateGraphicsMeshAsync is not
        /// caught here. As async void, callers continue as soon as the first await starts.
        /// </summary>
        private async void TriangulatePlanarAndNurbsPatches()
        {
            if (_meshGenerator == null)
                return;

            // Owner surfaces produce no mesh while the display options hide owner surfaces.
            if (IsOwner && !DisplayOptions.ShowOwnerSurfaces)
                return;

            var patches = new List<SurfacePatch>();
            var nurbsPatches = new List<SurfacePatch>();

            foreach (var item in Surface.Faces)
            {
                if (item.Geometry is SurfacePlanePatch patch)
                {
                    patches.Add(patch);
                }
                else
                {
                    // Faces of any other geometry type are not meshed.
                    if (item.Geometry is SurfaceTrimmedPatch nurbsPatch)
                    {
                        nurbsPatches.Add(nurbsPatch);
                    }
                }
            }

            foreach (var surface in SplitSurfaces)
            {
                foreach (var item in surface.Faces)
                {
                    if (item.Geometry is SurfacePlanePatch patch)
                    {
                        patches.Add(patch);
                    }
                    else
                    {
                        if (item.Geometry is SurfaceTrimmedPatch nurbsPatch)
                        {
                            nurbsPatches.Add(nurbsPatch);
                        }
                    }
                }
            }

            var result = nurbsPatches.Concat(patches).ToList();
            if (result.Count > 0)
            {
               await _meshGenerator.CreateGraphicsMeshAsync(result);
                try
                {
                    _meshGenerator.AddUpdate(GraphicsContainer);
                }
                catch (Exception)
                {
                    LogService.WarningMessage(Constants.LogServiceModellingCategory,
                        $"Failed to update graphics mesh for surface {Name}: An unexpected error occured.");
                }
            }
        }

        public void BuildGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            // While suspended, the call is dropped completely, so neither the rebuild nor
            // ModifyNow runs.
            if (IsBuildGeometrySuspended)
                return;

            BuildGeometryWithoutModifyNow(meshGenerator, options);

            ModifyNow();
        }

        // With option to suspend ModidyNow such that other surfaces that are to be modified will not execute ModifyNow
        public void BuildGeometryWithoutModifyNow(IGraphicsMeshGenerator meshGenerator,
            BuildGeometryOptions options = null)
        {
            // Any exception during the build is logged as a warning and, when errors are logged
            // immediately during import, recorded as an import warning. It is never rethrown, so
            // callers cannot tell the build failed.
            try
            {
                _meshGenerator = meshGenerator;
                // Prepare options are applied before clearing, so the subclass build sees them.
                SetPrepareOptions(options);

                ClearGeometry();

                // Resource imports count each surface before and after the build and add its face
                // count. Other imports count it afterward and update the progress display.
                if (ImportOptions.IsResourceImporting)
                {
                    ImportOptions.PreCountSurface += 1;
                }

                BuildGeometryTypeSpecific();

                if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
                {
                    ImportOptions.UpdateProgress("Reading Geometry", "");
                    ImportOptions.PostCountSurface += 1;
                }

                if (ImportOptions.IsResourceImporting)
                {
                    ImportOptions.PostCountSurface += 1;
                    ImportOptions.PostCountSurfacePatch += Surface.Faces.Count;
                }

                TriangulatePlanarAndNurbsPatches();
                SetParentConceptName();

                // Null options means warnings are reported straight away. Callers that pass
                // options with LogErrorsImmediately false must call AddPanelWarnings themselves.
                if (options == null || options.LogErrorsImmediately)
                {
                    AddPanelWarnings();
                }
            }
            catch (Exception exception)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    $"Failed to create geometry on surface {Name}: An unexpected error occured.", exception);

                if (options == null || options.LogErrorsImmediately)
                {
                    if (ImportOptions.IsImporting)
                    {
                        var panelExternalReference = ScantlingsPanel?.GetExternalReference() as ExternalReference;
                        ParentPart.AddImportWarning(new SurfaceWarning(this, null, panelExternalReference,
                            $"Failed to create geometry on surface {Name}", true, Name,
                            EnumImportWarningCategory.SurfaceError));
                    }
                }
            }
        }

        private void SetPrepareOptions(BuildGeometryOptions options)
        {
            // When options already exist, they are given to Surface, replacing its own. Otherwise
            // the default is created only if build options were passed, and the flag is also set
            // on Surface's existing prepare options. With neither, nothing changes.
            if (_prepOptions != null)
            {
                if (options != null)
                {
                    _prepOptions.AdjustFreeEdgeLimitCurves = options.AdjustFreeEdgeLimitCurves;
                }

                Surface.PrepareOptions = _prepOptions;
            }
            else
            {
                if (options != null)
                {
                    PrepOptions.AdjustFreeEdgeLimitCurves = options.AdjustFreeEdgeLimitCurves;
                    Surface.PrepareOptions.AdjustFreeEdgeLimitCurves = options.AdjustFreeEdgeLimitCurves;
                }
            }
        }

        public void BuildGeometry()
        {
            // Passes a null mesh generator, so this build clears the stored generator and produces
            // no meshes.
            BuildGeometry(null);
        }

        protected virtual void ClearGeometry()
        {
            // Completed patches, split surfaces and the main Surface are all emptied. Subclasses
            // overriding this decide whether that base reset still happens.
            _meshCompletedList.Clear();
            SplitSurfaces.Clear();
            Surface.Clear();
        }

        [XmlIgnore]
        public List<Surface> SplitSurfaces => _splitSurfaces ??= new List<Surface>();

        public EnumSurfaceFunctionType FunctionType
        {
            get => _functionType;
            set
            {
                bool changed = false;
                // The concept field and Surface are compared on their own, so a Surface that has
                // drifted out of step is still corrected when the concept value is unchanged.
                if (value != FunctionType)
                {
                    SetValue(ref _functionType, value, () => FunctionType);
                    changed = true;
                }

                if (Surface.FunctionType != value)
                {
                    Surface.FunctionType = value;
                    changed = true;
                }

                if (changed)
                {
                    ModifyNow();

                    // If the new type cannot use the machinery-casing flag, the flag is switched
                    // off and Surface receives a fresh copy of the rule parameters.
                    if (RuleParameters != null && RuleParameters.IsExposedPartOfMachineryCasing && !CanUseIsExposedPartOfMachineryCasing)
                    {
                        RuleParameters.IsExposedPartOfMachineryCasing = false;
                        Surface.RuleParameters = RuleParametersModel.CopyFrom(RuleParameters);
                    }
                }
            }
        }

        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2
        {
            get => _functionTypeLevel2;
            set
            {
                bool changed = false;
                if (value != FunctionTypeLevel2)
                {
                    // ModifyNow runs when either the concept field or the Surface value actually
                    // changed.
                    SetValue(ref _functionTypeLevel2, value, () => FunctionTypeLevel2);
                    changed = true;
                }

                if (Surface.FunctionTypeLevel2 != value)
                {
                    Surface.FunctionTypeLevel2 = value;
                    changed = true;
                }

                if (changed)
                {
                    ModifyNow();
                }
            }
        }
        
        public RuleParametersConcept RuleParameters
        {
            // Null until a value is assigned.
            get => _ruleParameters?.Value;
            set
            {
                // Each assignment wraps the given object in a new relational property and gives
                // Surface a model copy of it.
                _ruleParameters = new RelationalProperty<RuleParametersConcept>(this, nameof(RuleParameters), () => value);
                Surface.RuleParameters = RuleParametersModel.CopyFrom(_ruleParameters.Value);
            }
        }

        public bool ShouldSerializeRuleParameters()
        {
            // Rule parameters are written only when they exist and report that they need
            // serializing.
            return RuleParameters?.ShouldSerialize() ?? false;
        }

        [XmlIgnore]
        public bool CanUseIsExposedPartOfMachineryCasing
        {
            get
            {
                return FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED && (FunctionType == EnumSurfaceFunctionType.CASING ||
                        FunctionType == EnumSurfaceFunctionType.CASING ||
                        FunctionType == EnumSurfaceFunctionType.CASING ||
                        FunctionType == EnumSurfaceFunctionType.CASING ||
                        FunctionType == EnumSurfaceFunctionType.CASING ||
                        FunctionType == EnumSurfaceFunctionType.PLATFORM);
            }
        }

        public bool IsOuterShell()
        {
            // Outer-shell status is decided by the helper from both function types.
            return EnumSurfaceFunctionTypeHelper.IsOuterShell(FunctionType, FunctionTypeLevel2);
        }

        [ScriptingVisible]
        public BoolParameter IsWaterTight => (_isWaterTight ??=
            new RelationalProperty<BoolParameter>(this, nameof(IsWaterTight), CreateParameterWithoutDataFlowNotifyGeometryChanges<BoolParameter>)).Value;

        public string IsWaterTightExpression
        {
            get => IsWaterTight.Expression;
            set
            {
                // The cast throws if the parameter is not a ParameterWithScriptingExpression.
                var expressionParam = (ParameterWithScriptingExpression)IsWaterTight;
                expressionParam.Expression = value;
            }
        }

        private void IsWaterTightOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to extended change args whose old and new values are different objects.
            // It then updates Surface and stamps both this concept and its parent part.
            if (e is PropertyChangedEventArgsEx args && !ReferenceEquals(args.NewValue, args.OldValue))
            {
                Surface.IsWaterTight = IsWaterTight.Value;
                ModifyNow();
                if (ParentPart != null)
                {
                    ParentPart.LastModified = System.DateTime.Now;
                }
            }
        }

        [XmlIgnore]
        public IEnumerable<IRelationalObject> UsedAsOwnerBy => GetReferrers().Where(r => r != null).OfType<OwnerLimitsSurfaceObjectDefinition>().Where(def => def.GetAncestor<IGeometryPartConcept>(false) != null);

        [XmlIgnore]
        public bool IsOwner => UsedAsOwnerBy.ToList().Count > 0;

        [XmlIgnore]
        public virtual bool IncludeInGraphics => !IsOwner || DisplayOptions.ShowOwnerSurfaces;

        public Vector3DS Outside
        {
            get => _outside;
            set
            {
                // Besides change notification, the vector is passed to Surface.SetOutside and
                // NotifyChanged is raised.
                SetValue(ref _outside, value, () => Outside);
                Surface.SetOutside(value);
                NotifyChanged();
            }
        }

        public bool IsOutsideDefined()
        {
            // Compares squared length with Tolerance.Default.
            return Outside.LengthSquared > Tolerance.Default;
        }

        [XmlIgnore]
        public Model GraphicModel { get; set; }

        public bool IsBuildGeometrySuspended => buildGeometrySuspensionCounter > 0;

        public void BeginSuspendBuildGeometry()
        {
            // Calls nest, so every Begin needs a matching End before builds resume. Interlocked
            // keeps the count correct when these are called from several threads.
            Interlocked.Add(ref buildGeometrySuspensionCounter, 1);
        }

        public void EndSuspendBuildGeometry()
        {
            Interlocked.Add(ref buildGeometrySuspensionCounter, -1);
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }

        public IEnumerable<SurfaceConceptBase> GetCombinedTargets()
        {
            // Combined surfaces that take this surface as one of their inputs.
            return this.GetSurfaceTargets().Where(s => s.IsCombined());
        }

        public bool IsCombined()
        {
            return IsCombined(out CombineSurfacesSurfaceDefinition _);
        }

        public bool IsCombined(out List<SurfaceConceptBase> subSurfaces)
        {
            if (IsCombined(out CombineSurfacesSurfaceDefinition surfDef))
            {
                // Sub-surfaces are the concepts that the combine definition's entries resolve to.
                subSurfaces = surfDef.Surfaces.Select(s => s.Surface.Value).ToList();
                return true;
            }

            subSurfaces = null;
            return false;
        }

        public virtual bool IsCombined(out CombineSurfacesSurfaceDefinition surfaceDefinition)
        {
            // The base class is never combined. Combining subclasses override this overload, and
            // every other overload goes through it.
            surfaceDefinition = null;
            return false;
        }

        public bool IsCombined(out CombineSurfacesSurfaceDefinition surfaceDefinition,
            out List<SurfaceConceptBase> subSurfaces)
        {
            // The first call fills the definition and the second fills the list, so the virtual
            // check runs twice.
            IsCombined(out surfaceDefinition);
            return IsCombined(out subSurfaces);
        }

        public IPanel GetScantlingsPanelThisOrTarget()
        {
            // The surface's own panel takes priority. Otherwise the panel of the first combined
            // surface using it is returned, or null.
            if (ScantlingsPanel != null) return ScantlingsPanel;

            var combinedTarget = GetCombinedSurface();
            return combinedTarget?.ScantlingsPanel;
        }

        public virtual void Heal()
        {
            // Nothing needs to be done, per default.
        }

        /// <summary>
        /// Get the sub surface of a combine surface (in surface input) used to create 
        /// bounding box of input face. In the normal case each sub surface has one face 
        /// and  only rum box is same face. 
        /// </summary>
        public static SurfaceConceptBase GetSubSurfaceOfFace4SurfaceConceptBase(SurfaceConceptBase surfaceConceptBase, Face face)
        {
            if (surfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subSurfaces))
            {
                // An exact bounding-box match is tried first, then a match within 0.001. With no
                // match, or for a surface that is not combined, the input surface itself is
                // returned.
                var subSurfaceOfFaceBbox = subSurfaces.FirstOrDefault(s=>s.Surface.BoundingBox.IsEqualTo(face.BoundingBox));
                if (subSurfaceOfFaceBbox != null)
                {
                    return subSurfaceOfFaceBbox;
                }
                var subSurfaceOfFaceBboxSnap = subSurfaces.FirstOrDefault(s => s.Surface.BoundingBox.IsEqualTo(face.BoundingBox, 0.001));
                if (subSurfaceOfFaceBboxSnap != null)
                {
                    return subSurfaceOfFaceBboxSnap;
                }
            }

            return surfaceConceptBase;
        }

        public string GetTooltipContent4Face(object selectedObject, Face face)
        {
            // A plain surface shows "Surface: name" followed by a "Defines panel" line. A combined
            // one names the sub-surface whose box matches the face.
            var content = $@"Surface: {Name}";
            if (IsCombined())
            {
                var surface = GetSubSurfaceOfFace4SurfaceConceptBase(this, face);
                if (surface!=null)
                {
                    content = $@"Surface: { surface.Name}";
                }
                var workspace = PluginWorkspace.CurrentInstance();
                if (workspace != null)
                {
                    var firstSelection = workspace.SelectionContext.SelectedObjects.FirstOrDefault();
                    // When the first selected object is either the hovered object or this combined
                    // surface, only the panel line is shown.
                    if (firstSelection==selectedObject || firstSelection==this)
                    {
                        return $@"Panel: { Name}";
                    }
                }
            }

            content = $"{content}\nDefines panel: {Name}";
            return content;
        }

        public string GetTooltipContent()
        {
            // Tooltips are worked out on the combined surface when there is one, using this
            // surface's first face. That face is null when there are no faces.
            var surfaceInput = this;
            var combined = GetCombinedSurface();
            if (combined != null)
            {
                surfaceInput = combined;
            }

            var faces = Surface.Faces;
            var face = faces.FirstOrDefault();

            return surfaceInput.GetTooltipContent4Face(this, face);
        }

        public bool IsPartOfCombined(out IList<object> others)
        {
            // Lists every sub-surface of the combined surface, including this one, and returns
            // true only when the list is not empty.
            others = new List<object>();
            var combinedSurface = GetCombinedSurface();
            if (combinedSurface != null)
            {
                if (combinedSurface.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                {
                    foreach (var subS in subSurfaces)
                    {
                        others.Add(subS);
                    }
                }

                return others.Count > 0;
            }

            return false;
        }

        public SurfaceConceptBase GetCombinedSurface()
        {
            return this.GetSurfaceTargets().FirstOrDefault(s => s.IsCombined());
        }

        public bool TryGetCombinedSurface(out SurfaceConceptBase combined)
        {
            combined = this.GetSurfaceTargets().FirstOrDefault(s => s.IsCombined());
            return combined != null;
        }

        [ScriptingVisible]
        [XmlIgnore]
        public PositionCodes PositionCode
        {
            get
            {
                // Derived from FunctionType each time; types without a position code give
                // Undefined.
                if (!FunctionTypeConverters.TryGetPositionCode(FunctionType, out var pC))
                {
                    return PositionCodes.Undefined;
                }

                return pC;
            }
            set
            {
                _positionCode = PositionCode;
                using (new InitializationScope(false, false))
                {
                    // Writing a code sets FunctionType through the converter inside an
                    // initialization scope, so the change goes through the FunctionType setter and
                    // reaches Surface.
                    FunctionType = FunctionTypeConverters.ToEnumSurfaceFunctionType(value);
                }
                SetValue(ref _positionCode, value, () => PositionCode);
            }
        }

        [ScriptingVisible]
        [XmlIgnore]
        public GirderCodes GirderCode
        {
            get
            {
                // Derived from the level-2 type; types without a girder code give None.
                if (!FunctionTypeConverters.TryGetGirderCode(FunctionTypeLevel2, out var gC))
                {
                    return GirderCodes.None;
                }

                return gC;
            }
            set
            {
                using (new InitializationScope(false, false))
                {
                    // Writing a code sets the level-2 type through the converter, and so the
                    // Surface as well.
                    FunctionTypeLevel2 = FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(value);
                }
                SetValue(ref _girderCode, value, () => GirderCode);
            }
        }


        [ScriptingVisible]
        [XmlIgnore]
        public bool OuterShell
        {
            get
            {
                // Each read recomputes the flag and stores it, and the setter compares against
                // that stored value.
                _outerShell = FunctionType == EnumSurfaceFunctionType.OUTERSHELL &&
                                FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                return _outerShell;
            }
            set
            {
                if (_outerShell == value) return;
                using (new InitializationScope(false, false))
                {
                    // Setting false switches the type to UNDEFINED rather than restoring an
                    // earlier type.
                    FunctionType = (value ? EnumSurfaceFunctionType.OUTERSHELL : EnumSurfaceFunctionType.UNDEFINED);
                }
                SetValue(ref _outerShell, value, () => OuterShell);
            }
        }

        [XmlIgnore]
        [ScriptingVisible]
        public double BendingEffectiveness
        {
            // Both effectiveness properties read and write the scantlings panel directly, so a
            // panel must be assigned first.
            get { return ScantlingsPanel.BendingEfficiency; }
            set { ScantlingsPanel.BendingEfficiency = value; }
        }

        [XmlIgnore]
        [ScriptingVisible]
        public double ShearEffectiveness
        {
            get { return ScantlingsPanel.ShearEfficiency; }
            set { ScantlingsPanel.ShearEfficiency = value; }
        }

        [ScriptingVisible]
        [XmlIgnore]
        public BoundingBox BoundingBox
        {
            get
            {
                // Returns the main Surface's stored box. GetBoundingBox can instead narrow the box
                // to split surfaces of a given type.
                return Surface.BoundingBox;
            }
        }
    }
}
