/*
 * Models a structural panel that owns reference surfaces, plate, stiffener, cut-out and face-plate
 * groups, and start/end X parameters, and derives its extent from the cached bounding box of those
 * surfaces. Child concepts made by the Create methods are placed under the "Geometry" category and
 * filed into the matching relational list by the AddChild override. After XML loading,
 * OnDeserialized re-applies the X-position expressions, rebinds surfaces from the structural part
 * and only then lets each child finish its own deserialization, so the order of those steps
 * matters. Start and end coordinates come either from explicit X parameters or from the bounding
 * box along an axis chosen by AxisAndSortCriterionHelper, and feed the section table. Copy, mirror
 * and split operations build a new panel, attach surfaces first and then copy content into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    ///     Represents a longitudinal(axial) or transverse panel, including all panel geometry, plate and stiffener scantling
    /// </summary>
    [XmlInclude(typeof (TransformedPanel))]
    public partial class Panel : CompositeConcept, IPanel, ISurfaceConceptProvider, IGraphicModelTrackable
    {
        /// <summary>
        /// Created in Init; IsReferencePanel reads it and treats a null list as "not a reference
        /// panel".
        /// </summary>
        private List<SurfaceConceptBase>? _surfaceConcepts;
        private Reference<Panel> _globalModelReference;
        private EnumSortCriterion _sectionTableSortCriterion;
        /// <summary>
        /// Cache filled on the first read of BoundingBox; once set, later reads return it
        /// unchanged.
        /// </summary>
        private BoundingBox? _boundingBox;
        /// <summary>
        /// The four group lists are created on first access and bound to this panel under their
        /// property names.
        /// </summary>
        private RelationalList<PlateGroup>? _plateGroups;
        private RelationalList<StiffenerGroup>? _stiffenerGroups;
        private RelationalList<CutOut>? _cutOuts;
        private RelationalList<FacePlateGroup>? _facePlateGroups;
        /// <summary>
        /// Relational wrappers for the start/end X parameters, created on first access through
        /// StartXPosition and EndXPosition.
        /// </summary>
        private RelationalProperty<LengthParameter>? _startXPosition;
        private RelationalProperty<LengthParameter>? _endXPosition;
        private double _bendingEfficiency;
        private double _shearEfficiency;
        private SectionTable? _sectionTable;
        /// <summary>
        /// Initial value of GeometryCheckPlates and GeometryCheckStiffeners, marking a check value
        /// that has not been assigned.
        /// </summary>
        private const double _unsetVal = -9999.9999;
        private const int _geometryCheckDecimals = 3;
        private const double _geometryCheckTolerance = 0.0015;
        private const double MaxSegmentLengthForCurvedProjection = 0.1;

        public bool UseAcisIfPossible { get; set; } = true;

        // Main surfaces
        [XmlIgnore] public List<PanelIntersection> PanelIntersectionList { get; } = new();

        /// <summary>
        ///     Gets a list of references to surfaces that reside within the physical model.
        /// </summary>
        /// <value>The ref surfaces.</value>
        public new List<RefSurface> RefSurfaces { get; } = new();

        /// <summary>
        /// Not serialized; exposed to consumers only as an IDataFlowSource through
        /// GraphicsContainer.
        /// </summary>
        [NonSerialized] private readonly SurfaceConceptGraphicsContainer _graphicsContainer = new();

        private readonly List<Surface> _trimmedSurfaces = new();

        /// <summary>
        /// Keyed by curve name; UpdateUVTopology adds a copy only for names not yet present, so
        /// each entry keeps the first copy made and is never overwritten there.
        /// </summary>
        private readonly Dictionary<string, Curve> _initialCurvesUVTransformed = new();

        // Member panels:
        [XmlIgnore] public List<Analyses.Epp> Epps { get; } = new();

        // Other properties:
        public double GeometryCheckPlates { get; set; } = _unsetVal;
        public double GeometryCheckStiffeners { get; set; } = _unsetVal;

        /// <summary>
        /// Both constructors run Init so topologies, contours and containers exist before any other
        /// member is used.
        /// </summary>
        public Panel()
        {
            Init();
        }

        public Panel(CompositeConcept parent, string name) : base(parent, name)
        {
            Init();
        }

        /// <summary>
        /// Builds the plate, stiffener and EPP topologies, the surface concept list, the outer
        /// contour and the OCX container inside an InitializationScope. Calling it again replaces
        /// all of these with fresh empty instances.
        /// </summary>
        public void Init()
        {
            using (new InitializationScope(false, false))
            {
                PlateTopology = new RefTopology();
                StiffenerTopology = new RefTopology(false, true, false)
                {
                    ComputeSurfaceNormalCurve = cr => cr?.Curve?.SeamNames?.Count > 0
                };
                EppTopology = new RefTopology();
                _surfaceConcepts = new List<SurfaceConceptBase>();
                OuterContour = new Contour(false);
                OcxGeometryContainer = new OcxGeometryContainer();
            }
        }

        [XmlIgnore]
        public Reference<Panel> GlobalModelReference
        {
            get => _globalModelReference;
            // Assignment goes through SetReference instead of writing the field directly.
            set => SetReference(ref _globalModelReference, value);
        }

        public bool IsPlateStiffener { get; set; } = false;

        /// <summary>
        /// XmlSerializer ShouldSerialize hook: the flag is written only when true, and a missing
        /// element loads back as false.
        /// </summary>
        public bool ShouldSerializeIsPlateStiffener()
        {
            return IsPlateStiffener;
        }

        [XmlIgnore]
        internal EnumIntersectPlane SectionTableLocationPlane { get; private set; }

        /// <summary>
        /// Union of the bounding boxes of all reference surfaces; entries whose Surface is null are
        /// skipped, and with no usable surfaces the result is the box just after Reset.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                if (_boundingBox != null)
                {
                    return _boundingBox;
                }

                _boundingBox = new BoundingBox();
                // Reset runs before the updates so the union starts empty rather than from default
                // coordinates.
                _boundingBox.Reset();
                foreach (var rSurface in RefSurfaces)
                {
                    if (rSurface.Surface is not null)
                    {
                        _boundingBox.Update(rSurface.Surface.BoundingBox);
                    }
                }

                return _boundingBox;
            }
        }

        [XmlIgnore]
        public IDataFlowSource GraphicsContainer => _graphicsContainer;

        [XmlIgnore]
        public bool IsReferencePanel => _surfaceConcepts?.Any(s => s.IsReferenceSurface) == true;

        #region SurfaceConcepts

        [XmlIgnore] public Contour? OuterContour { get; set; } = null;

        /// <summary>
        ///     Contains the transformations done on the panel
        /// </summary>
        [XmlIgnore]
        public OcxGeometryContainer OcxGeometryContainer { get; set; }

        public IExternalReference GetExternalReference()
        {
            return ExternalReference;
        }

        #endregion

        public string? Name { get; set; }

        public RelationalList<PlateGroup> PlateGroups =>
            _plateGroups ?? (_plateGroups = new RelationalList<PlateGroup>(this, nameof(PlateGroups)));

        /// <summary>
        /// Transverse when the X extent is under 0.1; for example MinPoint.X 12.00 and MaxPoint.X
        /// 12.05 give 0.05, so true. Reading BoundingBox here may build the cache.
        /// </summary>
        public bool IsTransverse()
        {
            return Math.Abs(BoundingBox.MinPoint.X - BoundingBox.MaxPoint.X) < 0.1;
        }

        public RelationalList<StiffenerGroup> StiffenerGroups =>
            _stiffenerGroups ??
            (_stiffenerGroups = new RelationalList<StiffenerGroup>(this, nameof(StiffenerGroups)));

        public RelationalList<CutOut> CutOuts =>
            _cutOuts ?? (_cutOuts = new RelationalList<CutOut>(this, nameof(CutOuts)));

        public RelationalList<FacePlateGroup> FacePlateGroups =>
            _facePlateGroups ??
            (_facePlateGroups = new RelationalList<FacePlateGroup>(this, nameof(FacePlateGroups)));

        /// <summary>
        /// True if any valid plate group, any valid stiffener or any cut-out with Validity Valid
        /// exists.
        /// </summary>
        public bool HasScantlingsObjects => GetAllValidPlateGroups().Any() || GetAllValidStiffeners().Any() ||
                                            CutOuts.Any(c => c.Validity == EnumValidation.Valid);

        // Used from XML serializer to access the getter and setter.
        public string StartXPositionExpression
        {
            // Reading or writing this proxy creates the StartXPosition parameter on first use.
            get => StartXPosition.Expression;
            set => StartXPosition.Expression = value;
        }

        public string EndXPositionExpression
        {
            get => EndXPosition.Expression;
            set => EndXPosition.Expression = value;
        }

        [XmlIgnore]
        public bool ShouldCreateConnections3DGraphics
        {
            // Without a StructuralPart the getter reports false and the setter does nothing.
            get => StructuralPart?.ShouldCreateConnections3DGraphics ?? false;
            set
            {
                if (StructuralPart != null)
                {
                    StructuralPart.ShouldCreateConnections3DGraphics = value;
                }
            }
        }

        #region Parameters

        /// <summary>
        /// CreateParameter is the factory the wrapper uses; the wrapper is keyed by the backing
        /// field name, not the property name.
        /// </summary>
        public LengthParameter StartXPosition =>
            (_startXPosition ??=
                new RelationalProperty<LengthParameter>(this, nameof(_startXPosition), CreateParameter<LengthParameter>))
            .Value;

        public LengthParameter EndXPosition =>
            (_endXPosition ??=
                new RelationalProperty<LengthParameter>(this, nameof(_endXPosition), CreateParameter<LengthParameter>))
            .Value;

        #endregion

        #region DeserializeLogic

        /// <summary>
        /// Steps run in order: refresh parameter expressions, rebind surfaces, then finish
        /// children. Children are skipped entirely when any surface could not be rebound.
        /// </summary>
        protected override void OnDeserialized()
        {
            // Force recalculation of StartXPosition and EndXPosition inside parameter (not
            // triggered because the values are not serialized)
            var expressionStartXPosition = StartXPosition.Expression;
            // To be sure that the property call manual update has it called.
            StartXPosition.Expression = "0m";
            // The expression is captured before being overwritten with "0m" and then restored, so
            // each parameter sees two real changes and recalculates its value.
            StartXPosition.Expression = expressionStartXPosition;
            var expressionEndXPosition = EndXPosition.Expression;
            EndXPosition.Expression = "0m";
            EndXPosition.Expression = expressionEndXPosition;
            // Rebinds the RefSurfaces to the Surface objects among the structural part's scantling
            // surfaces; this needs StructuralPart to be set.
            UpdateSurfaceReferences(StructuralPart.GetSurfacesForScantlings().OfType<Surface>().ToList());

            // In case surfaces were not found the refsurface wont have the surfaces either
            if (RefSurfaces.Any(rs => rs.Surface == null))
            {
                return;
            }

            foreach (var plateGroup in PlateGroups)
            {
                // The parent panel is assigned before the child's OnDeserialized so the child can
                // reach this panel while it finishes loading.
                plateGroup.ParentPanel = this;
                ((IRelationalObject)plateGroup).OnDeserialized();
            }

            // Individual stiffeners are finished before the stiffener groups that follow.
            foreach (var stiffener in GetAllStiffeners())
            {
                ((IRelationalObject)stiffener).OnDeserialized();
            }

            foreach (var stiffenerGroup in StiffenerGroups)
            {
                ((IRelationalObject)stiffenerGroup).OnDeserialized();
            }

            foreach (var cutOut in CutOuts)
            {
                // Cut-outs get their Parent restored before their own deserialization completes.
                cutOut.Parent = this;
                ((IRelationalObject)cutOut).OnDeserialized();
            }

            foreach (var facePlateGroup in FacePlateGroups)
            {
                ((IRelationalObject)facePlateGroup).OnDeserialized();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // The graphic model tag is cleared after the base detaching logic has run.
            TagForGraphicModel = null;
        }

        #endregion

        #region Create

        // Update the start and end by looking at the panels if a parameter panel is provided
        private void UpdateStartAndEnd()
        {
            // Either parameter being non-zero selects the explicit branch: Start 0 m and End 25 m
            // give StartCoordinate 0 and EndCoordinate 25. Only when both are zero are the
            // coordinates taken from the bounding box.
            if (Math.Abs(StartXPosition.ValueInMeter) > 0 || Math.Abs(EndXPosition.ValueInMeter) > 0)
            {
                // Both start as end are already given. It can not be derived from the geometry --> used.
                StartCoordinate = StartXPosition.ValueInMeter;
                EndCoordinate = EndXPosition.ValueInMeter;
                // In the explicit branch the section plane is fixed to X; the helper is called
                // only for its sort criterion and its plane output is discarded.
                SectionTableLocationPlane = EnumIntersectPlane.X;
                AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(this,
                    out var intersectPlane, out _sectionTableSortCriterion);
            }
            else
            {
                SetStartAndEndFromBoundingBox();
            }
        }

        /// <summary>
        /// The helper picks the axis, and the bounding box min/max along that axis become the
        /// coordinates; for plane Y with MinPoint.Y -10 and MaxPoint.Y 10 the result is Start -10
        /// and End 10.
        /// </summary>
        private void SetStartAndEndFromBoundingBox()
        {
            var bbox = BoundingBox;
            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(this, out var sectionTableLocation,
                out var sortCriterion);
            SectionTableLocationPlane = sectionTableLocation;
            _sectionTableSortCriterion = sortCriterion;

            switch (sectionTableLocation)
            {
                case EnumIntersectPlane.X:
                    StartCoordinate = bbox.MinPoint.X;
                    EndCoordinate = bbox.MaxPoint.X;
                    break;
                case EnumIntersectPlane.Y:
                    StartCoordinate = bbox.MinPoint.Y;
                    EndCoordinate = bbox.MaxPoint.Y;
                    break;
                case EnumIntersectPlane.Z:
                    StartCoordinate = bbox.MinPoint.Z;
                    EndCoordinate = bbox.MaxPoint.Z;
                    break;
                default:
                    // Any plane other than X, Y or Z aborts with an exception before the
                    // coordinates are changed.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CreateSectionTable(EnumUVPlane uvPlane)
        {
            // Surfaces are passed in RefSurfaces order, including null Surface entries, together
            // with the plane and sort criterion set by the start/end logic above.
            SectionTable = new SectionTable(
                RefSurfaces?.Select(rs => rs.Surface).ToList() ?? new List<Surface>(), SectionTableLocationPlane,
                _sectionTableSortCriterion, uvPlane);
            if (uvPlane == EnumUVPlane.Undefined)
            {
                SectionTable.Create(StartCoordinate, EndCoordinate, 20);
            }
            else
            {
                SectionTable.Create(StartCoordinate, EndCoordinate, 20);
            }
        }

        /// <summary>
        /// Returns a UV plane only if every reference surface reports the same one; an empty list,
        /// a null or Undefined first plane, or any later null or differing plane gives Undefined.
        /// For example XY, XY, XZ stops at the third surface and returns Undefined.
        /// </summary>
        private EnumUVPlane GetUVPlane()
        {
            if (!RefSurfaces.Any())
            {
                return EnumUVPlane.Undefined;
            }

            var uvPlane = RefSurfaces.First().Surface?.GetSuitableAcisUVPlane();

            if (uvPlane == null || uvPlane == EnumUVPlane.Undefined)
            {
                return EnumUVPlane.Undefined;
            }

            // Check if all surfaces have same UV plane:
            for (var i = 1; i < RefSurfaces.Count; i++)
            {
                var newUvPlane = RefSurfaces[i].Surface?.GetSuitableAcisUVPlane();
                if (newUvPlane != null && newUvPlane == uvPlane)
                {
                    continue;
                }

                return EnumUVPlane.Undefined;
            }

            // We have set uvPlane != null when entering foreach:
            return uvPlane!.Value;
        }

        /// <summary>
        /// Applies the UV transform to the plate topology, records one copy of each plate curve per
        /// name, and rebuilds the section table for the stiffener topology only when it has its own
        /// transform function.
        /// </summary>
        internal void UpdateUVTopology()
        {
            PlateTopology.TranformFunctionUv3D.UpdateTopologyUV(PlateTopology);
            foreach (var plateCurve in PlateTopology.GetCurvesForAcisTopology())
            {
                if (!_initialCurvesUVTransformed.ContainsKey(plateCurve.Name))
                {
                    _initialCurvesUVTransformed.Add(plateCurve.Name, plateCurve.CreateCopy());
                }
            }

            if (StiffenerTopology.TranformFunctionUv3D != null)
            {
                ResetSectionTable(StiffenerTopology);
            }
        }

        public PlateStrake CreatePlateStrake(string name)
        {
            // The workspace concept name joins the given name with this panel's ScriptableName,
            // e.g. "S1" on panel "P1" becomes "S1_P1".
            var plateGroup = CreateChild<PlateStrake>($"{name}_{ScriptableName}", "Geometry");
            plateGroup.Name = name;

            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // The end seam is named "Seam" + name; its scriptable name is made unique by the
            // workspace when that service resolves, otherwise the plain text is used.
            var seam = new PathPositions
            {
                Name = $"Seam{name}",
                ScriptableName = workspaceService != null
                    ? workspaceService.CurrentWorkspace.SuggestConceptName("Seam" + name)
                    : "Seam" + name
            };
            plateGroup.SeamEnd = seam;
            plateGroup.ParentPanel = this;
            return plateGroup;
        }

        public GeneralPlateGroup CreateGeneralPlateGroup(string name)
        {
            var plateGroup = CreateChild<GeneralPlateGroup>($"{name}_{ScriptableName}", "Geometry");
            plateGroup.Name = name;
            plateGroup.ParentPanel = this;
            return plateGroup;
        }

        public PlateGroupIndexedFace CreatePlateGroupIndexedFace(string name)
        {
            var plateGroup = CreateChild<PlateGroupIndexedFace>($"{name}_{ScriptableName}", "Geometry");
            plateGroup.Name = name;
            plateGroup.ParentPanel = this;
            return plateGroup;
        }

        // Function to create a scriptable name with the global panel name if this panel is the global panel, else with ParentPanel.ScriptableName
        private string GetScriptableNameSuffix()
        {
            // Global model panels suffix with Name, others with ScriptableName; used for
            // face-plate and named stiffener groups.
            return StructuralPart.IsGlobalModel ? Name : ScriptableName;
        }

        public FacePlateGroup CreateFacePlateGroup(string name)
        {
            var facePlateGroup = CreateChild<FacePlateGroup>($"{name}_{GetScriptableNameSuffix()}", "Geometry");
            facePlateGroup.Name = name;
            facePlateGroup.ParentPanel = this;
            return facePlateGroup;
        }

        public StiffenerGroup CreateStiffenerGroup(string name)
        {
            var stiffenerGroup = CreateChild<StiffenerGroup>($"{name}_{GetScriptableNameSuffix()}", "Geometry");
            stiffenerGroup.Name = name;
            stiffenerGroup.ParentPanel = this;
            return stiffenerGroup;
        }

        public StiffenerGroup CreateStiffenerGroup()
        {
            var stiffenerGroup = CreateChild<StiffenerGroup>($"Gr{StiffenerGroups.Count}_{ScriptableName}", "Geometry");
            var name = $"Gr{StiffenerGroups.Count}";
            GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, StiffenerGroups,
                stiffenerGroup, StiffenerGroups.Count - 1, name));

            stiffenerGroup.Name = name;
            stiffenerGroup.ParentPanel = this;
            return stiffenerGroup;
        }

        public SimplifiedCutout CreateSimplifiedCutout(string name)
        {
            var cutOut = CreateChild<SimplifiedCutout>($"{name}_{ScriptableName}", "Geometry");
            cutOut.Name = name;
            cutOut.Parent = this;
            return cutOut;
        }

        /// <summary>
        /// With applyExtension false the name is used as the concept name unchanged: "CO1" stays
        /// "CO1" instead of becoming "CO1_P1".
        /// </summary>
        public GeneralCutOut CreateGeneralCutOut(string name, bool applyExtension = true)
        {
            var workspaceConceptName = applyExtension ? $"{name}_{ScriptableName}" : name;
            var cutOut = CreateChild<GeneralCutOut>(workspaceConceptName, "Geometry");
            GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, CutOuts, cutOut,
                CutOuts.Count - 1, name));
            cutOut.Name = name;
            cutOut.Parent = this;
            return cutOut;
        }

        /// <summary>
        /// Files a new child concept into its list by type. The checks after the switch are
        /// independent, so a concept matching several of these types goes into each matching list,
        /// while other types are not stored here.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            switch (concept)
            {
                case PlateStrake plateStrake:
                    PlateGroups.Add(plateStrake);
                    break;
                case PlateGroup plateGroup:
                    PlateGroups.Add(plateGroup);
                    break;
            }

            if (concept is FacePlateGroup facePlateGroup)
            {
                FacePlateGroups.Add(facePlateGroup);
            }

            if (concept is StiffenerGroup stiffenerGroup)
            {
                StiffenerGroups.Add(stiffenerGroup);
            }

            if (concept is CutOut cutOut)
            {
                CutOuts.Add(cutOut);
            }
        }

        #endregion

        #region CreateMirroredCopy

        public TransformedPanel? CreateMirroredCopy(string newName, List<Surface> surfaces,
                                                    ICopyMappings? mapping = null)
        {
            // Mirroring is a reflection about the Y axis with value 0, passed on to
            // CreateTransformedCopy.
            var transInfo = new TransformationInfo
            {
                Axis = EnumIntersectPlane.Y,
                Modification = EnumTransformationType.Reflection,
                TransformationValue = 0
            };

            return CreateTransformedCopy(newName, surfaces, transInfo, mapping);
        }

        public TransformedPanel? CreateTransformedCopy(string newName, List<Surface> surfaces,
                                                       TransformationInfo transInfo,
                                                       ICopyMappings? mapping = null,
                                                       LengthParameter? newXStart = null,
                                                       LengthParameter? newXEnd = null)
        {
            // Without a StructuralObject nothing is created and null is returned.
            if (StructuralObject == null)
            {
                return null;
            }

            var panel = StructuralObject.CreateTransformedPanel(newName, newName);
            // Null entries are skipped; surfaces are attached before CopyFrom so the copied
            // content is built against the new panel's surfaces.
            foreach (var surface in surfaces)
            {
                if (surface != null)
                {
                    panel.AddRefSurface(new RefSurface(surface.Name, surface));
                }
            }

            panel.CopyFrom(this, transInfo, mapping, newXStart, newXEnd);
            return panel;
        }

        public Panel CreateCopy(string newName, List<Surface> surfaces, StructuralObject newStructuralObject,
                                TransformationInfo transInfo,
                                ICopyMappings? mapping = null,
                                LengthParameter? newXStart = null,
                                LengthParameter? newXEnd = null)
        {
            // Same sequence as CreateTransformedCopy, but the copy is a plain Panel created inside
            // the given structural object.
            var panel = newStructuralObject.CreatePanel(newName, newName);
            foreach (var surface in surfaces)
            {
                if (surface != null)
                {
                    panel.AddRefSurface(new RefSurface(surface.Name, surface));
                }
            }

            panel.CopyFrom(this, transInfo, mapping, newXStart, newXEnd);
            return panel;
        }
        #endregion

        /// <summary>
        /// A null original does nothing. Otherwise properties are copied before concepts, then the
        /// topology is rebuilt; an original that is not a Panel reaches the copy methods as null.
        /// </summary>
        public void OnPanelSplit(IPanel? originalPanel)
        {
            if (originalPanel == null)
            {
                return;
            }

            CopyPropertiesFrom(originalPanel as Panel, null);
            CopyConceptsFrom(originalPanel as Panel, true, null);
            OnPanelSplit();
        }

        public void OnPanelSplit()
        {
            // Topology is rebuilt with geometric face-to-plate mapping turned off.
            BuildTopology(new BuildTopologyOptions { UseGeometricalFaceToPlateMapping = false });
        }
    }
}
