/*
 * Turns the shapes of a PDF canvas into 3D line and polygon models placed in the model view,
 * converting each pixel coordinate through the shared ImageMapping3D's PixToModel so the drawing
 * scales with the rest of the model. Generate rebuilds everything from the canvas on each call,
 * and the mapping's bounding box supplies an outline rectangle drawn first.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Graphics.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
  /// <summary>
  /// Draws vector image. 
  /// 
  /// Is kept in the model because the drawing has to realised as a separate model component. 
  /// The positions will scale with the rest of the model when it is zoomed etc. 
  /// 
  /// </summary>
  public class GrVectorImage : Primitive3D
  {
    private readonly PDFCanvas _pdfCanvas;
    private readonly ImageMapping3D _imageMapping3D;
    private readonly Color _drawingColor = Colors.Blue;
    private readonly double _drawingLineThickness = 1.0;

    public GrVectorImage(IDataFlowTarget target, IGraphicsFactory factory, PDFCanvas pdfCanvas, ImageMapping3D imageMapping3D, string name) : base(target, "GrVectorImage_", factory)
    {
      _pdfCanvas = pdfCanvas;
      _imageMapping3D = imageMapping3D;
      // Replaces the name set through the base constructor; Generate also passes this name to the
      // bounding box rectangle.
      Name = name;
      IsSelectable = false;
    }

    public override void Generate(ICollection<IViewCase> viewCases)
    {
      try
      {
        // Clearing before the null check means a missing canvas leaves the primitive empty rather
        // than showing an earlier drawing.
        Clear();

        if (_pdfCanvas == null) return;

        Shape3DConverter.AddBoundingboxRectangle(this, _factory, _imageMapping3D.BoundingBox, Name, IsSelectable);

        foreach (UIElement item in _pdfCanvas.UIElementList)
        {
          if (item is Polyline polyline)
          {
            // The method group PixToModel is passed as the converter, so every shape point is
            // mapped with the mapping's current reference points; all shapes share the blue color,
            // and polygons get no line thickness.
            Shape3DConverter.AddPolyline(this, _factory, _imageMapping3D.PixToModel, polyline, _drawingColor, _drawingLineThickness, IsSelectable);
          }
          else if (item is Line line)
          {
            Shape3DConverter.AddLine(this, _factory, _imageMapping3D.PixToModel, line, _drawingColor, _drawingLineThickness, IsSelectable);
          }
          else if (item is Polygon polygon)
          {
            Shape3DConverter.AddPolygon(this, _factory, _imageMapping3D.PixToModel, polygon, _drawingColor, IsSelectable);
          }
          else if (item is Path path)
          {
            Shape3DConverter.AddPath(this, _factory, _imageMapping3D.PixToModel, path, _drawingColor, _drawingLineThickness, IsSelectable);
          }
          else if (item is Rectangle rectangle)
          {
            Shape3DConverter.AddRectangle(this, _factory, _imageMapping3D.PixToModel, rectangle, _drawingColor, _drawingLineThickness, IsSelectable);
          }
          else
          {
            // Any other element type is skipped with one info message per element, and the
            // remaining shapes are still drawn.
            LogService.InfoMessage("Vector Image", $"Element ({item.GetType()}) of shapes not implemented for 3d view.", true, false);
          }
        }
      }
      catch (System.Exception ex)
      {
        LogService.Error("", MethodBase.GetCurrentMethod(), ex, doWriteConsole: false, suppressMessages: false);
      }
    }

    /// <summary>
    /// Left empty: the drawing sets no per-view-case materials or labels.
    /// </summary>
    protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory) { }
  }
}
