/*
 * PiePiece is a WPF shape that draws one segment of a ring. Six double dependency properties feed
 * DefiningGeometry, which builds a new geometry on each read. It computes four corner points with
 * PointAt, then traces an outer clockwise arc and an inner counterclockwise arc joined by two
 * radial lines. The result is frozen before it is returned.
 */
namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Shapes;

  /// <summary>
  /// A wedge of a ring around (CentreX, CentreY), between InnerRadius and Radius, starting at
  /// RotationAngle degrees clockwise from twelve o'clock and spanning WedgeAngle degrees.
  /// </summary>
  public class PiePiece : Shape
  {
    public static readonly DependencyProperty RadiusProperty = Register("Radius");
    public static readonly DependencyProperty InnerRadiusProperty = Register("InnerRadius");
    public static readonly DependencyProperty WedgeAngleProperty = Register("WedgeAngle");
    public static readonly DependencyProperty RotationAngleProperty = Register("RotationAngle");
    public static readonly DependencyProperty CentreXProperty = Register("CentreX");
    public static readonly DependencyProperty CentreYProperty = Register("CentreY");

    /// <summary>
    /// Every property is a double that defaults to 0 and triggers new measure and render passes, so
    /// a new piece with zero radius shows nothing.
    /// </summary>
    private static DependencyProperty Register(string name)
    {
      return DependencyProperty.Register(name, typeof(double), typeof(PiePiece),
        new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));
    }

    public double Radius { get { return (double)GetValue(RadiusProperty); } set { SetValue(RadiusProperty, value); } }
    public double InnerRadius { get { return (double)GetValue(InnerRadiusProperty); } set { SetValue(InnerRadiusProperty, value); } }
    public double WedgeAngle { get { return (double)GetValue(WedgeAngleProperty); } set { SetValue(WedgeAngleProperty, value); } }
    public double RotationAngle { get { return (double)GetValue(RotationAngleProperty); } set { SetValue(RotationAngleProperty, value); } }
    public double CentreX { get { return (double)GetValue(CentreXProperty); } set { SetValue(CentreXProperty, value); } }
    public double CentreY { get { return (double)GetValue(CentreYProperty); } set { SetValue(CentreYProperty, value); } }

    protected override Geometry DefiningGeometry
    {
      get
      {
        var geometry = new StreamGeometry { FillRule = FillRule.EvenOdd };
        using (StreamGeometryContext context = geometry.Open())
        {
          Point innerStart = PointAt(RotationAngle, InnerRadius);
          Point outerStart = PointAt(RotationAngle, Radius);
          Point outerEnd = PointAt(RotationAngle + WedgeAngle, Radius);
          Point innerEnd = PointAt(RotationAngle + WedgeAngle, InnerRadius);
          // Past half a turn the arcs must take the long way between their end points; for
          // example, 270 degrees sets the flag, while 90 takes the short arc.
          bool large = WedgeAngle > 180.0;

          context.BeginFigure(innerStart, true, true);
          context.LineTo(outerStart, true, true);
          context.ArcTo(outerEnd, new Size(Radius, Radius), 0, large, SweepDirection.Clockwise, true, true);
          context.LineTo(innerEnd, true, true);
          // With InnerRadius 0 both inner points sit at the centre, so the figure becomes an
          // ordinary pie slice.
          context.ArcTo(innerStart, new Size(InnerRadius, InnerRadius), 0, large, SweepDirection.Counterclockwise, true, true);
        }

        geometry.Freeze();
        return geometry;
      }
    }

    private Point PointAt(double angle, double radius)
    {
      // Angles run clockwise from straight up, and y subtracts the cosine because screen y grows
      // downward. For example, with centre (50,50), radius 10 and angle 90, sin is 1 and cos is 0,
      // giving (60,50), the three o'clock point.
      double radians = angle * Math.PI / 180.0;
      return new Point(CentreX + radius * Math.Sin(radians), CentreY - radius * Math.Cos(radians));
    }
  }
}
