/*
 * Holds a geometry part's concepts (points, curves, surfaces, combined panels, cells, compartments
 * and wizard settings) in relational lists and builds a runtime GeometryPart from them. The part
 * is built lazily on first use. After that it is refilled only by RebuildGeometryPart, and that
 * refill keeps the same instance. The part-building methods share one lock, so they never
 * interleave with each other. Adding a child sorts it into lists by type, and a rebuild clears the
 * part and re-adds the lists' geometry in a fixed order. The factory methods name new children and
 * record undo actions. The class also tracks compartment generation, room timestamps and import
 * diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Properties;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Common model for Body and Hull
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SurfaceConcept))]
    [XmlInclude(typeof(SurfaceGeometryConcepts.FacetSurfaceConcept))]
    [XmlInclude(typeof(SurfaceGeometryConcepts.CylinderSurfaceConcept))]
    [XmlInclude(typeof(SurfaceGeometryConcepts.PlaneObjectConcept))]
    [XmlInclude(typeof(SurfaceObjectConcept))]
    [XmlInclude(typeof(SurfaceNurbsConcept))]
    [XmlInclude(typeof(NurbsPatchConcept))]
    [XmlInclude(typeof(PolygonSurfaceConcept))]
    [XmlInclude(typeof(SurfaceGeometryConcepts.ConnectionSurfaceConcept))]
    [XmlInclude(typeof(GeneralPanel3D))]
    [XmlInclude(typeof(GeneralPanel3DTransformed))]
    [XmlInclude(typeof(GeneralLimitPanel3DTransformed))]
    [XmlInclude(typeof(GeneralLimitPanel3D))]
    [XmlInclude(typeof(CurveUVConcept))]
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        /// <summary>
        /// Guards the geometryPart field in the get, rebuild, temporary-build and replace methods.
        /// Monitor locks are reentrant, so GetGeometryPart can call RebuildGeometryPart while
        /// holding it.
        /// </summary>
        private readonly object geometryPartLock = new object();

        /// <summary>
        /// Stays null until GetGeometryPart, RebuildGeometryPart or AddChild creates it.
        /// </summary>
        protected GeometryPart geometryPart;

        public int CurrentCompartmentsVersion { get; set; }

        [XmlIgnore] public bool BlockRegistrationToScriptingAndDataFlow { get; set; } = false;

        [XmlIgnore] public static bool ShowReferenceSurfaces => DisplayOptions.ShowOwnerSurfaces;

        public int CurrentXmlVersion { get; set; }

        [XmlIgnore] public Guid NpsId { get; set; }

        private string _name;

        public string Name
        {
            get => _name;
            set => SetValue(ref _name, value, () => Name);
        }

        /// <summary>
        /// Builds the part from the concepts only when none exists yet. Later calls return the
        /// cached instance unchanged, so concept edits show up only after RebuildGeometryPart.
        /// </summary>
        public GeometryPart GetGeometryPart()
        {
            lock (geometryPartLock)
            {
                if (geometryPart == null)
                {
                    RebuildGeometryPart();
                }

                return geometryPart;
            }
        }

        /// <summary>
        /// By default compartments use the main geometry part.
        /// </summary>
        public virtual GeometryPart GetCompartmentGeometryPart()
        {
            return GetGeometryPart();
        }

        public virtual bool HasImported3DCompartments()
        {
            return false;
        }

        public virtual void ClearAnyImported3DCompartments()
        {
        }
        
        /// <summary>
        /// Clears the old part's content, then binds each SurfaceConcept to the surface in the new
        /// part whose Name equals the concept's ScriptableName. Other SurfaceConceptBase kinds are
        /// skipped. Surface names in the new part must therefore match the concepts' scriptable
        /// names.
        /// </summary>
        public void SetGeometryPartAndUpdateConcepts(GeometryPart geoPart)
        {
            lock (geometryPartLock)
            {
                geometryPart?.ClearAll();
                geometryPart = geoPart;
                foreach (SurfaceConceptBase surfaceConceptBase in Surfaces)
                {
                    var surface = surfaceConceptBase as SurfaceConcept;
                    surface?.SetSurface(geometryPart.Surfaces.Find(s => s.Name == surface.ScriptableName));
                }
            }
        }

        /// <summary>
        /// An existing instance is reused rather than replaced, so code already holding the
        /// reference sees the refilled content.
        /// </summary>
        public GeometryPart RebuildGeometryPart()
        {
            lock (geometryPartLock)
            {
                if (geometryPart == null)
                {
                    geometryPart = new GeometryPart() { Name = ScriptableName };
                }

                SetGeometryPartFromConcepts();
                return geometryPart;
            }
        }

        /// <summary>
        /// Builds a separate part with the same content, leaving the live part's lists untouched.
        /// </summary>
        public GeometryPart GetTemporaryGeometryPart()
        {
            lock (geometryPartLock)
            {
                var tempGeoPart = new GeometryPart() { Name = ScriptableName };
                // The temporary part copies the live part's compartment-mapping flag, or false
                // when there is no live part.
                tempGeoPart.TryMapCompartments = geometryPart != null && geometryPart.TryMapCompartments;

                // This calls the non-virtual overload, so subclass overrides of the parameterless
                // version do not apply here. The temporary part gets the same surface, curve and
                // point instances as the live one, and filling it reassigns each instance's
                // GeometryPart to tempGeoPart.
                SetGeometryPartFromConcepts(tempGeoPart);
                if (geometryPart != null)
                {
                    // The shared surfaces, curves and points keep pointing at the live part.
                    foreach (var s in tempGeoPart.Surfaces) { s.GeometryPart = geometryPart; }
                    foreach (var c in tempGeoPart.Curves) { c.GeometryPart = geometryPart; }
                    foreach (var p in tempGeoPart.Points) { p.GeometryPart = geometryPart; }
                }
                return tempGeoPart;
            }
        }

        /// <summary>
        /// Applied to curves made by the Create*Curve* factory methods.
        /// </summary>
        private EnumSplineType _splineTypeDefault = EnumSplineType.Cubic;

        public EnumSplineType SplineTypeDefault
        {
            get => _splineTypeDefault;
            set
            {
                SetValue(ref _splineTypeDefault, value, nameof(SplineTypeDefault));
                // Reading the part through GetGeometryPart means setting this property can create
                // and fill the part when none exists yet.
                GetGeometryPart().DefaultSplineType = _splineTypeDefault;
            }
        }

        [XmlIgnore]
        public List<ICrossSectionPanel> AllPanelsAndCombinedPanels
            => GetChildren().OfType<ICrossSectionPanel>().ToList();

        [XmlIgnore]
        public GeometryContainer GeometryContainer
        {
            get
            {
                if (geometryContainer == null)
                {
                    // Created on first access. The field is not serialized, so after
                    // deserialization it is recreated on demand and a fresh GeometryContainer
                    // comes from the factory.
                    geometryContainer = new RelationalProperty<GeometryContainer>(
                        this, "GeometryContainer", () => new GeometryContainer());
                }

                return geometryContainer.Value;
            }
        }

        [NonSerialized]
        private RelationalProperty<GeometryContainer> geometryContainer;
 
        private RelationalList<PointConcept> points;

        /// <summary>
        /// Each relational list is created on first access under its property name. The
        /// constructors touch Surfaces, so that list always exists.
        /// </summary>
        public RelationalList<PointConcept> Points => points ?? (points = new RelationalList<PointConcept>(this, nameof(Points)));
        
        private RelationalList<CurveConcept> curves;

        public RelationalList<CurveConcept> Curves => curves ?? (curves = new RelationalList<CurveConcept>(this, nameof(Curves)));

        private RelationalList<SurfaceConceptBase> surfaces;

        public RelationalList<SurfaceConceptBase> Surfaces => surfaces ?? (surfaces = new RelationalList<SurfaceConceptBase>(this, nameof(Surfaces)));

        private RelationalList<SurfaceWizardProperties> _surfaceWizardProperties;

        public RelationalList<SurfaceWizardProperties> SurfaceWizardProperties => _surfaceWizardProperties ?? (_surfaceWizardProperties = new RelationalList<SurfaceWizardProperties>(this, nameof(SurfaceWizardProperties)));

		/// <summary>
		/// Follows the XmlSerializer ShouldSerialize pattern: the element is written only when the
		/// list exists and is non-empty. For a null list, the lifted comparison null &gt; 0 is
		/// false.
		/// </summary>
		public bool ShouldSerializeSurfaceWizardProperties()
		{
			return _surfaceWizardProperties?.Count > 0;
		}
 
        private RelationalList<MultiGeneralPanel3D> combinedPanels;

        public RelationalList<MultiGeneralPanel3D> CombinedPanels => combinedPanels ?? (combinedPanels = new RelationalList<MultiGeneralPanel3D>(this, nameof(CombinedPanels)));

        /// <summary>
        /// Reads and writes of LastModified take this lock, so another thread never sees a
        /// half-written value.
        /// </summary>
        private readonly object _lastModifiedLock = new object();

        private DateTime _lastModified;

        [XmlIgnore]
        public DateTime LastModified
        {
            get
            {
                lock (_lastModifiedLock)
                {
                    return _lastModified;
                }
            }
            set
            {
                lock (_lastModifiedLock)
                {
                    _lastModified = value;
                }
            }
        }

        [XmlIgnore]
        public bool AutoGenerateCompartments { get; set; }
        [XmlIgnore]
        public bool RequestGenerateCompartments { get; set; }
        [XmlIgnore]
        public CancellationTokenSource CancelSource_GenerateCompartments { get; set; } = null;

        public event EventHandler CompartmentGenerationBegin;
        public event EventHandler CompartmentGenerationEnd;
        public event EventHandler CompartmentDirtyChanged;
        [XmlIgnore] private bool _isCompartmentsDirty = false;

        public bool IsCompartmentsDirty
        {
            get => _isCompartmentsDirty;
            set
            {
                // Repeated sets of the same value return early, so the change notification and
                // CompartmentDirtyChanged fire only on real transitions.
                if (_isCompartmentsDirty == value)
                {
                    return;
                }

                _isCompartmentsDirty = value;
                RaisePropertyChanged(() => IsCompartmentsDirty);
                CompartmentDirtyChanged?.Invoke(this, new System.EventArgs());
            }
        }

        [XmlIgnore]
        public bool IsGeneratingCompartments { get; private set; }

        public void OnCompartmentGenerationBegin()
        {
            // The flag is set before the event is raised, so handlers already see generation as
            // running.
            IsGeneratingCompartments = true;
            CompartmentGenerationBegin?.Invoke(this, new System.EventArgs());
        }

        public void OnCompartmentGenerationEnd()
        {
            // The event is raised before the flag is cleared, so end handlers still see
            // IsGeneratingCompartments as true.
            CompartmentGenerationEnd?.Invoke(this, new System.EventArgs());
            IsGeneratingCompartments = false;
        }

        private RelationalList<CellConcept> cells;

        public RelationalList<CellConcept> Cells => cells ?? (cells = new RelationalList<CellConcept>(this, nameof(Cells)));

        private RelationalList<CompartmentConcept> compartments;

        public RelationalList<CompartmentConcept> Compartments => compartments ?? (compartments = new RelationalList<CompartmentConcept>(this, nameof(Compartments)));
        
        private DateTime _roomUpdateStarted;

        /// <summary>
        /// DataTime for when ArrangeRooms started computing.
        /// </summary>
        [XmlIgnore]
        public DateTime RoomUpdateStarted
        {
            get => _roomUpdateStarted;
            set
            {
                _roomUpdateStarted = value;
                RaisePropertyChanged(() => RoomUpdateStarted);
            }
        }

        private DateTime _roomUpdated;
        [XmlIgnore]
        public DateTime RoomUpdated
        {
            get => _roomUpdated;
            set
            {
                _roomUpdated = value;
                RaisePropertyChanged(() => RoomUpdated);
            }
        }

        public bool AreRoomsUpToDate()
        {
            // True only when the last finish is strictly later than the last start. For example, a
            // start at t=5 and a finish at t=8 gives true. A new start at t=9 gives false until
            // the next finish. Equal values, as set by the constructors, give false.
            return RoomUpdateStarted < RoomUpdated;
        }

        public ITopology GetRoomArrangement()
        {
            // Goes through GetGeometryPart, so it builds the part if none exists yet.
            return GetGeometryPart().GetRoomArrangement();
        }

        /// <summary>
        /// List of diagnostics for given surface import
        /// </summary>
        [XmlIgnore]
        public List<ImportDiagnostics> ImportDiagnosticsList { get; } = new List<ImportDiagnostics>();

        public void AddImportDiagnosticsResult(ImportDiagnosticsResult importDiagnosticsResult)
        {
            ImportDiagnosticsList.Add(new ImportDiagnostics(importDiagnosticsResult));
        }

        /// <summary>
        /// The meshing warnings are added before the data sets are created, so the sets include
        /// them. Without the service, no wait happens.
        /// </summary>
        public void WriteImportResultsTables()
        {
            // To get metadata about meshing sizes, we must wait for Meshing to finish!
            GeometryAsyncService.Service?.WaitForPatchMeshingToFinish();

            // Both steps act only on the first diagnostics entry and do nothing when the list is
            // empty.
            ImportDiagnosticsList.FirstOrDefault()?.ImportDiagnosticsResult?.AddImportWarningsFromMeshing(this);
            ImportDiagnosticsList.FirstOrDefault()?.ImportDiagnosticsResult?.CreateImportDiagnosticsDataSets(this);
        }

        public void AddImportWarning(IImportWarning importWarning)
        {
            ImportDiagnosticsList.FirstOrDefault()?.ImportDiagnosticsResult?.AddImportWarning(importWarning);
        }

        public void SetImportVersion(double version)
        {
            ImportDiagnosticsList.FirstOrDefault()?.ImportDiagnosticsResult?.SetVersion(version);
        }

        public bool HasImportDiagnostics()
        {
            // An empty list yields null, and null == true gives false.
            return ImportDiagnosticsList.FirstOrDefault()?.ImportDiagnosticsResult.HasImportDiagnostics() == true;
        }

        public bool AreImportResultsAvailable()
        {
            // Unlike the other import methods, this checks every entry, not just the first.
            return ImportDiagnosticsList.Any(i => i.Imported == true);
        }
        public ViewContext ViewContext { get; } = new ViewContext();

        /// <summary>
        /// Shared with subclasses, which guard boundingBox with this lock.
        /// </summary>
        protected readonly object boundingBoxLock = new object();
        protected BoundingBox boundingBox;

        private List<UVNode> _nodesCacheDuringSerialization;

        private const int _classVersion = 20170700;
        
        private List<LengthParameter> _parametersInNeedOfUpdate = new List<LengthParameter>();
        private bool _parametersOutOfSyncFoundDuringDeserialization = false;
        
        public abstract void DestroyGraphicModel();

        /// <summary>
        /// Both room timestamps start equal, so AreRoomsUpToDate is false until rooms are first
        /// updated. Subscribing to the event also creates the Surfaces list.
        /// </summary>
        protected GeometryPartConceptModel()
        {
            _roomUpdated = DateTime.Now;
            _roomUpdateStarted = _roomUpdated;
            Surfaces.CollectionChanged += Surfaces_CollectionChanged;
        }

        /// <summary>
        /// The room timestamps keep their equal default values here, so AreRoomsUpToDate is also
        /// false at first.
        /// </summary>
        protected GeometryPartConceptModel(CompositeConcept parent, string name) : base(parent, name)
        {
            Surfaces.CollectionChanged += Surfaces_CollectionChanged;
        }

        private void Surfaces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewStartingIndex >= 0)
            {
                int startingIndex = e.NewStartingIndex;
                int lastIndex = Surfaces.Count - 1;
            }
        }

        /// <summary>
        /// Creates the part if needed, so surfaces can be bound to it, then sorts the concept into
        /// lists. The type checks are independent, so a concept matching several types goes into
        /// every matching list.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if (geometryPart == null)
            {
                geometryPart = new GeometryPart() { Name = ScriptableName };
            }

            if (concept is SurfaceConceptBase surface)
            {
                // The surface and its split pieces only get their GeometryPart set here. They are
                // added to the part's Surfaces list only when the part is refilled from the
                // concepts.
                surface.Surface.GeometryPart = geometryPart;
                foreach (var surface1 in surface.SplitSurfaces)
                {
                    surface1.GeometryPart = geometryPart;
                }
                Surfaces.Add(surface);
            }
            if (concept is CurveConcept curve)
            {
                Curves.Add(curve);
            }
            if (concept is PointConcept point)
            {
                Points.Add(point);
            }
            if (concept is CellConcept cell)
            {
                Cells.Add(cell);
            }
            if (concept is CompartmentConcept compartment)
            {
                Compartments.Add(compartment);
            }
            if (concept is MultiGeneralPanel3D combinedSurface)
            {
                CombinedPanels.Add(combinedSurface);
            }
        }

        [ScriptingVisible]
        public void Clear()
        {
            // The clear runs inside a geometry undo scope labeled with its script text. Complete
            // is reached only if clearing finishes without throwing.
            using (var transaction = BeginGeometryUndoScope(ScriptableName+".Clear();"))
            {
                ClearChildren();
                // After a clear, registration of new children with scripting and data flow is
                // enabled again.
                BlockRegistrationToScriptingAndDataFlow = false;
                _nodesCacheDuringSerialization?.Clear();
                transaction.Complete();
            }
        }

        /// <summary>
        /// Sealed, so subclasses extend clearing only through the two hooks. The order is: release
        /// view objects, pre-hook, empty every list, type-specific hook, empty the part's content,
        /// destroy graphics. Each list is emptied from the end with RemoveAt, so every element is
        /// removed through the relational list one at a time.
        /// </summary>
        public sealed override void ClearChildren()
        {
            ViewContext.ReleaseObjects();
            
            ClearChildrenPreProcessing();
            for (int i = Points.Count - 1; i >= 0; i--)
            {
                Points.RemoveAt(i);
            }

            for (int i = Curves.Count - 1; i >= 0; i--)
            {
                Curves.RemoveAt(i);
            }

            for (int i = Surfaces.Count - 1; i >= 0; i--)
            {
                Surfaces.RemoveAt(i);
            }

            for (int i = Cells.Count - 1; i >= 0; i--)
            {
                Cells.RemoveAt(i);
            }

            for (int i = Compartments.Count - 1; i >= 0; i--)
            {
                Compartments.RemoveAt(i);
            }

            for (int i = CombinedPanels.Count - 1; i >= 0; i--)
            {
                CombinedPanels.RemoveAt(i);
            }

            for (int i=SurfaceWizardProperties.Count-1; i>=0; i--)
            {
                SurfaceWizardProperties.RemoveAt(i);
            }

            ClearChildrenTypeSpecific();
            // The part is emptied but kept, so existing references to it stay valid.
            geometryPart?.ClearAll();

            DestroyGraphicModel();
        }

        protected virtual void ClearChildrenPreProcessing()
        {
        }

        protected virtual void ClearChildrenTypeSpecific()
        {
        }

        protected override void RegisterChildrenInDataFlow()
        {
            // Registers the container only once: if it already has a data flow entry, it is
            // skipped. Without the service, nothing is registered.
            if (GeometryContainer.DataFlowEntry == null)
            {
                DataFlowService.Service?.Register("Geometry",
                    ScriptableName + "GeometryContainer", GeometryContainer);
            }

            base.RegisterChildrenInDataFlow();
        }

        /// <summary>
        /// Virtual hook used by RebuildGeometryPart to fill the live part.
        /// </summary>
        protected virtual void SetGeometryPartFromConcepts()
        {
            SetGeometryPartFromConcepts(geometryPart);
        }

        /// <summary>
        /// A null part is ignored. Otherwise the part is cleared and refilled in this order:
        /// surfaces, combined panels, curves, points, cells. In the part's Surfaces list, plain
        /// surfaces therefore come before panel surfaces. Compartments and wizard properties are
        /// not transferred.
        /// </summary>
        protected void SetGeometryPartFromConcepts(GeometryPart geoPart)
        {
            if (geoPart == null)
            {
                return;
            }

            geoPart.ClearAll();
            foreach (SurfaceConceptBase surfaceConcept in Surfaces)
            {
                AddChildToGeometryPart(surfaceConcept, geoPart);
            }

            foreach (MultiGeneralPanel3D combinedConcept in CombinedPanels)
            {
                AddChildToGeometryPart(combinedConcept, geoPart);
            }

            foreach (CurveConcept curveConcept in Curves)
            {
                AddChildToGeometryPart(curveConcept, geoPart);

            }
            foreach (PointConcept pointConcept in Points)
            {
                AddChildToGeometryPart(pointConcept, geoPart);
            }

            foreach (CellConcept cellConcept in Cells)
            {
                AddChildToGeometryPart(cellConcept, geoPart);
            }
        }

        /// <summary>
        /// Only swaps the reference. Unlike SetGeometryPartAndUpdateConcepts, it neither clears the
        /// old part nor rebinds surface concepts.
        /// </summary>
        public void SetGeometryPart(GeometryPart geoPart)
        {
            geometryPart = geoPart;
        }

        /// <summary>
        /// Split pieces replace their parent. A surface with three split surfaces adds those three
        /// and not its own Surface. A surface without splits adds its Surface and copies IsOwner
        /// onto it. Panels in combined panels follow the same rule without copying IsOwner. Cells
        /// add their Room without setting any owner.
        /// </summary>
        private void AddChildToGeometryPart(Concept concept, GeometryPart geoPart)
        {
            if (concept is SurfaceConceptBase surface)
            {
                if (surface.SplitSurfaces.Count > 0)
                {
                    foreach (var surface1 in surface.SplitSurfaces)
                    {
                        geoPart.Surfaces.Add(surface1);
                        surface1.GeometryPart = geoPart;
                    }
                }
                else
                {
                    geoPart.Surfaces.Add(surface.Surface);
                    surface.Surface.GeometryPart = geoPart;
                    surface.Surface.IsOwner = surface.IsOwner;
                }
            }

            if (concept is CurveConcept curve)
            {
                geoPart.Curves.Add(curve.Curve);
                curve.Curve.GeometryPart = geoPart;
            }

            if (concept is PointConcept point)
            {
                geoPart.Points.Add(point.Point);
                point.Point.GeometryPart = geoPart;
            }

            if (concept is CellConcept cell)
            {
                geoPart.Rooms.Add(cell.Room);
            }

            if (concept is MultiGeneralPanel3D combinedConcept)
            {
                foreach (var panel in combinedConcept.Panels)
                {
                    if (panel.SplitSurfaces.Count > 0)
                    {
                        foreach (var splitSurface in panel.SplitSurfaces)
                        {
                            geoPart.Surfaces.Add(splitSurface);
                            splitSurface.GeometryPart = geoPart;
                        }
                    }
                    else
                    {
                        geoPart.Surfaces.Add(panel.Surface);
                        panel.Surface.GeometryPart = geoPart;
                    }
                }
            }
        }

        /// <summary>
        /// The workspace's current 3D model gets no prefix. Any other model prefixes its
        /// ScriptableName and an underscore. For a model "M" that is not current, the child name
        /// "P1" becomes "M_P1", and if "M" is current it stays "P1".
        /// </summary>
        internal string GetScriptableNamePrefix()
        {
            var workspace = this.GetAncestor<PluginWorkspace>();
            if (workspace != null && ReferenceEquals(workspace.Current3DModel, this))
            {
                return "";
            }
            else
            {
                return ScriptableName + "_";
            }
        }

        public PointConcept CreatePointConcept(string name)
        {
            // The child is created with the prefixed scriptable name. The undo action uses index
            // Count-1, which assumes creating the child appended it to the list. Name is then set
            // to the unprefixed name.
            var child = base.CreateChild<PointConcept>(GetScriptableNamePrefix()+name, "Geometry", false);
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Points, child, Points.Count-1, name));
            child.Name = name;
            return child;
        }

        public CurveConcept CreateCurveConcept(string name)
        {
            var child = base.CreateChild<CurveConcept>(GetScriptableNamePrefix() + name, "Geometry", false);
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Curves, child,Curves.Count-1,name));
            child.Name = name;
            // Plain curves get the default spline type and have point sorting enabled. This is set
            // inside an initialization scope, while the other curve factories set it outside one
            // and disable sorting.
            using (new InitializationScope(false, false))
            {
                child.SplineType = _splineTypeDefault;
                child.DoSortCurvePoints = new BoolParameter { Value = true };
            }

            return child;
        }

        public CurveConceptSpline3D CreateCurveConceptSpline3D(string name)
        {
            var child =
                base.CreateChild<CurveConceptSpline3D>(GetScriptableNamePrefix() + name,
                    "Geometry", false);
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Curves, child,Curves.Count-1, name));
            child.Name = name;
            child.SplineType = _splineTypeDefault;
            child.DoSortCurvePoints = new BoolParameter {Value = false};
            return child;
        }

        public CurveConceptNonRelational CreateCurveConceptNonRelational(string name)
        {
            var child =
                base.CreateChild<CurveConceptNonRelational>(GetScriptableNamePrefix() + name, "Geometry", false);
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Curves, child, Curves.Count-1, name));
            child.Name = name;
            child.SplineType = _splineTypeDefault;
            child.DoSortCurvePoints = new BoolParameter { Value = false };
            return child;
        }

        /// <summary>
        /// Shared by surface factories. The unprefixed Name is set before the undo action is
        /// recorded, and the index Surfaces.Count-1 assumes the child was appended.
        /// </summary>
        internal T CreateSurfaceChild<T>(string name) where T : SurfaceConceptBase
        {
            var child = base.CreateChild<T>(GetScriptableNamePrefix() + name, "Geometry", false);
            child.Name = name;
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Surfaces, child, Surfaces.Count-1, name));
            return child;
        }

        public SurfaceConcept CreateSurfaceConcept(string name)
        {
            return CreateSurfaceChild<SurfaceConcept>(name);
        }
    }
}
