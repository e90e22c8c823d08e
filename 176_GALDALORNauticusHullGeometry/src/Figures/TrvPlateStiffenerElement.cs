/*
 * Draws one stiffener on a transverse plate as polylines: a web line, optionally ending in a full
 * or half arrowhead, a flange tick on one or both sides chosen from the first profile entry, and a
 * text label. Subclasses supply StartPoint, EndPoint, GetPoints and StyleName, and the Prepare
 * methods build children from them. PrepareWeb sets _vector, which Angle and PrepareLabel read,
 * and PrepareFlange sets _flangeBreadthMeter, which PrepareLabel uses as its offset, so both
 * should run before PrepareLabel. Every child polyline gets its style from GetStyle, which dashes
 * lines when a projection helper reports the stiffener's panel as outside.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using DynamicGeometry;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public abstract class TrvPlateStiffenerElement : SnappableCompositeFigure
  {
    /// <summary>
    /// Stays at the origin until PrepareLabel moves it to the label anchor; Center exposes it.
    /// </summary>
    private Point _center = new Point(0, 0);

    protected StiffenerModelProperties _stiffenerProperties;

    protected PanelModelProperties _panelProperties;

    private string _defaultLabelContent = string.Empty;

    protected Color DefaultColor = Colors.ForestGreen;

    protected const double DefaultStrokeWidth = 1.5;

    protected Projection2D _projection2D = null;

    /// <summary>
    /// Web direction from the last point toward the second-to-last, flipped in PrepareWeb so that
    /// Angle stays within ±90 degrees.
    /// </summary>
    private Vector _vector;

    protected GrLabel _label;

    protected readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

    /// <summary>
    /// Zero until PrepareFlange runs for a non-flat-bar profile.
    /// </summary>
    private double _flangeBreadthMeter;

    public TrvPlateStiffener2DIntersect TrvPlateStiffener { get; set; }

    protected virtual string StyleName => null;

    void PrepareFlange(Point flangeStart, Point flangeEnd)
    {
      List<IFigure> points = TrvBulkHelper.GetPointList(new PointCollection { flangeStart, flangeEnd }, false);

      // Nothing is drawn when the helper returns no points.
      if (points.Count <= 0)
        return;

      Polyline polyline = Factory.CreatePolyline(this.drawing, (IList<IFigure>)points);
      polyline.Style = (IFigureStyle)this.GetStyle(this.DefaultColor, DefaultStrokeWidth);
      this.Children.Add((IFigure)polyline);
    }

    /// <inheritdoc />
    public override IFigure HitTest(Point point, Predicate<IFigure> filter)
    {
      // Returns this element when any child Polyline that passes the filter reports a hit,
      // otherwise null.
      return !this.Children.OfType<Polyline>().Where(polyline => filter.Invoke(polyline)).Select(item => this.HitTestPolyline(item, point)).Any(found => found != null) ? null : (IFigure)this;
    }

    private IFigure HitTestPolyline(Polyline polyline, Point point)
    {
      // Only the child's stroke thickness is used here; the chain tested is this element's
      // GetPoints, not the child's own points.
      double toleranceOfLines = this.GetHitTestToleranceOfLines(polyline.Shape.StrokeThickness);
      return DynamicGeometry.Math.IsPointOnPolygonalChain((IList<Point>)this.GetPoints(), point, toleranceOfLines, false) ? (IFigure)this : (IFigure)null;
    }

    protected void PrepareWeb()
    {
      List<Point> points = this.GetPoints();

      // GetPoints must return at least two points; the direction runs from the last point toward
      // the second-to-last.
      var destPoint = points[points.Count-2];
      _vector = destPoint - points.Last();

      // A direction of (-1, 0) gives Angle 180, so it flips to (1, 0) and Angle 0.
      if (System.Math.Abs(Angle) > 90)
      {
        _vector.X = -_vector.X;
        _vector.Y = -_vector.Y;
      }
      this.CreatePolyline(points.ToArray());
    }

    protected void PrepareWeb(
      double arrowLength,
      double arrowAngle,
      bool halfArrow)
    {
      List<Point> points = this.GetPoints();
      var destPoint = points[points.Count - 2];
      _vector = destPoint - points.Last();

      if (System.Math.Abs(Angle) > 90)
      {
        _vector.X = -_vector.X;
        _vector.Y = -_vector.Y;
      }
      // The arrow tip is the last point of GetPoints, and its barbs point back along the web
      // toward destPoint.
      TrvPlateStiffenerElement.GetArrowPoints(points.Last(), destPoint, arrowLength, arrowAngle, out Point arrowEnd1, out Point arrowEnd2, out Point arrowHelperPoint1, out Point arrowHelperPoint2);
      // A half arrow adds one barb, via helper2 to end2; a full arrow goes helper1, end1, end2,
      // helper2 and back to EndPoint, closing the head.
      if (halfArrow)
      {
        points.Add(arrowHelperPoint2);
        points.Add(arrowEnd2);
      }
      else
      {
        points.Add(arrowHelperPoint1);
        points.Add(arrowEnd1);
        points.Add(arrowEnd2);
        points.Add(arrowHelperPoint2);
        points.Add(this.EndPoint);
      }
      this.CreatePolyline(points.ToArray());
    }

    /// <summary>
    /// In degrees, from Atan2, so within -180 to 180 before PrepareWeb's flip.
    /// </summary>
    public double Angle => System.Math.Atan2(_vector.Y, _vector.X) * 180.0 / System.Math.PI;
    public override Point Center => _center;

    protected void RemoveLabel()
    {
      Drawing.Figures.Remove(_label);
      _label = null;
    }

    /// <summary>
    /// Adds the label right after the element, so callers keep the two together.
    /// </summary>
    public void AddToFigureList(List<IFigure> figures)
    {
      figures.Add(this);

      if (_label != null)
        figures.Add(_label);
    }

    public virtual string DefaultLabelContent
    {
      get
      {
        // Caches the computed text; an empty result, or setting the property to empty, makes the
        // next get compute it again.
        if (_defaultLabelContent == string.Empty)
          _defaultLabelContent = GrStiffenerLabelHelper.GetDefaultLabelContent(LabelVisisbilityMode.Default, TrvPlateStiffener.Stiffener);
        return _defaultLabelContent;
      }
      set => this._defaultLabelContent = value;
    }

    protected void PrepareLabel()
    {
      // A label is created only once and only when the element belongs to a drawing.
      if (this._label != null || this.Drawing == null)
        return;

      // Vector is a struct, so normalizing this copy leaves _vector unchanged.
      Vector vector = this._vector;
      vector.Normalize();
      // Rotates the direction by -90 degrees to get the side on which the label sits.
      Vector normal = new Vector(vector.Y, -vector.X);

      Point centrePoint = GetCentrePoint();
      // The offset clears the flange by 0.1; for example, a 0.15 flange breadth puts the anchor
      // 0.25 from the centre.
      Point point = centrePoint + (normal * (_flangeBreadthMeter + 0.1));
      _center = point;

      this._label = new GrLabel()
                    {
                      Drawing = drawing,
                      Text = this.DefaultLabelContent,
                      DoRotateText = false
                    };
      // Makes the label depend on this element so it follows the element's changes.
      this._label.Dependencies.Add((IFigure)this);
      Actions.Add(Drawing, (IFigure)this._label);
    }

    protected virtual Point GetCentrePoint()
    {
      return new Point((this.StartPoint.X + this.EndPoint.X) / 2.0, (this.StartPoint.Y + this.EndPoint.Y) / 2.0);
    }

    protected virtual BoundingBox GetBoundingBox() => null;

    public virtual Point StartPoint { get; }

    public virtual Point EndPoint { get; }

    protected virtual List<Point> GetPoints() => new List<System.Windows.Point>() { StartPoint, EndPoint };

    protected void PrepareFlange()
    {
      // Only the first profile entry counts; flat bars, or no profile at all, get no flange.
      ProfileProperties profile = this.TrvPlateStiffener.Stiffener.ProfilePropertyEntries.FirstOrDefault()?.Properties;
      if (profile == null || profile.ProfileType == (int)GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.FlatBar)
        return;

      Point centrePoint = this.GetCentrePoint();
      Vector startDirection = this.StartPoint - centrePoint;
      startDirection.Normalize();
      Vector endDirection = this.EndPoint - centrePoint;
      endDirection.Normalize();
      FlangeOrientations flangeOrientationValue = this.TrvPlateStiffener.Stiffener.FlangeOrientationValue;
      LengthParameter flangeBreadth = profile.FlangeBreadth;

      if (profile.IsTBar)
      {
        // A T-bar's flange sits on both sides, so each side uses half; a breadth of 0.2 gives 0.1
        // per side.
        flangeBreadth /= 2.0;
      }

      Vector webVector = this.StartPoint - this.EndPoint;
      double flangeSegmentLength = 1.0;
      // The tick is 1.0 long unless the web is shorter than 3.0; a 1.8 web gives 0.6.
      if (flangeSegmentLength * 3.0 > webVector.Length)
        flangeSegmentLength = webVector.Length / 3.0;
      // The normal is the start direction turned +90 degrees and oppositeNormal is turned -90;
      // each tick is centred at breadth distance from the centre, with half its length on each
      // side along the web.
      Vector normal = new Vector(-startDirection.Y, startDirection.X);
      Point point1 = centrePoint + normal * flangeBreadth.ValueInMeter;
      Point point2 = point1 + startDirection * (flangeSegmentLength / 2.0);
      Point point3 = point1 + endDirection * (flangeSegmentLength / 2.0);
      Vector oppositeNormal = new Vector(startDirection.Y, -startDirection.X);
      Point point4 = centrePoint + oppositeNormal * flangeBreadth.ValueInMeter;
      Point point5 = point4 + startDirection * (flangeSegmentLength / 2.0);
      Point point6 = point4 + endDirection * (flangeSegmentLength / 2.0);

      // Stored even when the switch below draws nothing, so the label offset still uses it.
      _flangeBreadthMeter = flangeBreadth.ValueInMeter;

      if (profile.IsTBar)
      {
        PrepareFlange(point2, point3);
        PrepareFlange(point5, point6);
      }
      else
      {
        // Orientation values other than Left and Right add no flange tick.
        switch (flangeOrientationValue)
        {
          case GALDALOR.Commons.StructuralModel.Model.FlangeOrientations.Left:
            PrepareFlange(point2, point3);
            break;
          case GALDALOR.Commons.StructuralModel.Model.FlangeOrientations.Right:
            PrepareFlange(point5, point6);
            break;
        }
      }
    }

    private static void GetArrowPoints(
      Point pointOnStiffener,
      Point otherPointOnStiffener,
      double scalar,
      double angle,
      out Point arrowEnd1,
      out Point arrowEnd2,
      out Point arrowHelperPoint1,
      out Point arrowHelperPoint2)
    {
      Vector vector = otherPointOnStiffener - pointOnStiffener;
      vector.Normalize();
      // The barbs lie at ±angle/2 from the direction toward the other web point, each scalar long.
      Vector arrowEnd1Direction = TrvPlateStiffenerElement.Rotate(vector, angle / 2.0);
      arrowEnd1 = pointOnStiffener + arrowEnd1Direction * scalar;
      Vector arrowEnd2Direction = TrvPlateStiffenerElement.Rotate(vector, -angle / 2.0);
      arrowEnd2 = pointOnStiffener + arrowEnd2Direction * scalar;
      Vector helper1Direction = TrvPlateStiffenerElement.Rotate(vector, 90.0);
      // Helper points sit just off the tip, perpendicular to the web; with scalar 0.2 they are
      // 0.00002 away.
      arrowHelperPoint1 = pointOnStiffener + helper1Direction * scalar / 10000.0;
      Vector helper2Direction = TrvPlateStiffenerElement.Rotate(vector, -90.0);
      arrowHelperPoint2 = pointOnStiffener + helper2Direction * scalar / 10000.0;
    }

    private static Vector Rotate(Vector vector, double degrees)
    {
      double radians = System.Math.PI * degrees / 180.0;
      // Standard 2D rotation; the float casts reduce the result to single precision.
      return new Vector(
        (float) (vector.X * System.Math.Cos(radians) - vector.Y * System.Math.Sin(radians)),
        (float) (vector.X * System.Math.Sin(radians) + vector.Y * System.Math.Cos(radians)));
    }

    private void CreatePolyline(params Point[] points)
    {
      List<IFigure> points1 = TrvBulkHelper.GetPointList(points.ToPointCollection(), false);

      if (points1.Count <= 0)
        return;

      Polyline polyline = Factory.CreatePolyline(this.drawing, (IList<IFigure>)points1);
      polyline.Style = (IFigureStyle)this.GetStyle(this.DefaultColor, DefaultStrokeWidth);
      this.Children.Add((IFigure)polyline);
    }

    protected double GetHullBreadthPercentage(double percentage)
    {
      // Scales the hull breadth of the parent cross-section part; a 32 m breadth with 0.01 gives
      // 0.32, and any other case returns the fixed 0.4.
      if (this.TrvPlateStiffener.ParentPanel is Panel parentPanel && parentPanel.StructuralPart is CrossSectionPart structuralPart && structuralPart.HullBreadth.ValueInMeter > 0.0)
        return structuralPart.HullBreadth.ValueInMeter * percentage;
      return 0.4;
    }

    protected string GetName()
    {
      // Parts in a global model use the scriptable name, all others the plain name.
      return ((ScantlingsObjectBase) this.TrvPlateStiffener.Stiffener).ParentPart.IsGlobalModel ? ((PluginModelBase) this.TrvPlateStiffener.Stiffener).ScriptableName : ((ScantlingsObjectBase) this.TrvPlateStiffener.Stiffener).Name;
    }

    protected void ApplyStyle(IFigureStyle style)
    {
      foreach (IFigure figure in (Collection<IFigure>)this.Children)
      {
        // Nested stiffener elements are styled recursively; other children are assigned only when
        // their style differs.
        if (figure is TrvPlateStiffenerElement trvPlateStiffenerElement)
          trvPlateStiffenerElement.ApplyStyle(style);
        else if (figure.Style != style)
          figure.Style = style;
      }
    }

    protected DynamicGeometry.LineStyle GetStyle(Color elementColor, double strokeWidth)
    {
      // The dashed variant appends "Dash" to StyleName and uses a 5-on, 2-off dash pattern.
      if (PanelOutsideInDirectionOfProjectionNormalHelper.Is(Drawing, _projection2D, TrvPlateStiffener.Stiffener))
        return new DynamicGeometry.LineStyle
               {
                 Name = StyleName + "Dash",
                 Color = elementColor,
                 StrokeWidth = strokeWidth,
                 StrokeDashArray = new DoubleCollection { 5, 2 }
               };

      return new DynamicGeometry.LineStyle
             {
               Name = this.StyleName, 
               StrokeWidth = strokeWidth, 
               Color = elementColor
             };
    }
  }
}
