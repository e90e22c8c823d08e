/*
 * Provides the abstract base for a geometry part that also carries scantlings structure: a lazily
 * created list of structural objects, each owning panels with plates, stiffeners, seams and
 * cutouts, plus part-wide material codes and high-strength steel heights. Geometry events raised
 * by the base part (surfaces added, deleted, exploded, copied or mirrored, nodes created, moved or
 * deleted) are turned into panel creation, removal or re-linking, followed by per-panel relation
 * rebuilds that often run in parallel. The topology entry points share one failure list: each run
 * clears it, fills it through StructuralObject.BuildTopology, optionally deletes the failed
 * objects, and then re-evaluates and prunes projection positions. Delete and CanDelete turn UI
 * selections into confirmed removals through message boxes and then publish change messages on the
 * event aggregator. Change times are kept in ModelState and in a lock-guarded
 * LastModifiedStructure timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.StructuralModel
{
    /// <summary>
    /// Derived types supply the standard span flag and value and the X start and end values in
    /// millimetres; everything else in this class works on StructuralObjects, which this part owns
    /// and extends through AddChild.
    /// </summary>
    public abstract class StructuralPartModel : GeometryPartConceptModel, IStructuralPart, IStandardSpanProvider, ISerializable
    {
        /// <summary>
        /// Scratch list shared by BuildTopologiesOnDeserialized, UpdateRelations and BuildTopology;
        /// each clears it before calling StructuralObject.BuildTopology, so it only ever holds the
        /// results of the latest run. The parameterless DeleteFailedObjects consumes it, but
        /// BuildTopology clears it again at the end, so after that call there is nothing left for
        /// it to delete.
        /// </summary>
        private readonly List<ResultItem> _failedObjects = new List<ResultItem>();

        /// <summary>
        /// Part-level list of position parameters; DeleteChildrenFromDataFlow unregisters each of
        /// them, CopyScantlingsFrom and ClearChildrenTypeSpecific empty it, and ReplaceParent takes
        /// it over by reference from another part.
        /// </summary>
        private List<LengthParameter> _positions = new List<LengthParameter>();

        /// <summary>
        /// Created on the first read of HSSteel_Deck with CreateParameter as factory, so it stays
        /// null until that getter or the expression property is used.
        /// </summary>
        private RelationalProperty<LengthParameter> hsSteel_Deck;

        private RelationalProperty<LengthParameter> hsSteel_Bottom;

        /// <summary>
        /// Integer material code where 0 means unset; SetDefaultMaterialsIfNotAlreadySet fills only
        /// codes that are still 0, and ClearChildrenTypeSpecific puts them back to 0.
        /// </summary>
        private int material_AbDeck;

        private int material_Deck;

        private int material_Between;

        private int material_Bottom;

        /// <summary>
        /// Created on demand by StructuralObjects; UpdateBoundingBox reads this field directly so
        /// that computing bounds does not create the list as a side effect.
        /// </summary>
        private RelationalList<StructuralObject> _structuralObjects;

        /// <summary>
        /// Accessed only through LastModifiedStructure, which locks _lastModifiedStructureLock; a
        /// DateTime is a 64-bit struct and its reads and writes are not guaranteed to be atomic in
        /// a 32-bit process.
        /// </summary>
        private DateTime _lastModifiedStructure;

        private readonly Object _lastModifiedStructureLock = new Object();

        /// <summary>
        /// Panels on which stiffener spans may be generated automatically;
        /// StartNewAutoGeneratingSpansContext replaces its contents, StopAutoGeneratingSpans
        /// empties it, and CanCreateStiffenerSpansAutomatically queries it.
        /// </summary>
        private readonly HashSet<Panel> _autoGenerateSpansContext = new HashSet<Panel>();

        /// <summary>
        /// Marked NonSerialized, so it comes back as false after deserialization; setting the
        /// property to false also switches off connection graphics on every stiffener.
        /// </summary>
        [NonSerialized]
        private bool _shouldCreateConnections3DGraphics;

        #region IStandardSpanProvider members

        /// <summary>
        /// Part of IStandardSpanProvider; each derived type decides where the flag is stored.
        /// </summary>
        public abstract bool IsStandardSpanApplied { get; set; }

        public abstract double StandardSpanInMillimeter { get; }

        #endregion

        #region IStructuralWithTopologyPart members

        /// <summary>
        /// X limits in millimetres supplied by the derived type; the second start and end values
        /// are also left to that type.
        /// </summary>
        public abstract double XStartInMillimeter { get; }

        public abstract double SecondXStartInMillimeter { get; }

        public abstract double XEndInMillimeter { get; }

        public abstract double SecondXEndInMillimeter { get; }

        #endregion

        /// <summary>
        /// Assigned in both constructors with a back reference to this part; the notify delegates
        /// and Clear3DModelCommand stamp its modification times.
        /// </summary>
        public ModelState ModelState { get; set; }


        /// <summary>
        /// Bound in the constructors to NotifyStructurePropertiesChangedFunc; the property has no
        /// setter, so callers can invoke it but not replace it.
        /// </summary>
        [XmlIgnore]
        public NotifyFunc NotifyStructurePropertiesChanged { get; }

        [XmlIgnore]
        public NotifyFunc NotifyGeometryChanged { get; }

        /// <summary>
        /// Stamps the local current time, so consumers compare timestamps rather than receiving the
        /// changed values.
        /// </summary>
        private void NotifyStructurePropertiesChangedFunc()
        {
            ModelState.StructurePropertiesModified = DateTime.Now;
        }

        private void NotifyGeometryChangedFunc()
        {
            ModelState.GeometryModified = DateTime.Now;
        }

        /// <summary>
        /// The setter swaps the list reference rather than copying items; ReplaceParent uses it to
        /// set the donor part's list to null, after which that part's Positions returns null.
        /// </summary>
        public List<LengthParameter> Positions
        {
            get { return _positions; }
            set { _positions = value;}
        }

        /// <summary>
        /// Calculates the bounding box for the current structural part. It includes any panels referencing
        /// surfaces outside of this part.
        /// </summary>
        /// <remarks>
        /// In normal cases, the corresponding surface to a scantlings panel will be within its bounds.
        /// Sometimes this is not the case. This will be preserved when we have several scantlings objects in the same
        /// workspace part, e.g. we can have 2 cross sections in the same part and both use surfaces from the underlying
        /// geometry model. Both cross sections might need to include the panel of the other cross section in their
        /// BoundingBox.
        /// </remarks>
        protected override void UpdateBoundingBox()
        {
            // The base computes the part's own bounds first, and the loop below can only enlarge
            // that box.
            base.UpdateBoundingBox();

            // No structural objects have been created yet, so only the base bounds apply.
            if (_structuralObjects == null)
            {
                return;
            }

            foreach (var p in _structuralObjects.SelectMany(so => so.Panels))
            {
                // Only panels that show at least one surface concept owned by another part and
                // that have a plate topology add their topology bounds; a panel lying entirely on
                // this part's own surfaces is already inside the base box.
                if (p.GetSurfaceConceptsOnPanel().Any(s => s.ParentPart != this) && p.PlateTopology != null)
                {
                    var pBB = p.PlateTopology.GeometryPart.BoundingBox;
                    boundingBox.Update(pBB);
                }
            }
        }

        /// <summary>
        /// The relational list is owned by this part under the name "StructuralObjects"; the
        /// null-coalescing assignment creates it once on first access.
        /// </summary>
        public RelationalList<StructuralObject> StructuralObjects => _structuralObjects ?? (_structuralObjects = new RelationalList<StructuralObject>(this, "StructuralObjects", true));

        /// <summary>
        /// Deferred query: every enumeration walks the current structural objects again, unlike
        /// GetPanels, which returns a snapshot list.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Panel> Panels => StructuralObjects?.SelectMany(so => so.Panels);

        public int Material_AbDeck
        {
            get { return material_AbDeck; }
            set
            {
                // SetValue is called with PropertyChangedFlags.None and property change is then
                // raised explicitly, followed by a data-flow change notice when a DataFlowEntry
                // exists; Material_Deck, Material_Between and Material_Bottom below follow the
                // same three steps.
                SetValue(ref material_AbDeck, value, () => Material_AbDeck, PropertyChangedFlags.None);
                RaisePropertyChanged(() => Material_AbDeck);
                DataFlowEntry?.NotifyChanged(this);
            }
        }

        public int Material_Deck
        {
            get { return material_Deck; }
            set
            {
                SetValue(ref material_Deck, value, () => Material_Deck, PropertyChangedFlags.None);
                RaisePropertyChanged(() => Material_Deck);
                DataFlowEntry?.NotifyChanged(this);
            }
        }

        public int Material_Between
        {
            get { return material_Between; }
            set
            {
                SetValue(ref material_Between, value, () => Material_Between, PropertyChangedFlags.None);
                RaisePropertyChanged(() => Material_Between);
                DataFlowEntry?.NotifyChanged(this);
            }
        }

        public int Material_Bottom
        {
            get { return material_Bottom; }
            set
            {
                SetValue(ref material_Bottom, value, () => Material_Bottom, PropertyChangedFlags.None);
                RaisePropertyChanged(() => Material_Bottom);
                DataFlowEntry?.NotifyChanged(this);
            }
        }

        public LengthParameter HSSteel_Deck
        {
            get
            {
                // The RelationalProperty is built on the first read and its Value returned;
                // HSSteel_DeckExpression goes through this getter too, so reading or writing the
                // expression also creates it.
                return (hsSteel_Deck ?? (hsSteel_Deck = new RelationalProperty<LengthParameter>(this, "HSSteel_Deck", CreateParameter<LengthParameter>)))
                    .Value;
            }
        }

        /// <summary>
        /// Exposes the parameter as its string expression; writing it replaces the expression on
        /// the same LengthParameter instance instead of creating a new one.
        /// </summary>
        public string HSSteel_DeckExpression
        {
            get { return HSSteel_Deck.Expression; }
            set { HSSteel_Deck.Expression = value; }
        }

        public LengthParameter HSSteel_Bottom
        {
            get
            {
                return (hsSteel_Bottom ?? (hsSteel_Bottom = new RelationalProperty<LengthParameter>(this, "HSSteel_Bottom", CreateParameter<LengthParameter>)))
                    .Value;
            }
        }

        public string HSSteel_BottomExpression
        {
            get { return HSSteel_Bottom.Expression; }
            set { HSSteel_Bottom.Expression = value; }
        }

        /// <summary>
        /// SingleOrDefault returns null when no object is a cross section or transverse bulkhead
        /// and throws InvalidOperationException when two or more are;
        /// GetCrossSectionStructuralObject matches the CrossSection type only.
        /// </summary>
        [XmlIgnore]
        public StructuralObject CrossSectionStructuralObject => StructuralObjects.SingleOrDefault(structuralObject => structuralObject.Type == StructuralType.CrossSection || structuralObject.Type == StructuralType.TransverseBulkhead);

        /// <summary>
        /// Written by PerformAction whenever a StructuralObject is among the data-flow sources.
        /// </summary>
        [XmlIgnore]
        public DateTime LastModifiedStructure
        {
            get
            {
                lock (_lastModifiedStructureLock)
                {
                    return _lastModifiedStructure;
                }
            }

            set
            {
                lock (_lastModifiedStructureLock)
                {
                    _lastModifiedStructure = value;
                }
            }
        }

        /// <summary>
        /// Both constructors wire the two notify delegates and a fresh ModelState; the only
        /// difference between them is IsOnDeserializedCalled, false here and true in the
        /// constructor that takes a parent and a name.
        /// </summary>
        protected StructuralPartModel()
        {
            NotifyStructurePropertiesChanged = NotifyStructurePropertiesChangedFunc;
            NotifyGeometryChanged = NotifyGeometryChangedFunc;
            ModelState = new ModelState(this)
            {
                IsOnDeserializedCalled = false
            };
        }

        protected StructuralPartModel(CompositeConcept parent, String name) : base(parent, name)
        {
            NotifyStructurePropertiesChanged = NotifyStructurePropertiesChangedFunc;
            NotifyGeometryChanged = NotifyGeometryChangedFunc;
            ModelState = new ModelState(this)
            {
                IsOnDeserializedCalled = true
            };
        }

        /// <summary>
        /// The child is created under the key name + "_" + ScriptableName in the "Geometry"
        /// category and its Name is then reset to the plain name; for example "Structure" on a part
        /// whose ScriptableName is "P1" is created as "Structure_P1" and shown as "Structure".
        /// </summary>
        public StructuralObject CreateStructuralObject(String name)
        {
            var structuralObject = CreateChild<StructuralObject>(name + @"_" + ScriptableName, @"Geometry", false);
            structuralObject.Name = name;
            return structuralObject;
        }

        /// <summary>
        /// Delegates to the generic wizard-properties factory with the girder properties type.
        /// </summary>
        public SingleSkinGirderWizardProperties CreateSingleSkinGirder(string name)
        {
            return CreateSurfaceWizardProperties<SingleSkinGirderWizardProperties>(name);
        }

        /// <summary>
        /// Materialises the flattened panels into a new list, so callers may change structural
        /// objects while holding the result.
        /// </summary>
        public IReadOnlyCollection<Panel> GetPanels()
        {
            return StructuralObjects.SelectMany(so => so.Panels).ToList();
        }

        /// <summary>
        /// The list from surface-connected panels is extended with the scantlings general panels of
        /// every panel; the two parts are appended in that order and nothing removes duplicates.
        /// </summary>
        public override List<GeneralPanel> GetDescendantsOfTypeGeneralPanel()
        {
            var generalPanels= GetDescendantsOfTypeGeneralPanelConnectedToSurface();

            // GetScantlingsGeneralPanels visits panels in structural-object order and adds each
            // panel's own general panels.
            generalPanels.AddRange(GetScantlingsGeneralPanels());

            return generalPanels;
        }

        private List<GeneralPanel> GetScantlingsGeneralPanels()
        {
            var generalPanels = new List<GeneralPanel>();

            foreach (var panel in StructuralObjects.SelectMany(so => so.Panels))
            {
                generalPanels.AddRange(panel.GetScantlingsGeneralPanels());
            }

            return generalPanels;
        }

        /// <summary>
        /// Data-flow callback: surface or geometry-container sources are forwarded to the base,
        /// StructuralObject sources only refresh LastModifiedStructure, and one call can do both;
        /// the console lines are written only while DataFlowService.DoLogResults is set.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            if (DataFlowService.DoLogResults)
            {
                Console.WriteLine(@"CrossSectionPart.DataflowEntry visited");
            }

            // Other source types neither reach the base nor update the structure timestamp.
            if (sourceArray.Any(s => s is SurfaceConceptBase || s is GeometryContainer))
            {
                if (DataFlowService.DoLogResults)
                {
                    Console.WriteLine(@"CrossSectionPart.DataflowEntry base.PerformAction visited");
                }
                base.PerformAction(sourceArray);
            }

            if (sourceArray.Any(s => s is StructuralObject))
            {
                LastModifiedStructure = DateTime.Now;
            }
        }

        /// <summary>
        /// Left empty, so no data-flow relations are registered by this part here.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
        }

        /// <summary>
        /// After the base removes children, each part-level position parameter is unregistered from
        /// the "Geometry" category; when no data-flow service exists the null-conditional call does
        /// nothing.
        /// </summary>
        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();
            foreach (LengthParameter p in Positions)
            {
                DataFlowService.Service?.UnRegister(p, "Geometry");
            }
        }

        /// <summary>
        /// Keeps StructuralObjects in step with the concept children: any StructuralObject added as
        /// a child is also appended to the list, which is how ReplaceParent moves objects over from
        /// another part.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            base.AddChild(concept);

            if (concept is StructuralObject structure)
            {
                StructuralObjects.Add(structure);
            }
        }

        /// <summary>
        /// Lets every structural object append its referenced surfaces to the caller's list; an
        /// exception is logged by message and swallowed, so the list may come back partly filled.
        /// </summary>
        public void GetReferences(System.Collections.Generic.List<GALDALOR.Commons.RefGeometry.RefSurface> refSurfaces)
        {
            try
            {
                foreach (StructuralObject structure in StructuralObjects)
                {
                    structure.GetReferences(refSurfaces);
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs after the base relations are restored: each structural object, its panels and its
        /// pillars get OnDeserialized, panels with an unresolved reference surface are removed with
        /// a warning, and finally every surface concept is reconnected to its scantlings panel.
        /// </summary>
        protected override void UpdateConceptRelationsOnDeserialized()
        {
            base.UpdateConceptRelationsOnDeserialized();
            List<Panel> failedPanels = new List<Panel>();
            // A panel is collected when any of its reference surfaces resolved to no Surface,
            // meaning its geometry was not found on load.
            foreach (StructuralObject structu in StructuralObjects)
            {
                ((IRelationalObject)structu).OnDeserialized();
                foreach (Panel panel in structu.Panels)
                {
                    ((IRelationalObject)panel).OnDeserialized();
                    if (panel.RefSurfaces.Any(rs => rs.Surface == null))
                    {
                        failedPanels.Add(panel);
                    }
                }

                // Removal runs after the panel loop because removing from structu.Panels while
                // enumerating it would invalidate the enumerator.
                foreach (Panel failedPanel in failedPanels)
                {
                    LogService.Warning(Constants.LogServiceModellingCategory, "Removed panel " + failedPanel.ScriptableName + " - Geometry missing");
                    structu.Panels.Remove(failedPanel);
                }

                foreach (Pillar pillar in structu.Pillars)
                {
                    ((IRelationalObject)pillar).OnDeserialized();
                }
            }

            // Reconnection needs the panel list after failed panels are gone, so
            // GetScantlingsPanel only finds surviving panels; false is passed through as given to
            // ConnectToSurfaceConcept.
            foreach (SurfaceConceptBase surfaceConcept in GetDescendantsOfTypeSurface())
            {
                GetScantlingsPanel(surfaceConcept)?.ConnectToSurfaceConcept(surfaceConcept, false);
            }
        }

        /// <summary>
        /// For each structural object this re-evaluates every position expression through the
        /// scripting service, drops positions whose expression fails or whose value lies outside
        /// the part's X bounding box widened by Tolerance.Snap, then clears and rebuilds the
        /// projection list from what is left. Example: with a box from 10 m to 50 m, a position
        /// evaluating to 55 m is removed.
        /// </summary>
        private void CleanProjections()
        {
            double bbMin = BoundingBox.MinPoint.X;
            double bbMax = BoundingBox.MaxPoint.X;

            object val = default;
            foreach (var structure in StructuralObjects)
            {
                List<LengthParameter> toRemove = new List<LengthParameter>();
                foreach (var pos in structure.Positions)
                {
                    // The expression is saved first so it can be written back after the temporary
                    // reset below.
                    var expr = pos.Expression;
                    if (GetScriptingService2().TryExecute(expr, out val))
                    {
                        pos.Expression = @"0m"; // reset it to force reevaluation, even though the model has not changed
                        pos.Expression = expr;
                    }
                    else
                    {
                        toRemove.Add(pos);
                    }

                    // The value is read after the reset so the range test sees the freshly
                    // evaluated number.
                    var posM = pos.ValueInMeter;
                    if (posM < bbMin - Tolerance.Snap || posM > bbMax + Tolerance.Snap)
                    {
                        toRemove.Add(pos);
                    }
                }

                // Removal is deferred until after the loop because structure.Positions is being
                // enumerated above.
                foreach (var pos in toRemove)
                {
                    structure.Positions.Remove(pos);
                }
                // The projection list is emptied before SetProjections rebuilds it from the pruned
                // positions.
                structure.ProjectionList.Clear();
                CreatePanelHelper.SetProjections(structure);
            }
        }

        /// <summary>
        /// Load-time topology build. Existing spans are cached first, topology is then built with
        /// failing objects marked for deletion and without stiffener spans, spans are created for
        /// all panels, cached user properties are copied back if undefined spans were found, and
        /// failed objects are deleted before projections are cleaned.
        /// </summary>
        protected void BuildTopologiesOnDeserialized()
        {
            _failedObjects.Clear();

            // The cache must be taken before BuildTopology and span creation run, so it holds the
            // span objects as they were loaded.
            var stiffenerSpanExists = UndefinedStiffenerSpanExists(out var spanCache);
            var buildTopologyOptions = new BuildTopologyOptions
            {
                DeleteFailingObjects = true,
                CreateStiffenerSpans = false
            };
            // Every structural object appends its failures to the shared _failedObjects list.
            foreach (StructuralObject structu in StructuralObjects)
            {
                structu.BuildTopology(_failedObjects, buildTopologyOptions);
            }

            // Spans are created here in one pass because the options above switched them off
            // inside BuildTopology.
            CreateSpansAndConnections();

            // Properties are restored only when UndefinedStiffenerSpanExists reported true;
            // otherwise the cache is ignored.
            if (stiffenerSpanExists)
            {
                SetStiffenerSpanPropertiesFromSpanCache(spanCache);
            }

            DeleteFailedObjects(_failedObjects);
            CleanProjections();
        }

        /// <summary>
        /// One span-creation call per panel, passing false through as the second argument;
        /// GetPanels gives a snapshot, so panels added meanwhile are not visited.
        /// </summary>
        private void CreateSpansAndConnections()
        {
            var panels = GetPanels();
            foreach (Panel panel in panels)
            {
                StiffenerSpansCreator.CreateSpansWithInitializationScope(panel, false);
            }
        }

        /// <summary>
        /// User properties are copied by index from the cached span to the span now on the
        /// stiffener, inside an InitializationScope. A stiffener is skipped when the counts differ:
        /// 3 cached spans and 3 current spans are copied pairwise, 3 cached and 2 current are left
        /// alone.
        /// </summary>
        private static void SetStiffenerSpanPropertiesFromSpanCache(List<Tuple<Stiffener, List<StiffenerSpan>>> spanCache)
        {
            using (new InitializationScope(false))
            {
                foreach (var (stiffener, spans) in spanCache)
                {
                    if (stiffener.Spans.Count == spans.Count)
                    {
                        for (var index = 0; index < spans.Count; index++)
                        {
                            stiffener.Spans[index].CopyUserPropertiesFrom(spans[index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks every stiffener of every panel and caches each stiffener that has spans. A
        /// stiffener with at least one undefined span sets the flag and the walk continues; the
        /// first stiffener whose spans are all defined makes the method return false at once, with
        /// the cache holding only the stiffeners seen so far.
        /// </summary>
        private bool UndefinedStiffenerSpanExists(out List<Tuple<Stiffener, List<StiffenerSpan>>> spanCache)
        {
            spanCache = new List<Tuple<Stiffener, List<StiffenerSpan>>>();
            var isUndefined = false;

            var stiffeners = StructuralObjects.SelectMany(so => so.Panels).SelectMany(p => p.GetAllStiffeners());
            foreach (Stiffener stiffener in stiffeners)
            {
                // Stiffeners with no spans or a null span list are skipped and not cached.
                if (stiffener.Spans?.Count > 0)
                {
                    spanCache.Add(new Tuple<Stiffener, List<StiffenerSpan>>(stiffener, stiffener.Spans.ToList()));

                    if (stiffener.Spans.Any(IsStiffenerSpanUndefined))
                    {
                        isUndefined = true;
                        continue;
                    }

                    // Example: stiffener A has no spans, B has an undefined span and C has only
                    // defined spans; A is skipped, B sets the flag, and C returns false. With only
                    // A and B the method returns true.
                    return false;
                }
            }

            return isUndefined;
        }

        /// <summary>
        /// A span counts as undefined when it is null or when both its start and end points lie
        /// within snap distance of the origin, which is what default(Point3D) gives.
        /// </summary>
        private static bool IsStiffenerSpanUndefined(StiffenerSpan span)
        {
            if (span == null)
            {
                return true;
            }

            // Squared distances are compared with Tolerance.SnapSquared so no square root is
            // needed.
            return span.StartPoint.DistanceToSquared(default(Point3D)) < Tolerance.SnapSquared &&
                   span.EndPoint.DistanceToSquared(default(Point3D)) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// Rebuilds topology with only DeleteFailingObjects set in the options. When deletion is
        /// not requested the failures stay in _failedObjects, so a later parameterless
        /// DeleteFailedObjects can still act on them.
        /// </summary>
        public void UpdateRelations(Boolean deleteFailingObjects = false)
        {
            _failedObjects.Clear();
            var buildTopologyOptions = new BuildTopologyOptions {DeleteFailingObjects = deleteFailingObjects};

            foreach (StructuralObject structure in StructuralObjects)
            {
                structure.BuildTopology(_failedObjects, buildTopologyOptions);
            }

            // Deletion runs after all structural objects have been rebuilt, so every failure has
            // been collected first.
            if (deleteFailingObjects)
            {
                DeleteFailedObjects(_failedObjects);
            }

            CleanProjections();
        }

        /// <summary>
        /// Same flow as UpdateRelations but with caller-supplied options, which may be null and are
        /// passed on as null.
        /// </summary>
        public void BuildTopology(BuildTopologyOptions options = null)
        {
            _failedObjects.Clear();
            foreach (StructuralObject structure in StructuralObjects)
            {
                structure.BuildTopology(_failedObjects, options);
            }

            // Comparing with true treats null options the same as a false flag, so no deletion
            // happens.
            if (options?.DeleteFailingObjects == true)
            {
                DeleteFailedObjects(_failedObjects);
            }

            CleanProjections();

            // The failures are dropped here, unlike UpdateRelations, which keeps them.
            _failedObjects.Clear();
        }

        /// <summary>
        /// Applies the cutout helper's watertight update to each panel in structural-object order.
        /// </summary>
        public void UpdateWatertight()
        {
            foreach (Panel panel in StructuralObjects.SelectMany(so => so.Panels))
            {
                CreateCutOutHelper.UpdateWatertight(panel);
            }
        }

        /// <summary>
        /// Hands the same X range to every structural object, which updates its own positions and
        /// projection list.
        /// </summary>
        protected void UpdatePositionsAndProjectionList(Double xStart, Double xEnd)
        {
            foreach (StructuralObject structureObject in StructuralObjects)
            {
                structureObject.UpdatePositionsAndProjectionList(xStart, xEnd);
            }
        }

        /// <summary>
        /// Deletes every object whose result status is not Completed and is still inside a Panel,
        /// then rebuilds the relations of panels whose results report TopologyCorruptedError. An
        /// object already detached from any panel is skipped by the ancestor checks.
        /// </summary>
        public static void DeleteFailedObjects(List<ResultItem> failedObjects)
        {
            foreach (var failedObject in failedObjects.Where(r => r.Status != ResultStatus.Completed))
            {
                // Do not move the order of these! 
                if (failedObject.ObjectCreated is PlateStrake plateStrake && plateStrake.GetAncestor<Panel>() != null)
                {
                    // A strake is removed through its parent panel, while the plate, stiffener and
                    // cutout helpers below take only the object.
                    DeletePlatesHelper.DeleteStrake(plateStrake.ParentPanel, plateStrake);
                }

                if (failedObject.ObjectCreated is Plate plate && plate.GetAncestor<Panel>() != null)
                {
                    DeletePlatesHelper.DeletePlate(plate);
                }

                if (failedObject.ObjectCreated is Stiffener stiffener && stiffener.GetAncestor<Panel>() != null)
                {
                    DeleteStiffenerHelper.DeleteStiffener(stiffener);
                }

                if (failedObject.ObjectCreated is CutOut coTemp && coTemp.GetAncestor<Panel>() != null)
                {
                    DeleteCutOutHelper.DeleteCutout(coTemp);
                }
            }

            // Panels are taken from the direct parent of each corrupted object, nulls and
            // non-Panel parents are dropped, Distinct keeps each panel once, and their
            // UpdateRelations calls run in parallel; the method returns only when all of them have
            // finished.
            Parallel.ForEach(
                failedObjects.Where(o => o.Status == ResultStatus.TopologyCorruptedError)
                    .Select(o => o.ObjectCreated.GetParent() as Panel)
                    .Where(p => p != null)
                    .Distinct(),
                panel => panel.UpdateRelations());
        }

        /// <summary>
        /// Consumes the shared failure list and then raises change notices for the PlateGroups and
        /// Stiffeners names so bound views refresh.
        /// </summary>
        public void DeleteFailedObjects()
        {
            DeleteFailedObjects(_failedObjects);
            RaisePropertyChanged(@"PlateGroups");
            RaisePropertyChanged(@"Stiffeners");
        }

        /// <summary>
        /// Determines if the topology of the stiffener spans 
        /// as well as all stiffeners on the panel should be 
        /// created.
        /// This can be used to force the user to create the 
        /// stifferner spans manually, and not by automation.
        /// By default, returns true. 
        /// </summary>
        /// <param name="panel">The panel</param>
        public virtual Boolean DoCreateStiffenerTopology(Panel panel)
        {
            // The base allows stiffener topology on every panel; derived types may override to
            // restrict it.
            return true;
        }

        /// <summary>
        /// Adds the panel to the context of auto generation of stiffener spans.
        /// </summary>
        /// <param name="panel">The panel on which to start auto generating spans</param>
        private void StartAutoGeneratingSpans(Panel panel)
        {
            _autoGenerateSpansContext.Add(panel);
        }

        /// <summary>
        /// Returns the panels which were not present in the current context of auto generation of stiffener spans,
        /// and clears the context.
        /// </summary>
        /// <param name="panelsInNewContext">The new list of panels on which auto generation of stiffener spans is to be started.</param>
        /// <param name="panelsPreviouslyNotPresent">The panels in the new list which were not present in the previous context</param>
        public void StopAutoGeneratingSpans(List<Panel> panelsInNewContext, out List<Panel> panelsPreviouslyNotPresent)
        {
            // Example: with the context holding A and B and the new list [B, C], the output is [C]
            // and the context ends empty; a null new list gives an empty output but still clears
            // the context.
            panelsPreviouslyNotPresent = new List<Panel>();
            if (panelsInNewContext != null)
            {
                foreach (Panel panel in panelsInNewContext)
                {
                    if (!_autoGenerateSpansContext.Contains(panel))
                    {
                        panelsPreviouslyNotPresent.Add(panel);
                    }
                }
            }

            // The context is always emptied, so after this call
            // CanCreateStiffenerSpansAutomatically returns false for every panel until a new
            // context is started.
            _autoGenerateSpansContext.Clear();
        }

        /// <summary>
        /// Replaces the context with exactly the given panels and creates spans only for the valid
        /// stiffeners of panels that were not in the previous context. Example: old context {A, B},
        /// new panels [B, C]; the context becomes {B, C} and only C's stiffeners get spans.
        /// </summary>
        public void StartNewAutoGeneratingSpansContext(IEnumerable<Panel> panels)
        {
            List<Panel> newPanels = panels.ToList();
            StopAutoGeneratingSpans(newPanels, out var panelsNotPresent);
            foreach (Panel panel in newPanels)
            {
                StartAutoGeneratingSpans(panel);
            }

            // The input is materialised once above so the same panels are compared, added and used
            // here even if the source enumerable is lazy.
            StiffenerSpansCreator.CreateSpansWithInitializationScope(panelsNotPresent.SelectMany(p => p.GetAllValidStiffeners()));
        }

        /// <summary>
        /// Enumerable.Contains is used over the set viewed as IEnumerable&lt;IPanel&gt;; since
        /// HashSet&lt;Panel&gt; is not an ICollection&lt;IPanel&gt;, this scans the set with the
        /// default comparer rather than using the hash lookup.
        /// </summary>
        public virtual Boolean CanCreateStiffenerSpansAutomatically(IPanel panel)
        {
            return _autoGenerateSpansContext.Contains<IPanel>(panel);
        }

        /// <summary>
        /// An IPanel that is not a Panel, or a Panel that returns null, yields a new empty list
        /// instead of null.
        /// </summary>
        public virtual List<Stiffener> GetStiffenersForSpanCreation(IPanel panel)
        {
            return (panel as Panel)?.GetAllValidStiffeners()?? new List<Stiffener>();
        }

        /// <summary>
        /// Returns all given stiffeners as a new list; derived types may override to filter them.
        /// </summary>
        public virtual List<Stiffener> GetStiffenersForSpanCreation(IEnumerable<Stiffener> stiffeners)
        {
            return stiffeners.ToList();
        }

        /// <summary>
        /// The base always allows manual span creation.
        /// </summary>
        public virtual Boolean CanCreateStiffenerSpansManually()
        {
            return true;
        }

        /// <summary>
        /// Get the panel defining the scantlings for another panel
        /// </summary>
        /// <param name="surface">The surface</param>
        /// <returns>Panel that scantlings are set on</returns>
        public Panel GetScantlingsPanel(SurfaceConceptBase surface)
        {
            // A null surface gives null without searching.
            if (surface == null)
                return null;

            // A direct link on the surface wins; if that link is not a Panel the cast gives null
            // and no search follows.
            if (surface.ScantlingsPanel != null)
                return surface.ScantlingsPanel as Panel;

            // Fallback search: the first panel, in structural-object order, with a reference
            // surface that is the same Surface object or has the same surface name.
            foreach (StructuralObject structure in StructuralObjects)
            {
                foreach (Panel panel in structure.Panels)
                {
                    if (panel.RefSurfaces.Any(rs => rs.Surface == surface.Surface || rs.SurfaceName == surface.Surface.Name))
                    {
                        return panel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Get the scantlings panels from a MultiGeneralPanel3D object.
        /// </summary>
        /// <param name="multiPanel">Reference MultiGeneralPanel3D object.</param>
        public List<Panel> GetScantlingsPanels(MultiGeneralPanel3D multiPanel)
        {
            // One entry per member panel and in the same order, so entries are null where a member
            // has no scantlings panel.
            return multiPanel.Panels.Select(GetScantlingsPanel).ToList();
        }

        /// <summary>
        /// Finds every panel touched by created, moved or deleted nodes, sorts them into plate
        /// changes, stiffener changes or both, and rebuilds each one: a panel with only plate
        /// changes or only stiffener changes gets UpdateRelations with a flag set chosen for that
        /// case, and any other panel gets the default full call. Spans are updated before the
        /// rebuild.
        /// </summary>
        protected override void OnNodesCreatedOrMovedOrDeletedTypeSpecific(IList<UVNode> nodes, HashSet<SurfaceConceptBase> panels)
        {
            var panelsContainingChangedUVNodes = new HashSet<Panel>();
            var scantlingsPanelsPlatesChanged = new HashSet<Panel>();
            var scantlingsPanelsStiffenersChanged = new HashSet<Panel>();

            // The scantlings panel of each changed surface concept is always rebuilt, even if
            // nothing below classifies it.
            foreach (var surfaceConcept in panels)
            {
                var s = surfaceConcept.GetScantlingsPanel();
                if (s != null)
                {
                    panelsContainingChangedUVNodes.Add(s);
                }
            }

            // Spans are handled before relations are rebuilt, using the same changed surface
            // concepts.
            StiffenerSpansCreator.CreateSpansWhenGeometryAddedOrChanged(this, panels);

            // Collect the panels that are affected by the move/deletion/creation
            foreach (var panel in StructuralObjects.SelectMany(so => so.Panels))
            {
                foreach (var surfaceConcept in panels)
                {
                    // Because of the breaks, only the first referencing surface concept counts for
                    // each panel, and a plate change takes priority: if platesChanged and
                    // stiffenersChanged are both true the panel lands only in the plate set.
                    if (panel.IsReferencingGeometry(surfaceConcept, out bool platesChanged, out bool stiffenersChanged))
                    {
                        panelsContainingChangedUVNodes.Add(panel);

                        if (platesChanged)
                        {
                            scantlingsPanelsPlatesChanged.Add(panel);
                            break;
                        }
                        if (!stiffenersChanged) { break; }
                        scantlingsPanelsStiffenersChanged.Add(panel);
                        break;
                    }
                }
            }

            // Nodes on seams or cutouts count as plate changes and are tested first, so a node
            // that also has a Stiffener ancestor is still treated as a plate change; the node's
            // panel and the panels of its slave nodes are added.
            foreach (var node in nodes)
            {
                if (IsNodeOnSeam(node) || IsNodeOnCutout(node))
                {
                    AddAffectedPanelsToLists(node, scantlingsPanelsPlatesChanged, panelsContainingChangedUVNodes);
                }
                else if (IsNodeOnStiffener(node))
                {
                    AddAffectedPanelsToLists(node, scantlingsPanelsStiffenersChanged, panelsContainingChangedUVNodes);
                }
            }

            // Nothing is rebuilt when no panel was affected.
            if (panelsContainingChangedUVNodes.Any())
            {
                foreach (var leveledList in panelsContainingChangedUVNodes.ToLeveledListSortedByDependency())
                {
                    // Panels are processed level by level in the order given by
                    // ToLeveledListSortedByDependency; panels within a level run in parallel, and
                    // the next level starts only after Parallel.ForEach has returned.
                    Parallel.ForEach(leveledList, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), panel =>
                    {
                        // The sets can contain null because AddAffectedPanelsToLists adds the
                        // node's own panel without a check; null fails both typed branches and the
                        // final null-conditional call skips it.
                        if (panel != null && scantlingsPanelsPlatesChanged.Contains(panel) && !scantlingsPanelsStiffenersChanged.Contains(panel))
                        {
                            panel.UpdateRelations(new List<ResultItem>(),false,true, true, false, true);
                        }
                        else if (panel != null && !scantlingsPanelsPlatesChanged.Contains(panel) && scantlingsPanelsStiffenersChanged.Contains(panel))
                        {
                            panel.UpdateRelations(new List<ResultItem>(), false, true, false, true);
                        }
                        else
                        {
                            panel?.UpdateRelations();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Adds the node's own panel, which may be null, to both sets, and then the panel of every
        /// slave node, skipping slave nodes that have no panel ancestor.
        /// </summary>
        private static void AddAffectedPanelsToLists(UVNode node, HashSet<Panel> set1, HashSet<Panel> set2)
        {
            // GetAncestor is called once per set here, so both sets receive the same panel.
            set1.Add(node.GetAncestor<Panel>());
            set2.Add(node.GetAncestor<Panel>());
            foreach (var slaveNode in node.GetSlaves())
            {
                var nodeSlavePanel = slaveNode.GetAncestor<Panel>();
                if (nodeSlavePanel != null)
                {
                    set1.Add(nodeSlavePanel);
                    set2.Add(nodeSlavePanel);
                }
            }
        }

        /// <summary>
        /// Each of these three tests treats a null node as not matching.
        /// </summary>
        private static bool IsNodeOnSeam(IRelationalObject node)
        {
            return node?.GetAncestor<PlateSeam>() != null;
        }

        private static bool IsNodeOnCutout(IRelationalObject node)
        {
            return node?.GetAncestor<CutOut>() != null;
        }

        private static bool IsNodeOnStiffener(IRelationalObject node)
        {
            return node?.GetAncestor<Stiffener>() != null;
        }

        /// <summary>
        /// Like the create and move handler, but the affected surfaces come from the deletion
        /// record and nodes are classified by their PreviousParent. All collected panels are
        /// rebuilt in one parallel pass with no dependency levels, and the plate-only call passes
        /// three flags instead of five.
        /// </summary>
        protected override void OnNodesDeletedTypeSpecific(DeletedNodes nodes)
        {
            var panelsContainingChangedUVNodes = new HashSet<Panel>();
            var scantlingsPanelsPlatesChanged = new HashSet<Panel>();
            var scantlingsPanelsStiffenersChanged = new HashSet<Panel>();

            // Returns early when the record or its affected panels are missing, so no spans or
            // relations are touched.
            if (nodes?.AffectedPanels == null)
                return;

            var panels = nodes.AffectedPanels.ToList();
            foreach (var surfaceConcept in panels)
            {
                // GetScantlingsPanel may return null, which is added as is and skipped by the
                // null-conditional call in the final loop.
                panelsContainingChangedUVNodes.Add(surfaceConcept.GetScantlingsPanel());
            }

            StiffenerSpansCreator.CreateSpansWhenGeometryAddedOrChanged(this, panels);

            // Collect the panels that are affected by the move/deletion/creation
            foreach (var panel in StructuralObjects.SelectMany(so => so.Panels))
            {
                foreach (var surfaceConcept in panels)
                {
                    if (panel.IsReferencingGeometry(surfaceConcept, out bool platesChanged, out bool stiffenersChanged))
                    {
                        panelsContainingChangedUVNodes.Add(panel);

                        if (platesChanged)
                        {
                            scantlingsPanelsPlatesChanged.Add(panel);
                            break;
                        }
                        if (!stiffenersChanged) { break; }
                        scantlingsPanelsStiffenersChanged.Add(panel);
                        break;
                    }
                }
            }

            // A node whose previous parent sits under a plate group or a cutout counts as a plate
            // change, and one under a stiffener counts as a stiffener change; the plate test runs
            // first.
            foreach (var node in nodes)
            {
                if (node.PreviousParent.GetAncestor<GeneralPlateGroup>() != null ||
                    node.PreviousParent.GetAncestor<GeneralCutOut>() != null)
                {
                    scantlingsPanelsPlatesChanged.Add(node.PreviousParent.GetAncestor<Panel>());
                    panelsContainingChangedUVNodes.Add(node.PreviousParent.GetAncestor<Panel>());
                }
                else if (node.PreviousParent.GetAncestor<Stiffener>() != null)
                {
                    scantlingsPanelsStiffenersChanged.Add(node.PreviousParent.GetAncestor<Panel>());
                    panelsContainingChangedUVNodes.Add(node.PreviousParent.GetAncestor<Panel>());
                }
            }

            // ToList takes a snapshot of the set so the parallel loop never enumerates the HashSet
            // directly.
            Parallel.ForEach(panelsContainingChangedUVNodes.ToList(), p =>
            {
                if (p != null && scantlingsPanelsPlatesChanged.Contains(p) && !scantlingsPanelsStiffenersChanged.Contains(p))
                {
                    // For a panel that is in both sets or in neither, the else branch runs the
                    // default full UpdateRelations.
                    p.UpdateRelations(new List<ResultItem>(),false, true, true);
                }
                else if (p != null && !scantlingsPanelsPlatesChanged.Contains(p) && scantlingsPanelsStiffenersChanged.Contains(p))
                {
                    p.UpdateRelations(new List<ResultItem>(), false, true, false, true);
                }
                else
                {
                    p?.UpdateRelations();
                }
            });
        }

        /// <summary>
        /// Creates one structural object per object of the source part, copies its content, and
        /// records each original-to-copy pair in the mapping so OnGeometryCopiedFrom can look the
        /// copies up. Everything runs inside an InitializationScope built from this part's
        /// undo/redo, data-flow and journal services and the geometry async service.
        /// </summary>
        private void CopyScantlingsFrom(StructuralPartModel model, ICopyMappings mapping)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(),
                GeometryAsyncService.Service))
            {
                // The part-level positions are emptied and not copied from the source.
                Positions.Clear();
                foreach (var structureObject in model.StructuralObjects)
                {
                    var copy = CreateStructuralObject(structureObject.Name);
                    copy.CopyFrom(structureObject);
                    // Without this mapping entry the panel loop in OnGeometryCopiedFrom would skip
                    // this structural object.
                    mapping.AddNewMapping(structureObject, copy);
                }
            }
        }

        /// <summary>
        /// For a structural source part this copies structural objects first, then copies each
        /// original panel onto the copy of its first surface concept and connects the copy to that
        /// surface. A panel is skipped when its structural object, surface or surface copy is
        /// missing, or when CreateCopy returns null.
        /// </summary>
        protected override void OnGeometryCopiedFrom(GeometryPartConceptModel originalPart, ICopyMappings mapping)
        {
            if (!(originalPart is StructuralPartModel orgCrossSection))
                return;

            CopyScantlingsFrom(orgCrossSection, mapping);

            // Copy all panels
            foreach (var structureObject in orgCrossSection.StructuralObjects)
            {
                // Relies on CopyScantlingsFrom having recorded this structural object just above.
                var copyStructureObject = mapping.GetCopy(structureObject);
                if (copyStructureObject == null)
                    continue;

                foreach (var originalPanel in structureObject.Panels)
                {
                    var originalSurface = originalPanel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                    if (originalSurface == null)
                        continue;

                    var copySurface = mapping.GetCopy(originalSurface);
                    if (copySurface == null)
                        continue;

                    // The default implementation returns null for both values, and the nulls are
                    // passed on to CreateCopy.
                    GetNewXStartAndEndForCopiedPanel(copySurface, out var newXStart, out var newXEnd);

                    var copyPanel = originalPanel.CreateCopy(originalPanel.Name, new List<Surface> { copySurface.Surface }, copyStructureObject, new TransformationInfo(), mapping, newXStart, newXEnd);
                    if (copyPanel == null)
                        continue;

                    // Master and slave links are updated from the original panel's nodes through
                    // the mapping, after the copy exists, so the copied nodes can be found.
                    var uvNodes = originalPanel.GetScantlingsGeneralPanels().SelectMany(gp => gp.UVNodes);
                    UpdateMasterAndSlaveNodesAfterCopying(uvNodes, mapping);
                    copyPanel.ConnectToSurfaceConcept(copySurface, false);
                }
            }
        }

        /// <summary>
        /// Makes sure at least one structural object exists, gives each new surface that accepts
        /// scantlings a panel, copies bending and shear efficiency from the original surface's
        /// panel when there is one, and then updates stiffener spans for all added surfaces.
        /// </summary>
        public override void OnGeometryAdded(IEnumerable<SurfaceConceptBase> addedSurfaces, SurfaceConceptBase originalSurface = null)
        {
            // A part without structural objects gets one named "Structure" of type GlobalModel so
            // new panels have somewhere to live.
            if (StructuralObjects.Count == 0)
            {
                var structure = CreateStructuralObject("Structure");
                structure.Type = StructuralType.GlobalModel;
            }

            // Create Panels
            var surfaces = addedSurfaces.ToArray();
            // Read once before the loop; when no original surface is given it is null and
            // efficiencies keep their defaults.
            var origScantlingsPanel = originalSurface?.GetScantlingsPanelThisOrTarget();
            foreach (var surface in surfaces)
            {
                // Surfaces that cannot take scantlings are skipped but still reach the span update
                // below.
                if (surface.CanAddScantlings())
                {
                    Panel panel = surface.IsCombined(out List<SurfaceConceptBase> subSurfaces)
                        ? CreateJoinedPanel(surface, subSurfaces)
                        : surface.CreateScantlingsPanel();

                    // Example: if the original panel has bending efficiency 0.8 and shear
                    // efficiency 0.6, every new panel created in this call gets 0.8 and 0.6.
                    if (origScantlingsPanel != null)
                    {
                        panel.BendingEfficiency = origScantlingsPanel.BendingEfficiency;
                        panel.ShearEfficiency = origScantlingsPanel.ShearEfficiency;
                    }
                }
            }

            // Spans are updated after all panels exist, so spans can be created on any of the new
            // panels.
            StiffenerSpansCreator.CreateSpansWhenGeometryAddedOrChanged(this, surfaces);
        }

        /// <summary>
        /// The joined panel is built from the sub-surfaces first and only then are their own panels
        /// deleted, so the join helper still sees those panels.
        /// </summary>
        private Panel CreateJoinedPanel(SurfaceConceptBase combinedSurface, IReadOnlyCollection<SurfaceConceptBase> subSurfaces)
        {
            var scantlingsPanel = JoinPanelsHelper.CreatePanel(combinedSurface, subSurfaces);
            DeleteScantlingsPanelOnSurfacesToJoin(subSurfaces);
            return scantlingsPanel;
        }

        /// <summary>
        /// For each sub-surface this removes its scantlings panel from the structure through
        /// OnGeometryDeleted, records an undo step for the ScantlingsPanel property going from the
        /// old panel to null, and then clears the link.
        /// </summary>
        private void DeleteScantlingsPanelOnSurfacesToJoin(IEnumerable<SurfaceConceptBase> surfacesToJoin)
        {
            // Add undo/redo action
            foreach (var surfaceConcept in surfacesToJoin)
            {
                // OnGeometryDeleted also calls OnGeometryChanged, so bounds are refreshed once per
                // sub-surface.
                OnGeometryDeleted(new[] {surfaceConcept});
                NauticusHullUndoRedoService.Service.AddUndoRedoAction(
                    new PropertyChangeUndoRedoAction(surfaceConcept,
                        nameof(SurfaceConceptBase.ScantlingsPanel),
                        surfaceConcept.ScantlingsPanel, null, string.Empty)
                );

                // The undo step is recorded before this assignment so it captures the old panel.
                surfaceConcept.ScantlingsPanel = null;
            }
        }

        /// <summary>
        /// Get new X positions of copied panels. Used when generating hull frames.
        /// </summary>
        protected virtual void GetNewXStartAndEndForCopiedPanel(SurfaceConceptBase originalSurface, out LengthParameter newXStart, out LengthParameter newXEnd)
        {
            // The base supplies no new X limits; overrides can return positions for the copy.
            newXStart = null;
            newXEnd = null;
        }

        /// <summary>
        /// Takes over another part's positions list by reference, leaving that part's Positions
        /// null, and adopts each of its structural objects through AddChild inside an
        /// InitializationScope.
        /// </summary>
        protected void ReplaceParent(StructuralPartModel model)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(),
                GeometryAsyncService.Service))
            {
                // No copy is made, so this part and the donor briefly share one list until the
                // donor's reference is cleared on the next line.
                _positions = model.Positions;
                model.Positions = null;

                // AddChild appends each object to this part's StructuralObjects as well as to its
                // children.
                foreach (StructuralObject structureObject in model.StructuralObjects)
                {
                    AddChild(structureObject);
                }
            }
        }

        /// <summary>
        /// True when this model is the global model.
        /// </summary>
        public virtual bool IsGlobalModel =>
            PluginWorkspace.CurrentInstance()?.Current3DModel == this;

        /// <summary>
        /// Refuses while compartments are being generated and allows deleting this part itself when
        /// it is the global model. Otherwise it counts how many kinds of scantlings object a list
        /// holds; mixed lists and single scantlings objects skip the base check and are allowed
        /// only when they belong to this part.
        /// </summary>
        public override bool CanDelete(Object sender, Object item)
        {
            if (IsGeneratingCompartments)
            {
                return false;
            }

            // If this is the global model, and user right clicked on the model, then it is okay to delete this
            if (item == this && IsGlobalModel)
            {
                // The whole part may be deleted only as the global model; any other case with item
                // equal to this goes on to the checks below.
                return true;
            }

            // Counts object kinds, not objects: a list with three stiffeners and one plate gives
            // 2.
            var objectsToDeleteCount = 0;

            if (item is List<object> itemList)
            {
                if (itemList.Any(b => b is Stiffener))
                {
                    objectsToDeleteCount++;
                }

                if (itemList.Any(b => b is PlateSeam))
                {
                    objectsToDeleteCount++;
                }

                if (itemList.Any(b => b is Plate))
                {
                    objectsToDeleteCount++;
                }

                if (itemList.Any(b => b is CutOut))
                {
                    objectsToDeleteCount++;
                }
            }
            else if (
                item is List<IScantlingsObjectWithRubberbandSelection> objectsWithRubberbandSelectionList)
            {
                if (
                    objectsWithRubberbandSelectionList.Any(b => b is Stiffener))
                {
                    objectsToDeleteCount++;
                }

                if (
                    objectsWithRubberbandSelectionList.Any(b => b is PlateSeam))
                {
                    objectsToDeleteCount++;
                }

                if (
                    objectsWithRubberbandSelectionList.Any(b => b is Plate))
                {
                    objectsToDeleteCount++;
                }

                if (
                    objectsWithRubberbandSelectionList.Any(b => b is CutOut))
                {
                    objectsToDeleteCount++;
                }
            }

            // Only items that are not a scantlings object or a typed list of them can fall through
            // to the base check.
            if (!(item is Panel) && !(item is PlateStrake) && !(item is Plate) && !(item is Stiffener) &&
                !(item is List<PlateStrake>) && !(item is PlateSeam) && !(item is List<Plate>) &&
                !(item is List<Stiffener>) && !(item is CutOut) && !(item is List<CutOut>) &&
                !(item is List<PlateSeam>))
            {
                // Example: a List<object> holding one stiffener and one panel gives a count of 1
                // and is not all one kind, so the base decides; a List<object> of stiffeners only
                // skips the base and goes to the ownership test.
                if ((!(item is List<object> list) ||
                    (
                        !list.All(b => b is Stiffener) &&
                        !list.All(b => b is PlateSeam) &&
                        !list.All(b => b is Plate) &&
                        !list.All(b => b is CutOut)
                    )) && objectsToDeleteCount <= 1
                )
                {
                    return base.CanDelete(sender, item);
                }
            }

            // && binds tighter than ||, so this is either a single relational object owned by this
            // part or an enumerable whose relational items are all owned by this part; items that
            // are not IRelationalObject are ignored by OfType.
            return item is IRelationalObject ro && ro.GetAncestor<StructuralPartModel>() == this || item is IEnumerable iro && iro.OfType<IRelationalObject>().All(b => b.GetAncestor<StructuralPartModel>() == this);
        }

        /// <summary>
        /// Works out which typed delete applies to the item, tries the typed deletes in a fixed
        /// order, and falls back to the base only when none of them deleted anything. After a
        /// deletion it resets the workspace selection and publishes a change message for the first
        /// non-null candidate, in the same order.
        /// </summary>
        public override bool Delete(Object sender, Object item)
        {
            if (IsGeneratingCompartments)
            {
                return false;
            }

            // Deleting the part itself is allowed only for the global model, and
            // Clear3DModelCommand shows its own confirmation.
            if (item == this)
            {
                if (IsGlobalModel)
                {
                    Clear3DModelCommand();

                    return true;
                }

                return false;
            }

            // Stays null unless a list holds more than one scantlings object, in which case it
            // carries them for the generic RemoveObjects path.
            List<object> selection = null;

            // Several objects were dropped..
            if (item is List<object> itemList)
            {
                // Counts objects, not kinds: two stiffeners give 2, so selection is set.
                var itemsToDelete = itemList.Where(b => b is Stiffener || b is PlateSeam || b is Plate || b is CutOut)
                                            .ToList();
                if (itemsToDelete.Count > 1)
                {
                    selection = new List<object>();
                    selection.AddRange(itemsToDelete);
                }
            }
            else
            if (
                item is List<IScantlingsObjectWithRubberbandSelection> objectsWithRubberbandSelectionList)
            {
                var itemsToDelete = objectsWithRubberbandSelectionList
                    .Where(b => b is Stiffener || b is PlateSeam || b is Plate || b is CutOut).ToList();
                if (itemsToDelete.Count > 1)
                {
                    selection = new List<object>();
                    selection.AddRange(itemsToDelete);
                }
            }

            // The as-casts leave every candidate null except those matching the item's runtime
            // type.
            var plateStrake = item as PlateStrake;
            var plate = item as Plate;
            var stiffener = item as Stiffener;
            var cutOut = item as CutOut;
            var plateStrakes = item as List<PlateStrake>;
            var cutOuts = item as List<CutOut>;
            // A List<object> made only of cutouts is also treated as a cutout list; the stiffener
            // and plate lists below are built the same way.
            if (cutOuts == null)
            {
                if (item is List<object> objectlistCutOut)
                {
                    if (objectlistCutOut.All(o => o is CutOut))
                    {
                        cutOuts = objectlistCutOut.OfType<CutOut>().ToList();
                    }
                }
            }

            // Seams are gathered by the selection helper and then dropped when none were found or
            // when a mixed selection was built, so mixed selections are handled by the generic
            // list delete.
            var seams = SelectionHelper.GetObjectsOfTypeInSelection<PlateSeam>(item);
            if (seams?.Count == 0 || selection?.Count > 0)
            {
                seams = null;
            }

            var stiffeners = item as List<Stiffener>;
            if (stiffeners == null)
            {
                if (item is List<object> objectlist)
                {
                    if (objectlist.All(o => o is Stiffener))
                    {
                        stiffeners = objectlist.OfType<Stiffener>().ToList();
                    }
                }
            }

            var plates = item as List<Plate>;
            if (plates == null)
            {
                if (item is List<object> objectlist)
                {
                    if (objectlist.All(o => o is Plate))
                    {
                        plates = objectlist.OfType<Plate>().ToList();
                    }
                }
            }

            // Each typed Delete returns false for null input or a declined dialog, so the || chain
            // moves on to the next candidate and stops at the first one that deletes.
            if (Delete(plateStrake) || Delete(plateStrakes) || Delete(plate) || Delete(plates) || Delete(stiffener) ||
                Delete(stiffeners) || Delete(cutOut) || Delete(cutOuts) || Delete(seams) || Delete(selection))
            {
                // Both services are resolved only after a deletion; if either is missing nothing
                // is published, but true is still returned.
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                var workspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                if (eventAggregator != null && workspace != null)
                {
                    // The selection is reset before publishing so listeners do not see deleted
                    // objects still selected.
                    workspace.SelectionContext.Reset();

                    // The published list follows the same priority as the delete chain, with
                    // single objects wrapped in a one-item list.
                    if (plateStrake != null)
                    {
                        PublishMessageAfterDeleting(new List<object> {plateStrake});
                    }
                    else if (plateStrakes != null)
                    {
                        PublishMessageAfterDeleting(plateStrakes);
                    }
                    else if (plate != null)
                    {
                        PublishMessageAfterDeleting(new List<object> {plate});
                    }
                    else if (plates != null)
                    {
                        PublishMessageAfterDeleting(plates);
                    }
                    else if (stiffener != null)
                    {
                        PublishMessageAfterDeleting(new List<object> {stiffener});
                    }
                    else if (stiffeners != null)
                    {
                        PublishMessageAfterDeleting(stiffeners);
                    }
                    else if (cutOut != null)
                    {
                        PublishMessageAfterDeleting(new List<object> {cutOut});
                    }
                    else if (cutOuts != null)
                    {
                        PublishMessageAfterDeleting(cutOuts);
                    }
                    else if (seams != null)
                    {
                        PublishMessageAfterDeleting(seams);
                    }
                    else if (selection != null)
                    {
                        PublishMessageAfterDeleting(selection);
                    }
                    else
                    {
                        PublishMessageAfterDeleting(null);
                    }
                }
            }
            else
            {
                // The base handles items that none of the typed deletes removed.
                return base.Delete(sender, item);
            }

            return true;
        }

        /// <summary>
        /// Asks for confirmation, then clears the part, stamps the structure property and layout
        /// times, updates LastModified only if surfaces remain after Clear, and publishes a
        /// GlobalModelModified change.
        /// </summary>
        public void Clear3DModelCommand()
        {
            if (V20MessageBox.Show("Do you really want to delete the 3D model?", "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
                V20MessageBoxResult.Yes)
            {
                Clear();

                ModelState.StructurePropertiesModified = DateTime.Now;
                ModelState.StructureLayoutModified = DateTime.Now;

                // The surface count is read after Clear, so LastModified changes only when
                // surfaces survive the clear.
                if (Surfaces.Count > 0)
                {
                    LastModified = DateTime.Now;
                }

                // Passing GlobalModelModified explicitly avoids the default of GlobalModelModified
                // combined with Other in PublishMessageAfterDeleting.
                PublishMessageAfterDeleting(null, ChangeIncidents.GlobalModelModified);
            }
        }

        /// <summary>
        /// Cross-section parts publish a CrossSectionChanged message for the structure; other parts
        /// publish WorkspaceChanged on the current plugin workspace and clear a fixed set of log
        /// categories. Nothing is published when there is no event aggregator or, for
        /// non-cross-section parts, no plugin workspace.
        /// </summary>
        private void PublishMessageAfterDeleting(IEnumerable<object> deletedItems, ChangeIncidents changeInfo = 0)
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator == null)
                return;

            // The cast is repeated below because the message constructor takes the part as
            // ICrossSectionPart.
            if (this is ICrossSectionPart)
            {
                eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Changed, CrossSectionChangeMode.Structure, this as ICrossSectionPart, null, deletedItems));
            }
            else
            {
                var workspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                if (workspace == null)
                    return;

                // A zero value means the caller gave no change info, so the combined default flags
                // are used.
                if (changeInfo == 0) changeInfo = ChangeIncidents.GlobalModelModified | ChangeIncidents.Other;
                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace, null,
                     deletedItems) { ChangeInfo = changeInfo });
                // Log categories are cleared only on the workspace path, after the message has
                // been published.
                LogService.ClearMessageCategory(@"Export");
                LogService.ClearMessageCategory(Constants.LogServiceModellingCategory);
                LogService.ClearMessageCategory(@"Importing");
                LogService.ClearMessageCategory(@"OCX import");
                LogService.ClearMessageCategory(@"Copy/Paste");
                LogService.ClearMessageCategory(@"Scripting");
                LogService.ClearMessageCategory(@"System Error");
            }
        }

        /// <summary>
        /// Builds the confirmation text with one line per non-empty group. Example: two strake
        /// plates, one other plate and three stiffeners give "Delete selected:" followed by "2
        /// plates strake(s)", "1 plate(s)" and "3 stiffener(s)", each on its own line.
        /// </summary>
        public static string DeleteMessageText(List<object> objectList)
        {
            var strakes = objectList.Where(b => b is PlateStrakePlate).Cast<PlateStrakePlate>().ToList();
            var deleteMessageText = "Delete selected:\n";
            if (strakes.Count > 0)
            {
                deleteMessageText += string.Format(@"{0} plates strake(s)" + "\n",
                    strakes.Count);
            }
            var seams = objectList.Where(b => b is PlateSeam).Cast<PlateSeam>().ToList();
            if (seams.Count > 0)
            {
                deleteMessageText += string.Format(@"{0} plate seam(s)" + "\n", seams.Count);
            }

            // Strake plates are excluded here so they are counted only on the strake line.
            var plates = objectList.Where(b => b is Plate && !(b is PlateStrakePlate)).Cast<Plate>().ToList();
            if (plates.Count > 0)
            {
                deleteMessageText += string.Format(@"{0} plate(s)" + "\n", plates.Count);
            }

            var stiffeners = objectList.Where(b => b is Stiffener).Cast<Stiffener>().ToList();
            if (stiffeners.Count > 0)
            {
                deleteMessageText += string.Format("{0} stiffener(s)\n", stiffeners.Count);
            }
            var cutOuts = objectList.Where(b => b is CutOut).Cast<CutOut>().ToList();
            if (cutOuts.Count > 0)
            {
                deleteMessageText += string.Format("{0} cutout(s)\n", cutOuts.Count);
            }

            return deleteMessageText;
        }

        /// <summary>
        /// A null list returns false without a dialog, letting the caller's chain move on; on Yes
        /// the panel helper removes the mixed objects and its result is returned.
        /// </summary>
        private static Boolean Delete(List<object> objectList)
        {
            if (objectList == null)
            {
                return false;
            }

            if (V20MessageBox.Show(DeleteMessageText(objectList), "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
                V20MessageBoxResult.Yes)
            {
                return Panel.RemoveObjects(objectList);
            }

            return false;
        }

        /// <summary>
        /// Asks by strake name and removes the strake through its own parent panel.
        /// </summary>
        private static Boolean Delete(PlateStrake plateStrake)
        {
            if (plateStrake == null)
            {
                return false;
            }

            if (V20MessageBox.Show(string.Format("Delete plate strake {0}?", plateStrake.Name), "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
                V20MessageBoxResult.Yes)
            {
                return plateStrake.ParentPanel.RemoveStrake(plateStrake);
            }

            return false;
        }

        /// <summary>
        /// All strakes are handed to the parent panel of the first one, and an empty list returns
        /// false without a dialog.
        /// </summary>
        private static Boolean Delete(List<PlateStrake> plateStrakes)
        {
            if (plateStrakes != null && plateStrakes.Any() &&
                V20MessageBox.Show("Delete selected plate strakes?",
                    "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
            {
                // RemoveStrakes receives the whole list, including strakes whose ParentPanel
                // differs from the first.
                return plateStrakes[0].ParentPanel.RemoveStrakes(plateStrakes);
            }

            return false;
        }

        /// <summary>
        /// The prompt is generic for cross-section parts and names the plate otherwise; because of
        /// &amp;&amp;, RemovePlate runs only after a Yes.
        /// </summary>
        private static Boolean Delete(Plate plate)
        {
            if (plate == null)
            {
                return false;
            }

            return V20MessageBox.Show(plate.ParentPart is ICrossSectionPart
                    ? "Delete selected plate?"
                    : string.Format("Delete plate {0}?", plate.ScriptableName),
                    "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
                   V20MessageBoxResult.Yes && Panel.RemovePlate(plate);
        }

        /// <summary>
        /// Null and empty lists give false without a dialog, a single plate goes to the
        /// single-plate prompt, and larger lists get one shared question before RemovePlates.
        /// </summary>
        private static Boolean Delete(List<Plate> plates)
        {
            if (plates == null)
            {
                return false;
            }

            if (plates.Count == 0)
            {
                return false;
            }

            // Example: a list with one plate shows "Delete plate NAME?" rather than "Delete
            // selected plates?".
            if (plates.Count == 1)
            {
                return Delete(plates[0]);
            }

            if (V20MessageBox.Show("Delete selected plates?",
                    "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
            {
                return Panel.RemovePlates(plates);
            }

            return false;
        }

        /// <summary>
        /// Same pattern as the plate list: a single cutout uses the named prompt, and larger lists
        /// are removed through the panel helper after one question.
        /// </summary>
        private static Boolean Delete(List<CutOut> cutOuts)
        {
            if (cutOuts == null)
            {
                return false;
            }

            if (cutOuts.Count == 0)
            {
                return false;
            }

            if (cutOuts.Count == 1)
            {
                return Delete(cutOuts[0]);
            }

            if (cutOuts.Count > 1)
            {
                if (V20MessageBox.Show("Delete selected openings?",
                        "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
                {
                    return Panel.RemoveCutOutsOnPanels(cutOuts);
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the cutout through its own Parent only after a Yes.
        /// </summary>
        private static Boolean Delete(CutOut cutOut)
        {
            if (cutOut == null)
            {
                return false;
            }

            return V20MessageBox.Show(string.Format("Delete cutout {0}?", cutOut.Name), "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
                   V20MessageBoxResult.Yes &&
                   cutOut.Parent.RemoveCutOut(cutOut);
        }

        /// <summary>
        /// The prompt wording follows the part type as for plates, and removal goes through the
        /// stiffener's own panel.
        /// </summary>
        private static Boolean Delete(Stiffener stiffener)
        {
            if (stiffener == null)
            {
                return false;
            }

            return V20MessageBox.Show(stiffener.ParentPart is ICrossSectionPart ? "Delete selected stiffener?" : string.Format("Delete stiffener {0}?", stiffener.ScriptableName),
                "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes && stiffener.Panel.RemoveStiffener(stiffener);
        }

        /// <summary>
        /// Null and empty lists give false, one stiffener uses the single prompt, and more than one
        /// get a shared question before RemoveStiffeners.
        /// </summary>
        private static Boolean Delete(List<Stiffener> stiffeners)
        {
            if (stiffeners == null)
            {
                return false;
            }

            if (stiffeners.Count == 0)
            {
                return false;
            }

            if (stiffeners.Count == 1)
            {
                return Delete(stiffeners[0]);
            }

            if (stiffeners.Count > 0 && V20MessageBox.Show("Delete selected stiffeners?",
                    "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
            {
                return Panel.RemoveStiffeners(stiffeners);
            }

            return false;
        }

        /// <summary>
        /// Asks by seam name; on Yes the static panel helper removes the seam.
        /// </summary>
        private static Boolean Delete(PlateSeam seam)
        {
            if (seam == null)
            {
                return false;
            }

            return V20MessageBox.Show(string.Format("Delete seam {0}?", seam.ScriptableName),
                "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes && Panel.RemoveSeam(seam);
        }

        /// <summary>
        /// Same list handling as stiffeners: null and empty return false and a single seam uses the
        /// named prompt.
        /// </summary>
        private static Boolean Delete(List<PlateSeam> seams)
        {
            if (seams == null)
            {
                return false;
            }

            if (seams.Count == 0)
            {
                return false;
            }

            if (seams.Count == 1)
            {
                return Delete(seams[0]);
            }

            if (seams.Count > 0 && V20MessageBox.Show("Delete selected plate seams?",
                    "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
            {
                return Panel.RemoveSeams(seams);
            }

            return false;
        }

        /// <summary>
        /// Removes scantlings concepts without dialogs, grouped by type in the order seams,
        /// stiffeners, plates, cutouts; each helper receives a possibly empty filtered list.
        /// </summary>
        protected override void DeleteConceptsTypeSpecific<T>(List<T> conceptList)
        {
            if (conceptList == null)
            {
                return;
            }

            // Seams are passed as a lazy OfType sequence, while the other groups are materialised
            // with ToList.
            Panel.RemoveSeams(conceptList.OfType<PlateSeam>());
            Panel.RemoveStiffeners(conceptList.OfType<Stiffener>().ToList());
            Panel.RemovePlates(conceptList.OfType<Plate>().ToList());
            Panel.RemoveCutOutsOnPanels(conceptList.OfType<CutOut>().ToList());
        }

        /// <summary>
        /// Stops at the first member panel that cannot be deleted and returns that panel's message;
        /// an empty multi-panel can be deleted with an empty message.
        /// </summary>
        public override bool CanDeletePanel(MultiGeneralPanel3D panel, out string errorMessage)
        {
            errorMessage = "";
            foreach (var generalPanel3D in panel.Panels)
            {
                if (!CanDeletePanel(generalPanel3D, out errorMessage))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A geometry panel is blocked as soon as any stiffener on any scantlings panel has a path
        /// referencing it.
        /// </summary>
        public override bool CanDeletePanel(GeneralPanel3DBase panel, out string errorMessage)
        {
            errorMessage = "";

            foreach (var p in StructuralObjects.SelectMany(so => so.Panels))
            {
                if (p.GetAllStiffeners().Any(s => s.Path.IsReferencingGeometry(panel)))
                {
                    errorMessage = "Cannot delete panel that is referenced by stiffeners.";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs before the surfaces are removed, so the span creator can still reach the geometry
        /// being deleted.
        /// </summary>
        public override void OnDeletingGeometry(IEnumerable<SurfaceConceptBase> deletedSurfaces)
        {
            StiffenerSpansCreator.CreateSpansWhenGeometryDeleted(this, deletedSurfaces);
        }

        /// <summary>
        /// Removes each surface's scantlings panel without a bounds update and then calls
        /// OnGeometryChanged once for the whole batch.
        /// </summary>
        public override void OnGeometryDeleted(IEnumerable<SurfaceConceptBase> deletedSurfaces)
        {
            foreach (var s in deletedSurfaces)
            {
                OnSurfaceDeleted(s, false);
            }

            OnGeometryChanged();
        }

        /// <summary>
        /// The single-surface override refreshes bounds immediately by passing true.
        /// </summary>
        protected override void OnSurfaceDeleted(SurfaceConceptBase surface)
        {
            OnSurfaceDeleted(surface, true);
        }

        /// <summary>
        /// Finds the surface's scantlings panel, resets symmetry to N on a transformed panel's
        /// reference panel under a data-flow suspension scope, and removes the panel from its
        /// structural object; bounds are refreshed only when updateBoundingBox is true.
        /// </summary>
        private void OnSurfaceDeleted(SurfaceConceptBase surface, bool updateBoundingBox)
        {
            var p = GetScantlingsPanel(surface);
            if (p != null)
            {
                // Data flow is suspended only around the symmetry change; the removal from the
                // structural object below runs outside the scope.
                using (new SuspendDataFlowServiceScope(false))
                {
                    if (p is TransformedPanel pTransformed)
                    {
                        var referencePanel = pTransformed.ReferencePanel.Panel;
                        if (referencePanel.HasValue)
                        {
                            referencePanel= pTransformed.ReferencePanel.Panel;
                            referencePanel.Value.SetSymmetryOnDescendants(EnumSymmetry.N);
                        }
                    }
                }

                // With only one structural object that object is returned without checking
                // membership; see GetStructuralObjectOf.
                var structure = GetStructuralObjectOf(p);
                if (structure != null)
                {
                    structure.Panels.Remove(p);
                }
            }
            // Batch callers pass false and call OnGeometryChanged once themselves.
            if (updateBoundingBox)
                OnGeometryChanged();
        }

        /// <summary>
        /// Rebuilds each structural object's panel list by clearing it and re-adding the panels to
        /// keep, which preserves their order. Example: panels [A, B, C] with B to delete become [A,
        /// C].
        /// </summary>
        protected override void DeletePanels_PerformanceOptimized(ICollection<IPanel> panelsToDelete)
        {
            foreach (var so in StructuralObjects)
            {
                var list = so.Panels.ToList();
                so.Panels.Clear();
                foreach (var pPV in list)
                    if (!panelsToDelete.Contains(pPV))
                        so.Panels.Add(pPV);
            }
        }

        /// <summary>
        /// Dispatches on what owns the general panel: a surface is deleted as geometry, otherwise
        /// the first matching ancestor among stiffener, cutout and plate seam is removed from its
        /// panel.
        /// </summary>
        public override void DeleteGeneralPanelParent(GeneralPanel generalPanel)
        {
            if (generalPanel == null)
                return;

            // A general panel attached to a surface goes through DeleteGeneralPanel and none of
            // the ancestor checks below run.
            if (generalPanel.NodeSurface != null)     // Surfaces
            {
                DeleteGeneralPanel(generalPanel.NodeSurface);
                return;
            }

            // Ancestors are tested in the order stiffener, cutout, seam, so a general panel with
            // more than one such ancestor is handled by the first match.
            if (generalPanel.HasAncestorOfType(out Stiffener stiff))   // Stiffeners
            {
                generalPanel.GetAncestor<Panel>()
                            ?.RemoveStiffener(stiff);
            }
            else if (generalPanel.HasAncestorOfType(out GeneralCutOut gco))       // Cutouts
            {
                generalPanel.GetAncestor<Panel>()
                            ?.RemoveCutOut(gco);
            }
            else if (generalPanel.HasAncestorOfType(out PlateSeam seam))       // Plate seams
            {
                Panel.RemoveSeams(new[] { seam });
            }
        }

        /// <summary>
        /// Resets part-level scantlings data: material codes to 0, high-strength heights to 0,
        /// positions and structural objects removed, imported compartments cleared when the import
        /// options include the compartment model, and the failure list emptied.
        /// </summary>
        protected override void ClearChildrenTypeSpecific()
        {
            Material_AbDeck = 0;
            Material_Between = 0;
            Material_Bottom = 0;
            Material_Deck = 0;

            // Reading these properties creates the relational parameters if they did not exist
            // yet, so they exist after a clear.
            HSSteel_Bottom.ValueInMeter = 0;
            HSSteel_Deck.ValueInMeter = 0;

            _positions.Clear();

            // Removal runs from the last index down so the remaining indices stay valid.
            for (var i = StructuralObjects.Count - 1; i >= 0; i--)
            {
                StructuralObjects.RemoveAt(i);
            }

            // Imported compartments are kept unless compartment models are part of the import
            // options.
            if (ImportOptions.IncludeCompartmentModel)
            {
                ClearAnyImported3DCompartments();
            }

            _failedObjects.Clear();
        }

        public string PathForJsonFilesLocalCache { get; set; }

        /// <summary>
        /// For each surface whose scantlings panel belongs to a structural object, records an undo
        /// step with the panel's current index and then removes it inside an InitializationScope;
        /// surfaces without such a panel are skipped.
        /// </summary>
        private void RemovePanelsAndCreateUndoActions(IEnumerable<SurfaceConceptBase> panels)
        {
            foreach (var p in panels)
            {
                var scantlingspanel = GetScantlingsPanel(p);
                if (scantlingspanel?.StructuralObject != null)
                {
                    // The old index is read before the removal below; afterwards IndexOf would
                    // return -1.
                    GetUndoRedoService()?.AddUndoRedoAction(
                        new CollectionChangeUndoRedoActionNoCommand(scantlingspanel.StructuralObject.Panels,
                            NotifyCollectionChangedAction.Remove, null, new List<Panel> {scantlingspanel},
                            -1, scantlingspanel.StructuralObject.Panels.IndexOf(scantlingspanel)));
                    // The removal itself runs in a scope opened with false, while the undo step is
                    // registered outside it.
                    using (new InitializationScope(false))
                    {
                        scantlingspanel.StructuralObject.Panels.Remove(scantlingspanel);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a scantlings panel for each new surface and records an undo step using the
        /// panel's index in the first structural object; a "Structure" object is created first if
        /// none exists.
        /// </summary>
        private void AddPanelAndCreateUndoAction(IEnumerable<SurfaceConceptBase> panels)
        {
            foreach (var p in panels)
            {
                // Always the first structural object, looked up again on each iteration.
                var structure = StructuralObjects.FirstOrDefault();
                Panel panel;
                using (new InitializationScope(false))
                {
                    if (structure == null)
                    {
                        structure = CreateStructuralObject(@"Structure");
                    }

                    // Both creation of the structure and of the panel happen in a scope opened
                    // with false; the undo step below is added afterwards.
                    panel = p.CreateScantlingsPanel(null);
                }

                // IndexOf returns -1 if the new panel is not in that structure's panel list.
                GetUndoRedoService()?.AddUndoRedoAction(
                    new CollectionChangeUndoRedoActionNoCommand(structure.Panels, NotifyCollectionChangedAction.Add,
                        new List<Panel> {panel}, null, structure.Panels.IndexOf(panel)));
            }
        }

        /// <summary>
        /// Order matters: old panels are removed before new ones are added, positions and
        /// projections are recomputed from the panels, and only then are stiffener spans updated
        /// with both surface lists.
        /// </summary>
        protected override void OnAddedAndRemovedSurfaces(List<SurfaceConceptBase> oldPanels, List<SurfaceConceptBase> allNewPanels)
        {
            RemovePanelsAndCreateUndoActions(oldPanels);
            AddPanelAndCreateUndoAction(allNewPanels);

            // Each structural object derives its positions from the panel set as it stands after
            // the add and remove steps.
            foreach (var structureObject in StructuralObjects)
            {
                structureObject.UpdatePositionsAndProjectionListFromPanels();
            }

            StiffenerSpansCreator.CreateSpansWhenGeometryChanged(this, oldPanels, allNewPanels);
        }

        /// <summary>
        /// With exactly one structural object that object is returned without a membership check;
        /// otherwise the first object whose panels contain the panel is returned, or null.
        /// </summary>
        private StructuralObject GetStructuralObjectOf(Panel panel)
        {
            if (StructuralObjects.Count == 1)
            {
                return StructuralObjects[0];
            }

            return StructuralObjects.FirstOrDefault(str => str.Panels.Contains(panel));
        }

        /// <summary>
        /// Mirrors the scantlings panels of the mirrored surfaces, links the mirrored panels to the
        /// mirrored girder wizards, and registers one batch of undo actions for the new panels when
        /// any were made.
        /// </summary>
        protected override void MirrorPartSpecificContent(IEnumerable<SurfaceConceptBase> oldSortedPanels, ICopyMappings mapping)
        {
            var newScantlingsPanels = CreateMirroredScantlingsPanels(oldSortedPanels, mapping);

            SetPanelOnMirroredGirders(mapping);

            if (newScantlingsPanels.Count > 0)
            {
                AddMirrorUndoRedoAction(null, null, newScantlingsPanels);
            }
        }

        /// <summary>
        /// For each girder wizard with a copy in the mapping, appends the mirrored copy of each of
        /// its assigned panels to the copy's list; panels without a copy are skipped, and nothing
        /// happens without a mapping.
        /// </summary>
        private void SetPanelOnMirroredGirders(ICopyMappings mapping)
        {
            if (mapping == null)
            {
                return;
            }
            // Take all the panels associated with the girders in SurfaceWizardProperties list
            // Get the mirrored version of each panel and add it to the corresponding original girder.
            foreach (var origSurfWizzProp in SurfaceWizardProperties.OfType<SingleSkinGirderWizardProperties>())
            {
                // Girder wizards without a mapped copy are skipped entirely.
                if (mapping.TryGetCopy(origSurfWizzProp, out SingleSkinGirderWizardProperties mirrSurfWizzProp))
                {
                    foreach (var origPanel in origSurfWizzProp.Panels.Where(p => p.HasValue))
                    {
                        if (mapping.TryGetCopy(origPanel.Value, out var mirrPanel))
                        {
                            mirrSurfWizzProp.Panels.Add(mirrPanel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each original panel to the copied surface, mirrors the panels in the order given by
        /// ToListSortedByDependency, then copies stiffener spans and connections onto the mirrored
        /// objects, all inside one InitializationScope. Returns each new panel with the original's
        /// structural object for the undo actions.
        /// </summary>
        private List<Tuple<Panel,StructuralObject>> CreateMirroredScantlingsPanels(IEnumerable<SurfaceConceptBase> oldSurfaces, ICopyMappings mapping)
        {
            var oldSortedSurfaces = oldSurfaces.ToArray();

            var oldSortedPanelsAndNewSurfaces = new Dictionary<Panel, SurfaceConceptBase>();

            foreach (var originalSurface in oldSortedSurfaces)
            {
                var newSurface = mapping?.GetCopy(originalSurface);
                if (newSurface == null)
                    continue;

                var scantlingsPanel = GetScantlingsPanel(originalSurface);
                if (scantlingsPanel != null)
                {
                    // Each surface must resolve to a different panel, since Dictionary.Add throws
                    // ArgumentException on a repeated key.
                    oldSortedPanelsAndNewSurfaces.Add(scantlingsPanel, newSurface);
                }
            }

            // Panels are resolved again from the surfaces here so the mirroring loop can follow
            // the sorted order.
            var oldSortedPanels = oldSortedSurfaces.Select(s => s.GetScantlingsPanel()).Where(p => p != null)
                .ToListSortedByDependency();

            var newScantlingsPanels = new List<Tuple<Panel, StructuralObject>>();

            using (new InitializationScope(false))
            {
                // Get transformation parameter for defining the original panel's position
                foreach (var originalPanel in oldSortedPanels)
                {
                    // The value taken from the map is the copied surface, even though the variable
                    // is named originalSurface.
                    if (oldSortedPanelsAndNewSurfaces.TryGetValue(originalPanel, out var originalSurface))
                    {
                        GetNewXStartAndEndForCopiedPanel(originalSurface, out var newXStart, out var newXEnd);

                        var mirroredPanel = Mirror(originalPanel, originalSurface, mapping, newXStart, newXEnd);

                        if (mirroredPanel != null)
                        {
                            newScantlingsPanels.Add(new Tuple<Panel, StructuralObject>(mirroredPanel, originalPanel.StructuralObject));
                        }
                    }
                }

                // Copy the stiffener spans and connections to the mirrored panels
                var transInfo = TransformationInfo.CreateMirrorAboutCentreLineInfo();

                // Runs after all panels are mirrored, so the mapping already holds the new spans
                // and connections.
                CopySpansAndConnections(mapping, oldSortedPanels, transInfo);
            }

            return newScantlingsPanels;
        }

        /// <summary>
        /// For every span and stiffener connection of the original panels that has a copy in the
        /// mapping, copies its data with the given transformation; objects without a copy are
        /// skipped, and a null mapping does nothing.
        /// </summary>
        private static void CopySpansAndConnections(ICopyMappings mapping, List<Panel> oldSortedPanels, TransformationInfo transInfo)
        {
            if (mapping == null)
            {
                return;
            }

            foreach (var originalPanel in oldSortedPanels)
            {
                foreach (var span in originalPanel.GetAllStiffeners().SelectMany(s => s.Spans))
                {
                    if (mapping.TryGetCopy(span, out StiffenerSpan newSpan))
                    {
                        newSpan.CopyFrom(span, transInfo, mapping);
                    }
                }

                foreach (var connection in originalPanel.GetAllStiffeners()
                                                        .SelectMany(s => s.StiffenerConnectionConcepts))
                {
                    if (mapping.TryGetCopy(connection, out StiffenerConnectionConcept newConnection))
                    {
                        newConnection.CopyFrom(connection, transInfo, mapping);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the panel has no structural object or a transformed panel in the same
        /// object already refers to it. Otherwise it always makes a transformed copy, reflected in
        /// the Y plane at 0, with " S" appended to the name, so "Girder 1" becomes "Girder 1 S".
        /// </summary>
        public static Panel Mirror(Panel panel, List<Surface> surfs, ICopyMappings mapping = null, LengthParameter newXStart = null, LengthParameter newXEnd = null)
        {
            if (panel?.StructuralObject == null || IsPanelAlreadyMirrored(panel.StructuralObject, panel))
            {
                return null;
            }

            // Reflection in the Y plane at value 0.0 mirrors port to starboard about the centre
            // plane.
            TransformationInfo transformationInfo = new TransformationInfo()
            {
                Axis = EnumIntersectPlane.Y,
                Modification = EnumTransformationType.Reflection,
                TransformationValue = 0.0
            };

            // Unlike the private overload, this one never uses CreateCopy and does not update
            // nodes or connect the copy to a surface.
            return panel.CreateTransformedCopy(panel.Name + " S", surfs, transformationInfo, mapping, newXStart, newXEnd);
        }

        /// <summary>
        /// Uses the same reflection, but chooses CreateTransformedCopy for transformed surfaces and
        /// CreateCopy into the original's structural object otherwise, then updates master and
        /// slave nodes and connects the new panel to the given surface.
        /// </summary>
        private static Panel Mirror(Panel panel, SurfaceConceptBase surfaceConcept, ICopyMappings mapping = null, LengthParameter newXStart = null, LengthParameter newXEnd = null)
        {
            if (panel?.StructuralObject == null || surfaceConcept == null || IsPanelAlreadyMirrored(panel.StructuralObject, panel))
            {
                return null;
            }

            TransformationInfo transformationInfo = new TransformationInfo()
            {
                Axis = EnumIntersectPlane.Y,
                Modification = EnumTransformationType.Reflection,
                TransformationValue = 0.0
            };

            var surfaces = new List<Surface> { surfaceConcept.Surface };
            Panel newPanel;

            // The surface's transformed state decides whether the mirrored panel is a transformed
            // panel or a regular copy.
            if (surfaceConcept.IsTransformed())
            {
                newPanel = panel.CreateTransformedCopy(panel.Name + " S", surfaces, transformationInfo, mapping, newXStart, newXEnd);
            }
            else
            {
                newPanel = panel.CreateCopy(panel.Name + " S", surfaces, panel.StructuralObject, transformationInfo, mapping, newXStart, newXEnd);
            }

            // Update master and slave nodes
            var uvNodes = panel.GetScantlingsGeneralPanels().SelectMany(b => b.UVNodes);
            // Node links are updated even when no new panel was created.
            UpdateMasterAndSlaveNodesAfterCopying(uvNodes, mapping);

            // The null-conditional call leaves the surface unconnected when copying failed.
            newPanel?.ConnectToSurfaceConcept(surfaceConcept, false);

            return newPanel;
        }

        /// <summary>
        /// Looks for any transformed panel in the same structural object whose reference panel is
        /// this panel; null arguments give false.
        /// </summary>
        private static bool IsPanelAlreadyMirrored(StructuralObject structure, Panel panel)
        {
            if (structure != null && panel != null)
            {
                return structure.Panels.Where(p => p is TransformedPanel).Any(transformedPanel =>
                {
                    var tPanel = transformedPanel as TransformedPanel;
                    return tPanel != null && tPanel.ReferencePanel.Panel.Value == panel;
                });
            }

            return false;
        }

        /// <summary>
        /// Only transverse stiffeners with position-based paths are checked, and the node counts as
        /// referenced when it is the reference node of either the start or the end position.
        /// </summary>
        public override bool IsNodeReferencedByScantlingsObject(UVNode node)
        {
            foreach (var strucObj in StructuralObjects)
            {
                var transverseStiffeners = strucObj.Panels.SelectMany(p => p.TransverseStiffeners);
                foreach (var stiff in transverseStiffeners)
                {
                    // The two tests differ only in using the start or the end position; a
                    // stiffener matching either returns true.
                    if (stiff.Path is PathPositions pathPositions &&
                        pathPositions.StartPosition.StructureReference.ReferenceNode.Value == node)
                    {
                        return true;
                    }

                    if (stiff.Path is PathPositions pathPositions2 &&
                        pathPositions2.EndPosition.StructureReference.ReferenceNode.Value == node)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the undo actions for added panels, scantlings panels and multi-panels and registers
        /// each one separately with the undo/redo service.
        /// </summary>
        private void AddMirrorUndoRedoAction(List<SurfaceConceptBase> newPanels,
            List<MultiGeneralPanel3D> newMultiPanels,
            List<Tuple<Panel, StructuralObject>> newScantlingsPanels)
        {
            foreach (var action in GetCollectionChangedUndoRedoActions(
                    addedPanels: newPanels,
                    addedScantlingsPanels: newScantlingsPanels,
                    addedMultiPanels: newMultiPanels))
            {
                GetUndoRedoService().AddUndoRedoAction(action);
            }
        }

        /// <summary>
        /// Starts from the base part's collection actions and appends one action per scantlings
        /// panel: adds use the panel's current index in its structure, removes use the dictionary
        /// key as the old index and -1 as the new one.
        /// </summary>
        private IEnumerable<UndoRedoActionBase> GetCollectionChangedUndoRedoActions(Dictionary<SurfaceConceptBase, MultiGeneralPanel3D> multiPanelMap = null, List<SurfaceConceptBase> addedPanels = null, List<Tuple<Panel, StructuralObject>> addedScantlingsPanels = null, List<MultiGeneralPanel3D> addedMultiPanels = null,
            Dictionary<int, SurfaceConceptBase> removedPanels = null, Dictionary<int, Tuple<Panel, StructuralObject>> removedScantlingsPanels = null, Dictionary<int, MultiGeneralPanel3D> removedMultiPanels = null)
        {
            var actions = base.GetCollectionChangedUndoRedoActions(multiPanelMap, addedPanels, addedMultiPanels, removedPanels, removedMultiPanels);

            if (addedScantlingsPanels != null && addedScantlingsPanels.Count > 0)
            {
                foreach (var kvp in addedScantlingsPanels)
                {
                    // The index is read when the action is built, so the panel must already be in
                    // its structure; otherwise IndexOf gives -1.
                    actions.Add(new CollectionChangeUndoRedoActionNoCommand(kvp.Item2.Panels, NotifyCollectionChangedAction.Add,
                            new List<Panel> { kvp.Item1 }, null, kvp.Item2.Panels.IndexOf(kvp.Item1)));
                }
            }

            if (removedScantlingsPanels != null && removedScantlingsPanels.Count > 0)
            {
                foreach (var kvp in removedScantlingsPanels)
                {
                    // Each key is the index the panel held before removal, as recorded by the
                    // caller.
                    actions.Add(new CollectionChangeUndoRedoActionNoCommand(kvp.Value.Item2.Panels,
                        NotifyCollectionChangedAction.Remove, null, new List<Panel> { kvp.Value.Item1 },
                        index: -1, oldIndex: kvp.Key));
                }
            }

            return actions;
        }

        /// <summary>
        /// Not serialized, and setting it to false turns off connection graphics on every stiffener
        /// of every panel.
        /// </summary>
        [XmlIgnore]
        public bool ShouldCreateConnections3DGraphics
        {
            get
            {
                return _shouldCreateConnections3DGraphics;
            }

            set
            {
                _shouldCreateConnections3DGraphics = value;

                // Setting true only stores the flag; stiffeners are not switched back on here.
                if (!_shouldCreateConnections3DGraphics)
                {
                    foreach (var stiffener in GetPanels().SelectMany(p=>p.GetAllStiffeners()))
                    {
                        stiffener.CanShowConnectionsIn3DGraphics = false;
                    }
                }
            }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }

        /// <summary>
        ///     Determines if we should give a warning to the user when we cannot find
        ///     Ship Data or Materials
        ///     In most cases, we should however, there are contexts where it might not be important.<br/>
        ///     Currently, only the <see cref="CompartmentGenerationModel"/> sets it to false, since compartment
        ///     generation can and does not use Ship Data.<br/>
        ///     Defaults to true.
        /// </summary>
        protected virtual bool ShouldWarnAboutMissingShipData => true;

        /// <summary>
        /// Returns the first ShipData child of the current plugin workspace, or null, and logs
        /// errors when ship data or its materials are missing unless warnings are turned off.
        /// </summary>
        public static ShipData GetShipData(bool shouldWarnAboutMissingShipData = true)
        {
            var service = ServiceContainer.Current.Resolve<IWorkspaceService>();

            var workspace = service?.CurrentWorkspace as PluginWorkspace;

            var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();

            // When ship data is missing, both errors are logged, because shipData?.Materials is
            // null too.
            if (shipData == null && shouldWarnAboutMissingShipData)
            {
                LogService.Error("Cross section part: Ship Data not found in Workspace", true);
            }

            // Returns the ship data even when it has no materials, so callers check Materials
            // themselves.
            if (shipData?.Materials == null && shouldWarnAboutMissingShipData)
            {
                LogService.Error("Cross section part: Materials not found in ship data", true);
            }

            return shipData;
        }

        /// <summary>
        /// Fills only material codes that are still 0 from the ship data materials; codes already
        /// set are kept. Example: Material_Deck 5 stays 5 while a Material_Bottom of 0 takes the
        /// ship data bottom value.
        /// </summary>
        public void SetDefaultMaterialsIfNotAlreadySet(ShipData shipData = null)
        {
            if (shipData == null)
            {
                shipData = GetShipData(ShouldWarnAboutMissingShipData);
            }

            // Without ship data or materials nothing changes, and any warning has already been
            // logged by GetShipData.
            if (shipData?.Materials != null)
            {
                if (Material_AbDeck == 0)
                    Material_AbDeck = shipData.Materials.MaterialAboveDeck;

                if (Material_Deck == 0)
                    Material_Deck = shipData.Materials.MaterialDeck;

                if (Material_Between == 0)
                    Material_Between = shipData.Materials.MaterialBetween;

                if (Material_Bottom == 0)
                    Material_Bottom = shipData.Materials.MaterialBottom;
            }
        }

        /// <summary>
        /// Unlike the material codes, both heights are overwritten unconditionally whenever ship
        /// data materials exist.
        /// </summary>
        public void SetDefaultMaterialHeights(ShipData shipData = null)
        {
            if (shipData == null)
            {
                shipData = GetShipData(ShouldWarnAboutMissingShipData);
            }

            if (shipData?.Materials != null)
            {
                // Values are written in millimetres, which is the unit the ship data heights are
                // given in here.
                HSSteel_Deck.ValueInMillimeter = shipData.Materials.DeckHsHeight;
                HSSteel_Bottom.ValueInMillimeter = shipData.Materials.BottomHsHeight;
            }
        }

        /// <summary>
        /// True when at least one panel of any structural object reports scantlings objects.
        /// </summary>
        protected bool HasScantlingsObjects()
        {
            return StructuralObjects.SelectMany(so => so.Panels).Any(p => p.HasScantlingsObjects);
        }

        /// <summary>
        /// Results count as available only when scantlings objects exist and at least one analysis
        /// on some structural object is marked Calculated.
        /// </summary>
        public bool AreResultsAvailable()
        {
            if (!HasScantlingsObjects())
            {
                return false;
            }

            return StructuralObjects.Any(so =>
                so.Analyses.Count > 0 && so.Analyses.Any(b => b.Calculated));
        }

        /// <summary>
        /// Every exploded surface gets a scantlings panel, existing or newly created, before the
        /// original panel is checked, so panels are created even when there is nothing to transfer;
        /// content is moved only when the original panel has scantlings objects.
        /// </summary>
        public override void OnSurfaceExploded(SurfaceConceptBase surface, List<SurfaceConceptBase> explodedSurfaces)
        {
            // Create scantlings for members if needed
            var explodedPanels = explodedSurfaces.Select(b => b.ScantlingsPanel ?? b.CreateScantlingsPanel())
                                                 .OfType<Panel>().ToList();
            // The cast gives null when the original surface has no Panel, and the method then
            // stops after the new panels have been created.
            var panel = surface.ScantlingsPanel as Panel;
            if (panel == null || !panel.HasScantlingsObjects)
            {
                return;
            }

            ExplodeScantlingsHelper.Explode(panel, explodedPanels);
        }

        /// <summary>
        /// A panel is feasible when a dummy path built from it lies in the same kind of location
        /// plane as the given path and the plane values differ by less than Tolerance.Snap1D.
        /// </summary>
        public virtual IEnumerable<Panel> GetFeasiblePanelsForPath(GeneralUVPath path)
        {
            var availablePanels = GetPanels();
            var feasiblePanels = new List<Panel>();
            foreach (var panel in availablePanels)
            {
                var pathFromPanel = GeneralUVPath.CreateDummyPath(panel);
                // Both the plane kind and the value must match; two planes of the same kind at 12
                // m and 13 m are rejected.
                if (pathFromPanel.GeneralPanel.LocationPlane == path.GeneralPanel.LocationPlane &&
                    Math.Abs(pathFromPanel.GeneralPanel.LocationPlaneValue.ValueInMeter -
                             path.GeneralPanel.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D)
                {
                    feasiblePanels.Add(panel);
                }
            }

            return feasiblePanels;
        }

        /// <summary>
        /// A panel qualifies when the transformation can use every one of its reference surfaces; a
        /// panel with no reference surfaces qualifies because All is true on an empty sequence.
        /// </summary>
        public virtual IEnumerable<Panel> GetFeasiblePanelsForUVSpace(TransformFunctionUv3D transformation,
            IEnumerable<Panel> availablePanels = null)
        {
            availablePanels = availablePanels ?? GetPanels();

            return availablePanels.Where(
                panel => panel.RefSurfaces.All(rs => transformation.CanSurfaceUseTransformation(rs.Surface))).ToList();
        }

        /// <summary>
        /// Wraps the projection in a transfer function and reuses the transformation-based filter.
        /// </summary>
        public IEnumerable<Panel> GetFeasiblePanelsForUVSpace(Projection2D projection2D,
            IEnumerable<Panel> availablePanels = null)
        {
            var transferFunctionProjection = new TransferFunctionProjection2D(projection2D);
            return GetFeasiblePanelsForUVSpace(transferFunctionProjection, availablePanels);
        }

        /// <summary>
        /// Collects every position distance of position-based paths and the U and V parameters of
        /// every node of a UV path's general panel; nothing removes duplicates when several paths
        /// share a general panel.
        /// </summary>
        protected override IEnumerable<LengthParameter> GetModellingLengthParametersTypeSpecific()
        {
            List<LengthParameter> parameters = new List<LengthParameter>();
            var paths = StructuralObjects.SelectMany(so => so.Panels).SelectMany(p => p.GetDescendantsOfTypePathDefinition()).ToList();
            foreach (var path in paths)
            {
                if (path is PathPositions pathPositions)
                {
                    foreach (var position in pathPositions.Positions)
                    {
                        parameters.Add(position.DistanceValue);
                    }
                }
                else
                {
                    // Parameters in path will all be on one plane so no need to test for orientation.
                    if (path is GeneralUVPath uvPath)
                    {
                        // Each node contributes two parameters, U first and then V.
                        foreach (UVNode uVNode in uvPath.GeneralPanel.UVNodes)
                        {
                            parameters.Add(uVNode.UPos);
                            parameters.Add(uVNode.VPos);
                        }
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// Test if intersection with panel should be included in the projection operation. Virtual so that classes deriving from this
        /// can alter the definition of what is in a cross section and what is not.
        /// </summary>
        /// <param name="panel">Panel to be included?</param>
        /// <returns>True if included, else false</returns>
        public virtual bool IncludePanelIntersectionInProjection(Panel panel, Projection2D projection, out PlaneObject intersectionPlane)
        {
            // The out plane is set only when the panel's bounding box touches or crosses the
            // projection plane; null inputs and misses both give false and a null plane.
            intersectionPlane = null;

            if (panel == null || projection == null)
            {
                return false;
            }

            var bb = panel.BoundingBox;
            // Uses the axis-aligned bounding box, so a panel whose box reaches the plane counts
            // even if its geometry does not.
            if (projection.IsTouchingOrCrossingPlane(bb.MinPoint, bb.MaxPoint))
            {
                intersectionPlane = projection.GetPlaneObject();
                return true;
            }

            intersectionPlane = null;
            return false;
        }

        /// <summary>
        /// Test if intersection with surface concept should be included in the projection operation. Virtual so that classes deriving from this
        /// can alter the definition of what is in a cross section and what is not.
        /// </summary>
        /// <param name="surfaceConcept">Surface concept to be included?</param>
        /// <returns>True if included, else false</returns>
        public virtual bool IncludeSurfaceConceptIntersectionInProjection(SurfaceConceptBase surfaceConcept, Projection2D projection, out PlaneObject intersectionPlane)
        {
            // Same bounding-box test as for panels, applied to the surface concept's box.
            intersectionPlane = null;

            if (surfaceConcept == null || projection == null)
            {
                return false;
            }

            var bb = surfaceConcept.BoundingBox;
            if (projection.IsTouchingOrCrossingPlane(bb.MinPoint, bb.MaxPoint))
            {
                intersectionPlane = projection.GetPlaneObject();
                return true;
            }

            intersectionPlane = null;
            return false;
        }

        /// <summary>
        /// Only the snappables that also carry a path definition are passed to the snapping
        /// context; others are dropped.
        /// </summary>
        public override IObjectSnappingContext GetSnapContext(IEnumerable<ISnappable> objectsToSnap)
        {
            return new StructuralPartObjectSnappingContext(this, objectsToSnap.OfType<IScantlingsObjectWithPathDefinition>());
        }

        /// <summary>
        /// Converts back to ISnappable so the override above builds the context; items that are not
        /// ISnappable are dropped on the way.
        /// </summary>
        public IObjectSnappingContext GetSnapContext(IEnumerable<IScantlingsObjectWithPathDefinition> objectsToSnap)
        {
            return GetSnapContext(objectsToSnap.OfType<ISnappable>());
        }

        /// <summary>
        /// Returns null for projections that are not Projection2D; otherwise a lazy sequence with,
        /// per panel, the first intersection whose projection plane equals the given one, skipping
        /// panels with none.
        /// </summary>
        public IEnumerable<PanelIntersection> GetPanelIntersections(IProjection2D projection2D)
        {
            var proj2D = projection2D as Projection2D;
            if (proj2D == null)
            {
                return null;
            }

            // The query runs on each enumeration, so it reflects the panels present at that time.
            return StructuralObjects.SelectMany(so => so.Panels)
                .Select(p => p.PanelIntersectionList.FirstOrDefault(pInt => pInt.Projection2D.PlaneEquals(proj2D)))
                .Where(pi => pi != null);
        }

        /// <summary>
        /// Matches the CrossSection type only; SingleOrDefault throws InvalidOperationException
        /// when two objects have that type.
        /// </summary>
        public virtual StructuralObject GetCrossSectionStructuralObject()
        {
            return StructuralObjects?.SingleOrDefault(structuralObject => structuralObject.Type == StructuralType.CrossSection);
        }

        /// <summary>
        /// Gets all the panels from the given structural object which can be projected, cross sections always return panels,
        /// eCalculator structural objects should return the panels that is modelled to allow for projections
        /// </summary>
        public virtual IEnumerable<Panel> GetPossibleIntersectingEppPanels(StructuralObject structuralObject)
        {
            // The base returns a copy of all panels of the structural object.
            return structuralObject.Panels.ToList();
        }

        /// <summary>
        /// The base reports no section scantlings cross section and sets the out value to null.
        /// </summary>
        public virtual bool IsSectionScantlingsCrossSection(out ICrossSectionPart cs)
        {
            cs = null;
            return false;
        }

        public bool IsSectionScantlingsCrossSection()
        {
            return IsSectionScantlingsCrossSection(out _);
        }
    }
}
