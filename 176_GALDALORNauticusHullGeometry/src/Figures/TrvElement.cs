/*
 * A composite drawing figure that draws faces as filled polygons projected into 2D. It also
 * manages an optional text label, opacity, element color and hover color. Static builders project
 * each face's points through a Projection2D and add one styled polygon per face to a children
 * collection. Style assignment stores a base color and gives every child one shared style, and
 * hovering swaps in the inverted color and back. Opacity is held as a fraction and written into
 * each child's style on every visual update. The label is created lazily and joins or leaves the
 * drawing's figures as its text changes.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.Properties;
using Settings = GALDALOR.Nauticus.HullGeometry.Properties.Settings;
using DynamicGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Factory = DynamicGeometry.Factory;
using Polygon =  DynamicGeometry.Polygon;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public class TrvElement : CompositeFigure, ILabelDisplay, IResultDisplay, IColorCodeDisplay, IHoverDisplay, IModel2D
  {

    /// <summary>
    /// The configured value is a percentage and is kept as a fraction.
    /// </summary>
    private double _opacity = Settings.Default.TrvElementOpacity / 100;
    protected GrLabel _label;
    protected Point _center = new Point(0, 0);
    /// <summary>
    /// Base color set by AssignStyle; hovering derives its color from this value and returns to it
    /// afterwards.
    /// </summary>
    protected Color _restoreHoverColor;

    protected virtual Color HoverColor => _restoreHoverColor.InvertColor();

    public virtual string DefaultLabelContent { get; set; }

    protected virtual string StyleName => string.Empty;

    public Projection2D Projection2D { get; set; }

    #region Preparing shape
    /// <summary>
    /// Only the first geometry of each reference face is used, and faces without geometry are
    /// skipped. All point lists are built before any polygon is created, and every polygon gets the
    /// same style object.
    /// </summary>
    protected static void PrepareShapeForFaces(List<RefFace> refFaces, Projection2D projection2D, ShapeStyle style, Drawing drawing, CollectionWithEvents<IFigure> children)
    {
      var pointLists = new List<List<IFigure>>();

      foreach (var face in refFaces)
      {
        var faceGeometries = face.Faces;

        if (faceGeometries.Count > 0)
        {
          var points = GetPointsFromFace(faceGeometries[0], projection2D);
          pointLists.Add(TrvBulkHelper.GetPointList(points));
        }
      }

      foreach (var pointList in pointLists)
      {
        var circle = Factory.CreatePolygon(drawing, pointList);
        circle.Style = style;
        children.Add(circle);
      }
    }

    /// <summary>
    /// Every face is passed on, even one whose geometry yields no points.
    /// </summary>
    protected static void PrepareShapeForFaces(List<GALDALOR.Commons.SurfaceGeometry.Face> faces, Projection2D projection2D, ShapeStyle style, Drawing drawing, CollectionWithEvents<IFigure> children)
    {
      var pointLists = new List<List<IFigure>>();
      foreach (var face in faces)
      {
        var points = GetPointsFromFace(face, projection2D);

        pointLists.Add(TrvBulkHelper.GetPointList(points));
      }

      foreach (var pointList in pointLists)
      {
        var circle = Factory.CreatePolygon(drawing, pointList);
        circle.Style = style;
        children.Add(circle);
      }
    }

    /// <summary>
    /// Plane patches supply their stored 3D points, while other geometry is read from its boundary.
    /// Each point is mapped to 2D through the projection, and a face without geometry gives an
    /// empty collection.
    /// </summary>
    private static PointCollection GetPointsFromFace(Face face, Projection2D projection2D)
    {
      var points = new PointCollection();
      var surface = face.Geometry as SurfacePlanePatch;
      if (surface != null)
      {
        foreach (var point in surface.PointList3D)
        {
          points.Add(TrvBulkHelper.ConvertTo2D(point, projection2D));
        }
      }
      else if (face.Geometry != null)
      {
        foreach (var point in face.Geometry.GetPointListFromBoundary())
        {
          points.Add(TrvBulkHelper.ConvertTo2D(point, projection2D));
        }
      }
      return points;
    }
    #endregion Preparing shape

    #region SetUpScene
    /// <summary>
    /// The setter takes a percentage and stores value / 100, so 80 becomes 0.8; the getter returns
    /// that fraction.
    /// </summary>
    public double Opacity
    {
      get => _opacity;
      set
      {
        if (Opacity != value)
        {
          _opacity = value / 100;
          // Before the element belongs to a drawing, only the value is stored.
          if (drawing != null)
          {
            UpdateVisual();
          }
        }
      }
    }

    public override void UpdateVisual()
    {
      // Opacity goes into the child styles before the base update, so the redraw already uses it.
      UpdateOpacity();

      base.UpdateVisual();
    }

    protected virtual void UpdateOpacity()
    {
      foreach (var child in Children)
      {
        (child.Style as ShapeStyle).Opacity = Opacity;
      }
    }

    /// <summary>
    /// When any child accepted by the filter is hit, this composite is reported rather than the
    /// child; Any stops at the first hit.
    /// </summary>
    public override IFigure HitTest(Point point, Predicate<IFigure> filter)
    {

      var result = Children
        .Where(f => filter(f))
        .Select(item =>
        {
          return item.HitTest(point);
        })
        .Any(found => found != null);

      return result ? this : null;
    }

    /// <summary>
    /// First each polygon child's own hit test is tried. Then the point is checked against each
    /// polygon's vertex outline with the given tolerance, so points near an edge can still count.
    /// </summary>
    public bool PolygonHitTest(Point point, double tolerance = 0.01)
    {
      var layer = Children.Where(f => f is PolygonBase).Cast<PolygonBase>().ToArray();

      if (layer.Any(p=>p.HitTest(point) != null))
        return true;

      if (layer.Any(p => Polygon2D.IsPointOnBoundary(p.VertexCoordinates.Select(pt => new Point2D(pt.X, pt.Y)).ToList(), new Point2D(point.X, point.Y), tolerance)))
        return true;

      return false;
    }

    /// <summary>
    /// Stays at the origin unless a subclass sets _center.
    /// </summary>
    public override Point Center { get => _center; }

    /// <summary>
    /// The label is created once, only when a drawing exists, and depends on this figure. It is not
    /// added to the drawing's figures here.
    /// </summary>
    protected void PrepareLabelForText(string text)
    {
      if (_label == null && Drawing != null)
      {
        _label = new GrLabel
        {
          Drawing = drawing,
          Text = text,
        };

        _label.Dependencies.Add(this);
      }
    }

    /// <summary>
    /// Clearing the reference lets PrepareLabelForText create a fresh label later.
    /// </summary>
    protected void DeleteLabel()
    {
      RemoveLabelFromDrawing();
      _label = null;
    }

    private void RemoveLabelFromDrawing()
    {
      if(_label != null)
      {
        Actions.RemoveMany(Drawing, new List<IFigure>(){_label});
      }
    }

    public void RestoreDefaultLabelContent()
    {
      SetLabelContent(DefaultLabelContent);
    }

    /// <summary>
    /// This does nothing before a label exists. Empty content removes the label from the drawing's
    /// figures, and content arriving while the label text is empty adds it back. Text rotation and
    /// name display are switched off on every call.
    /// </summary>
    public void SetLabelContent(string content)
    {
      if (_label == null)
        return;

      if (content == string.Empty)
      {
        Drawing.Figures.Remove(_label);
      }
      else if (_label.Text == string.Empty)
      {
        Drawing.Figures.Add(_label);
      }

      _label.Text = content;

      _label.DoRotateText = false;
      _label.ShowName = false;
    }

    /// <summary>
    /// The label follows this figure in the list when one exists.
    /// </summary>
    public void AddToFigureList(List<IFigure> figures)
    {
      figures.Add(this);
      if (_label != null)
        figures.Add(_label);
    }

    /// <summary>
    /// Hook for subclasses, run before visibility is applied; empty by default.
    /// </summary>
    protected virtual void UpdateLabelVisibilityMode(LabelVisisbilityMode labelVisisbilityMode)
    {
    }

    public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
    {
      if (_label == null)
      {
        return;
      }

      UpdateLabelVisibilityMode(labelVisisbilityMode);

      _label.Visible = LabelVisisbilityHelper.IsVisible(labelVisisbilityMode);

      // Only a visible label is recalculated and redrawn.
      if (_label.Visible)
      {
        _label.RecalculateAndUpdateVisual();
      }
    }

    public string ToolTipInfo { get; set; }

    public virtual string GetDefaultTooltip()
    {
      return string.Empty;
    }

    public string GetElementInfo()
    {
      // Appends a newline to the subclass tooltip.
      return GetDefaultTooltip() + "\n";
    }

    /// <summary>
    /// The color is stored as the restore color before styling.
    /// </summary>
    public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
    {
      _restoreHoverColor = elementColor;
      AssignStyleForColor(elementColor);
    }

    /// <summary>
    /// Outline is dark gray, fill is the element color and opacity is the current fraction.
    /// </summary>
    protected virtual TrvShapeStyle GetStyle(Color elementColor)
    {
      return new TrvShapeStyle
      {
        Name = StyleName,
        Color = Colors.DarkGray,
        Fill = new SolidColorBrush(elementColor),
        Opacity = Opacity,
      };
    }

    private void AssignStyleForColor(Color elementColor, double? incrementStrokeWidth = default)
    {
      AssignStyleForColorTypeSpecific(elementColor, incrementStrokeWidth);
    }

    protected virtual void AssignStyleForColorTypeSpecific(Color elementColor, double? incrementStrokeWidth = default)
    {
      var style = GetStyle(elementColor);

      // All children receive the same style instance.
      foreach (IFigure trvFigure in Children)
      {
        trvFigure.Style = style;
      }
    }

    /// <summary>
    /// Gives transparent with no children and the first child's solid fill otherwise. Falls back to
    /// light blue when that style has no solid fill.
    /// </summary>
    public Color GetElementColor()
    {
      if (Children == null || Children.Count == 0)
      {
        return Colors.Transparent;
      }

      if ((Children.First().Style as ShapeStyle)?.Fill is SolidColorBrush fillBrush)
      {
        return fillBrush.Color;
      }

      return Colors.LightBlue;
    }

    public void AssignHoverStyle(bool isMouseOver)
    {
      AssignHoverStyleTypeSpecific(isMouseOver);
    }

    /// <summary>
    /// HoverColor inverts the stored base color. The base color itself is not changed here, so
    /// leaving hover restores it.
    /// </summary>
    protected virtual void AssignHoverStyleTypeSpecific(bool isMouseOver)
    {
      var color = isMouseOver ? HoverColor : _restoreHoverColor;
      AssignStyleForColor(color);
    }

    #endregion SetUpScene
  }
}
