/*
 * Presents a BitmapCollection to the workspace browser and the 3D view. GetBrowserView adds one
 * child node per drawing. Get3DGraphics builds a composite model from the visible drawings, placed
 * with the workspace's first frame table, and caches it as GraphicModel together with a bounding
 * box. BitmapCollectionChanged unregisters and drops the cached model so that a new one can be
 * built. Geometry and structural parts are returned as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.DataFlow.Primitives;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Graphics.Helpers;
using GALDALOR.Commons.StructuralModel.Graphics.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using Model3D = OBBEBEX.One.Graphics.Model;

namespace GALDALOR.Commons.BitmapPlugin.Model {

  public class BitmapModelFacade : IModelFacade, IModel3DFacade {

    public BitmapCollection BitmapCollection {get;set;}

    private Model3D _geometry;
    private ViewContext _viewContext = new ViewContext();
    private IBoundingBox _boundingBox;

    public BitmapModelFacade() {
      BitmapCollection = new BitmapCollection();
    }

    /// <summary>
    /// Returns null when the workspace has no FrameTable child; the cast throws if the current
    /// workspace is not a PluginWorkspace.
    /// </summary>
    protected static FrameTable GetFrameTable() {

     return ((PluginWorkspace)ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()
                                    .CurrentWorkspace)
                                    .Children
                                    .OfType<FrameTable>()
                                    .FirstOrDefault();
    }

    /// <summary>
    /// Call after any change to the collection, so the cached model built from the old drawings is
    /// not shown.
    /// </summary>
    public void BitmapCollectionChanged() {
      DestroyGraphicModel();
    }

    public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem wsItem) {

      // parentNode
      parentNode.ImageUri = @"pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet32.png";
      parentNode.HelpContext = "8_1";

      //Loop over drawings
      if (BitmapCollection != null) {
        foreach (var map in BitmapCollection) {
          parentNode.Children.Add(new BrowserNode {
            Name = map.Name,
            HelpContext = "8_1_1",
            Object = map,
            WorkspaceItem = wsItem,
            Category = BitmapWorkspaceItem.CATEGORY,
            ImageUri = @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;" + @"component/Icons/32x32/Report32.png"
          });
        }        
      }
    }

    public void Update() {
    }

    public ViewContext ViewContext {
      get {return _viewContext;}
    }

    /// <summary>
    /// The primitives are unregistered from the data flow before the model reference is dropped.
    /// </summary>
    public void DestroyGraphicModel() {
      GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
      _geometry = null;
    }

    public void AddViewCases(ICollection<IViewCase> viewCases) {
      //do nothing
    }

    public Model3D Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases) {
      var compositeModel = new CompositeModel(factory);

      // A new box on each call, so bounds from an earlier build do not carry over.
      _boundingBox = new BoundingBox();

      //Bounding box & Calibration
      var ft = GetFrameTable();
      if (BitmapCollection != null) {
        _boundingBox.Reset();
        foreach (var map in BitmapCollection) {
          if (map.IsVisible) {
            if (map.IsVectorImage()) {
              try {
                var imageMapping = new ImageMapping3D();                
                // When the canvas reports a range, the boundary uses its Left, Top, Width and
                // Height; otherwise the default boundary is used.
                if (map.PDFCanvas.IsRange()) {
                  imageMapping.BoundingBox = map.GetBoundary(ft,map.PDFCanvas.Left, map.PDFCanvas.Top, map.PDFCanvas.Width, map.PDFCanvas.Height); 
                } else {
                  imageMapping.BoundingBox = map.GetBoundary(ft);
                }
                map.GetProjection3D(out imageMapping.Projection, out imageMapping.PositionInMeter, ft);                
                // MapPoint[0] and MapPoint[1] are two calibration points that pair pixel
                // coordinates with model coordinates. Fewer than two points throws, which is
                // caught below.
                imageMapping.MapPointPix1 = imageMapping.SetPointPix(map.Map.MapPoint[0].Xpx, map.Map.MapPoint[0].Ypx);
                imageMapping.MapPointModel1 = imageMapping.SetPointModel(map.Map.MapPoint[0].Xmm, map.Map.MapPoint[0].Ymm);
                imageMapping.MapPointPix2 = imageMapping.SetPointPix(map.Map.MapPoint[1].Xpx, map.Map.MapPoint[1].Ypx);
                imageMapping.MapPointModel2 = imageMapping.SetPointModel(map.Map.MapPoint[1].Xmm, map.Map.MapPoint[1].Ymm);
                                
                // Vector drawings do not update _boundingBox; only bitmaps do.
                var model = new GrVectorImage(target, factory, map.PDFCanvas, imageMapping, map.Name);

                compositeModel.Add(model);
                model.Generate(null);
              }
              catch (Exception ex) {
                LogService.Error("Fail to make 3D graphics for vector image " + map.Name, ex);
              }
            } else if (map.IsBitmap()) {
              try {
                var imageMapping = map.GetBoundary(ft);
                _boundingBox.Update(imageMapping);
                var model = new GrBitmap(target, factory, map.ImageStream, imageMapping, map.Name);
                compositeModel.Add(model);
                model.Generate(null);
              }
              catch (Exception ex) {
                LogService.Error("Fail to make 3D graphics for bitmap " + map.Name, ex);
              }
            }            
          }
        }        
      }

      // Excludes the drawings from selection.
      compositeModel.IsSelectable = false;  //No points on drawing
      _geometry = compositeModel;

      // Returns the model just stored in _geometry.
      return GraphicModel;
    }

    /// <summary>
    /// Null until Get3DGraphics has run once.
    /// </summary>
    public IBoundingBox GetBoundingBox() {
      return _boundingBox;
    }

    public ICollection<IGeometryPart> GetGeometryParts() {
      return null;
    }

    public ICollection<IStructuralPart> GetStructuralParts() {
      return null;
    }

    public Model3D GraphicModel {
      get {return _geometry;}
    }

    public void CreateContextMenu(object contextMenu) {
      //Not needed
    }
  }

}
