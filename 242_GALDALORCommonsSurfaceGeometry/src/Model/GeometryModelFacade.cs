/*
 * Exposes one GeometryPart to the host: as a tree of browser nodes, as a 3D graphics model, as a
 * bounding box and as lists of surfaces and geometry parts. Each of these queries reads the
 * GeometryPart property, so it has to be assigned before any of them is called. Get3DGraphics
 * builds a composite of curve and surface graphics and keeps it as GraphicModel.
 * DestroyGraphicModel unregisters that model's primitives and drops it, so it has something to
 * unregister only after Get3DGraphics has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;

namespace GALDALOR.Commons.SurfaceGeometry.Model {
    using Model = OBBEBEX.One.Graphics.Model;

    public class GeometryModelFacade : PluginModelBase, IModelFacade, IModel3DFacade {
        #region Private Field(s)

        /// <summary>
        /// Created on the first GetGeometryParts call and reused after that.
        /// </summary>
        private List<IGeometryPart> _listGeometryPart;

        #endregion

        #region Public Method(s)
        /// <summary>
        /// Source for every query below; the browser, graphics, surface and bounding box methods
        /// dereference it, so it must be set first.
        /// </summary>
        public GeometryPart GeometryPart { get; set; }

        /// <summary>
        /// The geometry part adds no entries to the view's context menu.
        /// </summary>
        public void CreateContextMenu(object contextMenu) { }

        /// <summary>
        /// Adds child nodes for the points, curves, surfaces and rooms of GeometryPart under
        /// parentNode, each holding its object and wsItem. Nothing here clears existing children,
        /// so a second call on the same node adds a second set.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem wsItem) {
            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_ShipIconInBrowser32.png";
            // A group node appears only when its list is non-empty; with no points there is no
            // Points node at all.
            if (GeometryPart.Points.Count > 0) {
                BrowserNode meshGroup = new BrowserNode() { Name = "Points", Object = GeometryPart.Points, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Point32.png" };
                parentNode.Children.Add(meshGroup);
                meshGroup.IsExpanded = false;
                foreach (PointObject point in GeometryPart.Points) {
                    meshGroup.Children.Add(new BrowserNode() { Name = point.Name, Object = point, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Point32.png" });
                }
            }
            if (GeometryPart.Curves.Count > 0) {
                BrowserNode meshGroup = new BrowserNode() { Name = "Curves", Object = GeometryPart.Curves, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Curve32.png" };
                parentNode.Children.Add(meshGroup);
                meshGroup.IsExpanded = false;
                // Curves get their own child nodes only when there are fewer than 200. With 199
                // curves there are 199 children; with 200 or more the Curves group is shown empty.
                if (GeometryPart.Curves.Count < 200 ) {
                    foreach (Curve curve in GeometryPart.Curves) {
                        meshGroup.Children.Add(
                            new BrowserNode() { Name = curve.Name, Object = curve, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Curve32.png" });
                    }
                }
            }

            // Surfaces are not grouped: each sits directly under parentNode, with one child per
            // face.
            foreach (Surface surface in GeometryPart.Surfaces) {
                BrowserNode surfaceObjectNode = new BrowserNode() { Name = surface.Name, Object = surface, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_SurfaceObject32.png" };
                parentNode.Children.Add(surfaceObjectNode);
                surfaceObjectNode.IsExpanded = false;
                foreach (Face face in surface.Faces) {
                    surfaceObjectNode.Children.Add(
                        new BrowserNode() { Name = face.Name, Object = face, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_SurfaceObject32.png" });
                }
            }

            if (GeometryPart.Rooms.Count > 0) {
                BrowserNode meshGroup = new BrowserNode() { Name = "Rooms", Object = GeometryPart.Rooms, WorkspaceItem = wsItem };
                parentNode.Children.Add(meshGroup);
                meshGroup.IsExpanded = false;
                foreach (Room room in GeometryPart.Rooms) {
                    BrowserNode roomNode = new BrowserNode() { Name = room.Name, Object = room, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Curve32.png" };
                    meshGroup.Children.Add(roomNode);
                    // Each room lists the surfaces of its own GeometryPart, not those of this
                    // facade's part.
                    foreach (Surface surface in room.GeometryPart.Surfaces) {
                        BrowserNode surfaceObjectNode = new BrowserNode() { Name = surface.Name, Object = surface, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_SurfaceObject32.png" };
                        roomNode.Children.Add(surfaceObjectNode);
                        
                        roomNode.IsExpanded = false;
                        surfaceObjectNode.IsExpanded = false;
                        foreach (Face face in surface.Faces) {
                            surfaceObjectNode.Children.Add(
                                new BrowserNode() { Name = face.Name, Object = face, WorkspaceItem = wsItem, ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_SurfaceObject32.png" });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters through GraphicModel before clearing _geometry, because GraphicModel reads
        /// that field; afterwards GraphicModel is null until Get3DGraphics runs again.
        /// </summary>
        public void DestroyGraphicModel() {
            GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
            _geometry = null;
        }

        public void AddViewCases(ICollection<IViewCase> viewCases) {
            GeometryViewCaseHelper.AddGeometryAndCompartmentViewCasesIfNotExisting(viewCases);
        }

        /// <summary>
        /// Builds a new composite with the curve graphics first and then the surface graphics of
        /// GeometryPart. It stores the composite and returns that same instance through
        /// GraphicModel.
        /// </summary>
        public Model Get3DGraphics(DataFlow.IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases) {
            CompositeModel model = new CompositeModel(factory);
            // Set before the curve and surface graphics below are created.
            GeometryHelper.DefaultColor = Colors.SteelBlue;
            model.Add(GeometryHelper.CreateCurveGraphics(target, factory, GeometryPart, viewCases));
            model.Add(GeometryHelper.CreateSurfaceGraphics(target, factory, GeometryPart, viewCases));
            _geometry = model;
            return GraphicModel;
        }

        /// <summary>
        /// Appends each top-level surface to the caller's list without clearing it; surfaces that
        /// belong to rooms are not added.
        /// </summary>
        public void GetOuterShellSurfaces(IList<Surface> surfaces) {
            foreach (Surface surface in GeometryPart.Surfaces) {
                surfaces.Add(surface);
            }
        }
        /// <summary>
        /// One ViewContext per facade, created with the instance and never replaced here.
        /// </summary>
        public ViewContext ViewContext
        {
            get { return _viewContext; }
        }

        private ViewContext _viewContext = new ViewContext();

        public IBoundingBox GetBoundingBox() {
            return GeometryPart.BoundingBox;
        }

        /// <summary>
        /// The one-item list is built on the first call from the GeometryPart of that moment. Later
        /// calls return the same list, so a later change to GeometryPart does not show up, and
        /// anything a caller adds to the list stays.
        /// </summary>
        public ICollection<IGeometryPart> GetGeometryParts() {
            if (_listGeometryPart == null) {
                _listGeometryPart = new List<IGeometryPart>();
                _listGeometryPart.Add(GeometryPart);
            }
            return _listGeometryPart;
        }

        public Model GraphicModel
        {
            get { return _geometry; }
        }

        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for null.
        /// </summary>
        public ICollection<IStructuralPart> GetStructuralParts() {
            return null;
        }


        #endregion

        #region Private Field(s)

        /// <summary>
        /// Holds the composite from Get3DGraphics; it is null before that call and after
        /// DestroyGraphicModel.
        /// </summary>
        private Model _geometry;

        #endregion
    }


}
