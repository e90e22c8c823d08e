/*
 * Represents a named geometry part that groups points, curves and surfaces, and lets it be shown
 * in the workspace browser, saved as XML and drawn in 3D. After XML loading, OnDeserialized
 * restores relations, upgrades the model version and rebuilds each child's geometry. OnAttached
 * registers the part for scripting and data flow and adds it to the workspace item list, and
 * OnDetaching removes it. Get3DGraphics builds and stores the graphics model, which
 * Update3DGraphics and DestroyGraphicModel then act on.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts
{
    [Serializable()]
    public class GeometryPartConcept : GeometryPartConceptModel, IConceptCategory, IWorkspaceItem, IHasChanged, IWorkspaceItemScriptingAndDataFlowBlockable, IModel3DFacade
    {
        /// <summary>
        /// Marked XmlIgnore, like FileName, LastTimeActivated and GraphicModel, so Save does not
        /// write it.
        /// </summary>
        [XmlIgnore]
        public string ImageUri { get; set; }

        /// <summary>
        /// Geometry is the only mode in this list, so IsModeSupported is true for Geometry alone.
        /// </summary>
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes =
            new List<PanelViewModeEnum> { PanelViewModeEnum.Geometry };

        /// <summary>
        /// Filled on the first call to GetGeometryParts and then reused.
        /// </summary>
        private List<IGeometryPart> geometryParts;

        #region public properties

        public string Category
        {
            get { return "Geometry"; }
        }

        public string RelativePath
        {
            get { return "GeometryParts"; }
        }

        /// <summary>
        /// Has no XmlIgnore attribute, so Save writes it along with the model.
        /// </summary>
        public StorageLevel StorageLevel { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        /// <inheritdoc />
        public IModelFacade ModelFacade
        {
            get
            {
                return null;
            }
        }

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get { return _supportedModes; }
        }

        public PanelViewModeEnum DefaultMode
        {
            get { return PanelViewModeEnum.Geometry; }
        }

        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }

        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }

        public bool IsSupportingLateLoading { get; set; }

        #endregion public properties

        #region constructors

        public GeometryPartConcept() { }

        /// <summary>
        /// The init of the Geometry Part Concept
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        public GeometryPartConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion constructors

        /// <summary>
        /// Appends each item's own browser node to the parent in list order; an empty list adds
        /// nothing.
        /// </summary>
        private static void AddNode<T>(List<T> objects, BrowserNode parentNode) where T : IBrowserNodeProvider
        {
            foreach (var concept in objects)
            {
                parentNode.Children.Add(concept.GetBrowserNode());
            }
        }
        /// <summary>
        /// Builds up to three collapsed group nodes under the parent, one each for points, curves
        /// and surfaces, and skips a group whose collection is empty.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            // Only a concrete BrowserNode exposes IsExpanded, so other IBrowserNode types keep
            // their state.
            if(parentNode is BrowserNode)
            {
                (parentNode as BrowserNode).IsExpanded = false;
            }
            // A null or blank parent HelpContext becomes empty, so the groups get "_1", "_2" and
            // "_3"; with "Geo" they get "Geo_1", "Geo_2" and "Geo_3".
            var str = string.IsNullOrWhiteSpace(parentNode.HelpContext) ? "" : parentNode.HelpContext;
            
            //add all points to one node
            if (this.Points.Any())
            {
                // The group node points back to this concept, both as its object and as its
                // workspace item.
                var pointNode = new BrowserNode
                {
                    Name = "Points",
                    HelpContext = str + "_1",
                    Object = this,
                    WorkspaceItem = this,
                    IsExpanded = false,
                    ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Point32.png"
                };

                parentNode.Children.Add(pointNode);
                AddNode(Points.Cast<IBrowserNodeProvider>().ToList(), pointNode);

            }
            //add all Curves to one node
            if (this.Curves.Any())
            {
                var curveNode = new BrowserNode
                {
                    Name = "Curves",
                    HelpContext = str + "_2",
                    Object = this,
                    WorkspaceItem = this,
                    IsExpanded = false,
                    ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Curve32.png"
                };
                parentNode.Children.Add(curveNode);
                AddNode(this.Curves.Cast<IBrowserNodeProvider>().ToList(), curveNode);
            }
            //add all surfaces to one node
            if (this.Surfaces.Any())
            {
                var surfNode = new BrowserNode
                {
                    Name = "Surfaces",
                    HelpContext = str + "_3",
                    Object = this,
                    WorkspaceItem = this,
                    IsExpanded = false,
                    ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_SurfaceObject32.png"
                };
                parentNode.Children.Add(surfNode);
                AddNode(this.Surfaces.Cast<IBrowserNodeProvider>().ToList(), surfNode);
            }
        }

        #region interface implementation

        /// <inheritdoc />
        public void Open(System.IO.Stream stream) { }

        /// <inheritdoc />
        public void Save(System.IO.Stream stream)
        {
            // The serializer is built for the concrete type, so every serializable public member
            // of this class and its base is written.
            var serializer = new XmlSerializer(typeof(GeometryPartConcept));
            serializer.Serialize(stream, this);
        }

        #endregion interface implementation

        /// <inheritdoc/>
        public bool HasChanged() { return true; }

        /// <summary>
        /// Order matters: relations are restored first, migration then sets options on old
        /// surfaces, and only then is geometry rebuilt from the definitions.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            UpdateConceptRelationsOnDeserialized();
            MigrateToNewestVersion();
            // Rebuild geometry based on the Surface definition
            foreach (var child in GetChildren())
            {
                // Surface concepts rebuild through the shared asynchronous geometry service; other
                // children rebuild only if they are IGeometryConcept, and the rest are skipped.
                if (child is SurfaceConceptBase surface)
                {
                    surface.BuildGeometry(GeometryAsyncService.Service, null);
                }
                else
                {
                    (child as IGeometryConcept)?.BuildGeometry();
                }
            }

            // Stamps the load time in local time.
            LastModified = System.DateTime.Now;
        }

        /// <summary>
        /// Upgrades an old model one version step at a time. A model from before October 2018 first
        /// gets the intersection options, then reaches January 2023 in the second check without its
        /// NURBS surfaces being touched; a model already at January 2023 or later has each NURBS
        /// surface marked as having its duplicated patches handled.
        /// </summary>
        private void MigrateToNewestVersion()
        {
            if (CurrentXmlVersion < ModelVersion.October2018Version)
            {
                FindImplicitIntersectionsOnOldModels();
                CurrentXmlVersion = ModelVersion.October2018Version;
            }

            if (CurrentXmlVersion < ModelVersion.January2023Version)
            {
                CurrentXmlVersion = ModelVersion.January2023Version;
            }
            else
            {
                foreach (var surfaceNurbs in Surfaces.OfType<SurfaceNurbsConcept>())
                {
                    surfaceNurbs.AreDuplicatedPatchesHandled = true;
                }
            }
        }

        /// <summary>
        /// Only descendant SurfaceConcept instances defined through curves get the new prepare
        /// options; other surfaces keep theirs.
        /// </summary>
        private void FindImplicitIntersectionsOnOldModels()
        {
            foreach (SurfaceConcept oldSurface in GetDescendantsOfTypeSurface().OfType<SurfaceConcept>())
            {
                if (oldSurface.Definition is ThroughCurvesSurfaceDefinition)
                {
                    oldSurface.PrepOptions = new SurfacePrepareOptions(8, 8, true, true, true);
                }
            }
        }

        /// <summary>
        /// Binds to scripting and registers in data flow before the optional surface registration
        /// and before the workspace list is changed.
        /// </summary>
        protected override void OnAttached()
        {
            base.BindToScriptingService(null);
            base.RegisterInDataFlow();
            // The class implements this interface, so the cast always works; what decides the
            // branch is the BlockRegistrationToScriptingAndDataFlow flag.
            if (this is IWorkspaceItemScriptingAndDataFlowBlockable workspaceItemScriptingAndDataFlowBlockable && workspaceItemScriptingAndDataFlowBlockable.BlockRegistrationToScriptingAndDataFlow)
            {
                foreach (var surface in Surfaces)
                {
                    surface.RegisterInDataFlow("Geometry");
                    // A graphics container without a data flow entry is registered under the
                    // part's scriptable name plus the surface name plus "GraphicsContainer", for
                    // example "Part1" and "Hull" give "Part1HullGraphicsContainer"; registration
                    // is skipped if no data flow service is present.
                    if (surface.GraphicsContainer.DataFlowEntry == null)
                    {
                        DataFlowService.Service?.Register("Geometry",
                            base.ScriptableName + surface.Name + "GraphicsContainer", surface.GraphicsContainer);
                    }
                }
            }

            // The check keeps the part from being listed twice when it is attached again.
            if (!GetWorkspace().Items.Contains(this))
            {
                GetWorkspace().Items.Add(this);
            }
        }
        protected override void OnDetaching()
        {
            // Removed from the workspace list before the base detach runs, reversing the order
            // used in OnAttached.
            GetWorkspace().Items.Remove(this);

            base.OnDetaching();
        }


        #region 3D graphics

        #region public visible properties

        /// <inheritdoc />
        [XmlIgnore]
        public Model GraphicModel { get; private set; }
        #endregion public visible properties

        #region public functions

        /// <inheritdoc />
        public override void DestroyGraphicModel()
        {
            // Unregisters the current model's primitives from data flow before dropping the
            // reference, so the next Get3DGraphics call builds a fresh model.
            GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
            GraphicModel = null;
        }

        /// <inheritdoc />
        public void AddViewCases(ICollection<IViewCase> viewCases)
        {
            // Geometry and compartment view cases are added only if missing; import result cases
            // are added only when import results exist.
            GeometryViewCaseHelper.AddGeometryAndCompartmentViewCasesIfNotExisting(viewCases);
            if (AreImportResultsAvailable())
            {
                GeometryViewCaseHelper.AddImportResultViewCases(viewCases);
            }
        }

        #endregion public functions

        #region IModel3DFacade

        /// <inheritdoc />
        public void CreateContextMenu(object contextMenu) { }

        /// <inheritdoc />
        public IBoundingBox GetBoundingBox()
        {
            // Takes the bounding box of the part returned by GetGeometryPart.
            var item = GetGeometryPart();
            return item.BoundingBox;
        }

        /// <inheritdoc />
        public ICollection<IGeometryPart> GetGeometryParts()
        {
            // The list holds only this concept and is the same instance on each call, so callers
            // changing it change the cached list.
            if (geometryParts == null)
            {
                geometryParts = new List<IGeometryPart> { this };
            }

            return geometryParts;
        }

        /// <inheritdoc />
        public ICollection<IStructuralPart> GetStructuralParts()
        {
            return null;
        }

        /// <inheritdoc />
        public Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            // Each call creates a new graphics part, fills it for the given target and view cases,
            // adds a color code handler and stores it as GraphicModel, replacing any earlier
            // model.
            var gGeometryPart = new GGeometryPart(factory);
            Get3DGraphicsGeometry(gGeometryPart, target, factory, viewCases);

            gGeometryPart.ColorCodeHandler = CreateGeometryPartConceptGraphicsColorCodeHandler(gGeometryPart);
            GraphicModel = gGeometryPart;

            return GraphicModel;
        }
        #endregion

        public override List<Model> Update3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases, int viewCaseValue)
        {
            var graphicsModels = new List<Model>();
            // Works on the model stored by Get3DGraphics; the models the update produces are
            // gathered into the returned list.
            var geometryGraphicsModel = GraphicModel as GGeometryPart;
            Update3DGraphicsGeometry(geometryGraphicsModel, target, factory, viewCases, viewCaseValue, graphicsModels);
            return graphicsModels;
        }

        #endregion 3D graphics

        #region IWorkspaceItem interface methods

        /// <summary>
        /// It reads and writes the base scriptable name; the setter is used while a model is loading.
        /// </summary>
        string IWorkspaceItem.ScriptableName
        {
            get => base.ScriptableName;
            //only used for loading
            set
            {
                base.ScriptableName = value;
            }
        }

        /// <summary>
        /// The part is set up by its constructor and by Open; the plugin interface's Initialize has nothing to add.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }

        #endregion IWorkspaceItem interface methods
    }
}
