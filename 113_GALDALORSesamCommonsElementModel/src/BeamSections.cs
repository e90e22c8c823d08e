using System;
using System.Linq;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Inside keeps a channel or L contour as drawn, with the flanges towards +y; Outside mirrors
    /// it so they point to -y.
    /// </summary>
    public enum WebOrientation
    {
        Inside,
        Outside
    }

    /// <summary>
    /// Sections whose contour is a closed polygon of straight edges, drawn with local y across and
    /// local z up.
    /// </summary>
    public abstract class PolygonalBeamSection : BeamSection
    {
        public int NumberOfIntegrationPointsY { get; set; }

        public int NumberOfIntegrationPointsZ { get; set; }

        /// <summary>
        /// Every polygonal GetGeometry here ignores its options, so default options give the same
        /// contour; the area is taken over the contour points only, not over the quads.
        /// </summary>
        public override double GetOutlineArea()
        {
            return BeamSectionGeometry.GetArea(GetGeometry(new BeamMeshOptions()).Points);
        }

        /// <summary>
        /// Mirrors a contour in the local z axis, keeping it counterclockwise.
        /// </summary>
        protected static BeamSectionGeometry Mirrored(Point[] points, params int[][] quads)
        {
            // Negating X alone would turn the contour clockwise, so the points are also reversed:
            // new point k is old point n-1-k, and each quad is reversed and remapped the same way.
            // Example for the L (n = 6): quad {0,1,2,3} becomes {3,2,1,0}, then {2,3,4,5}, i.e.
            // (-tw,tf), (-bf,tf), (-bf,0), (0,0), which is still counterclockwise.
            var n = points.Length;
            var mirrored = points.Reverse().Select(p => new Point(-p.X, p.Y)).ToArray();
            return BeamSectionGeometry.FromQuads(mirrored, quads.Select(q => q.Reverse().Select(i => n - 1 - i).ToArray()).ToArray());
        }
    }

    /// <summary>GBARM: a massive bar, trapezoidal with the top and bottom widths.</summary>
    public class MassiveBarSection : PolygonalBeamSection
    {
        public override string TypeName { get { return "Massive bar"; } }

        public double Height { get; set; }

        public double WidthTop { get; set; }

        public double WidthBottom { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            // The origin is at the bottom centre and the corners run counterclockwise. Example:
            // Height 2, WidthBottom 4 and WidthTop 2 give (-2,0), (2,0), (1,2), (-1,2) and an
            // outline area of 6.
            var points = new[]
            {
                new Point(-WidthBottom / 2, 0), new Point(WidthBottom / 2, 0), new Point(WidthTop / 2, Height), new Point(-WidthTop / 2, Height)
            };
            return BeamSectionGeometry.FromQuads(points, new[] { 0, 1, 2, 3 });
        }

        /// <summary>
        /// Only lengths are multiplied, in place; densityScaleFactor is not used by any section
        /// here, and integration point counts stay unchanged.
        /// </summary>
        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            WidthTop *= lengthScaleFactor;
            WidthBottom *= lengthScaleFactor;
        }
    }

    /// <summary>GBOX: a box; its outer geometry is the full rectangle.</summary>
    public class BoxSection : PolygonalBeamSection
    {
        public override string TypeName { get { return "Box"; } }

        public double Height { get; set; }

        public double Width { get; set; }

        public double WallThickness { get; set; }

        public double TopFlangeThickness { get; set; }

        public double BottomFlangeThickness { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            // Only the outer rectangle is built: wall and flange thicknesses never reach the
            // geometry, so Width 0.4 by Height 0.6 gives an outline area of 0.24 whatever the
            // walls.
            var points = new[]
            {
                new Point(-Width / 2, 0), new Point(Width / 2, 0), new Point(Width / 2, Height), new Point(-Width / 2, Height)
            };
            return BeamSectionGeometry.FromQuads(points, new[] { 0, 1, 2, 3 });
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            Width *= lengthScaleFactor;
            WallThickness *= lengthScaleFactor;
            TopFlangeThickness *= lengthScaleFactor;
            BottomFlangeThickness *= lengthScaleFactor;
        }
    }

    /// <summary>GCHAN: a channel; the flanges point away from the web (to +y when the web is inside).</summary>
    public class ChannelSection : PolygonalBeamSection
    {
        public override string TypeName { get { return "Channel"; } }

        public double Height { get; set; }

        public double WebThickness { get; set; }

        public double FlangeWidth { get; set; }

        public double FlangeThickness { get; set; }

        public WebOrientation WebOrientation { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            double h = Height, tw = WebThickness, bf = FlangeWidth, tf = FlangeThickness;
            // The web spans x from 0 to tw on the left, the flanges reach to bf, and the corners
            // run counterclockwise from the origin.
            var points = new[]
            {
                new Point(0, 0), new Point(bf, 0), new Point(bf, tf), new Point(tw, tf),
                new Point(tw, h - tf), new Point(bf, h - tf), new Point(bf, h), new Point(0, h)
            };
            // Bottom flange, web and top flange are cut along diagonals through the inner corners
            // and share points 0 and 7, so the pieces are trapezoids. With h 10, tw 1, bf 4 and tf
            // 1 they hold 3.5, 9 and 3.5, which sum to the contour area of 16.
            var quads = new[] { new[] { 0, 1, 2, 3 }, new[] { 0, 3, 4, 7 }, new[] { 7, 4, 5, 6 } };
            return WebOrientation == WebOrientation.Inside ? BeamSectionGeometry.FromQuads(points, quads) : Mirrored(points, quads);
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            WebThickness *= lengthScaleFactor;
            FlangeWidth *= lengthScaleFactor;
            FlangeThickness *= lengthScaleFactor;
        }
    }

    /// <summary>GLSEC: an L section with the flange at the bottom of the web.</summary>
    public class LSection : PolygonalBeamSection
    {
        public override string TypeName { get { return "L"; } }

        public double Height { get; set; }

        public double WebThickness { get; set; }

        public double FlangeWidth { get; set; }

        public double FlangeThickness { get; set; }

        public WebOrientation WebOrientation { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            double h = Height, tw = WebThickness, bf = FlangeWidth, tf = FlangeThickness;
            // Six corners run counterclockwise: the flange runs along the bottom out to bf, and
            // the web rises along the left edge between 0 and tw.
            var points = new[]
            {
                new Point(0, 0), new Point(bf, 0), new Point(bf, tf), new Point(tw, tf), new Point(tw, h), new Point(0, h)
            };
            // The flange quad and the web quad meet on the diagonal from the origin to (tw,tf).
            var quads = new[] { new[] { 0, 1, 2, 3 }, new[] { 0, 3, 4, 5 } };
            return WebOrientation == WebOrientation.Inside ? BeamSectionGeometry.FromQuads(points, quads) : Mirrored(points, quads);
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            WebThickness *= lengthScaleFactor;
            FlangeWidth *= lengthScaleFactor;
            FlangeThickness *= lengthScaleFactor;
        }
    }

    /// <summary>GUSYI: an I section whose flanges may lie off centre; each half width is the part on the +y side of the web centre.</summary>
    public class UnsymmetricalISection : PolygonalBeamSection
    {
        public override string TypeName { get { return "Unsymmetrical I"; } }

        public double Height { get; set; }

        public double WebThickness { get; set; }

        public double TopFlangeWidth { get; set; }

        public double TopFlangeHalfWidth { get; set; }

        public double TopFlangeThickness { get; set; }

        public double BottomFlangeWidth { get; set; }

        public double BottomFlangeHalfWidth { get; set; }

        public double BottomFlangeThickness { get; set; }

        public int NumberOfIntegrationPointsTop { get; set; }

        public int NumberOfIntegrationPointsBottom { get; set; }

        public int NumberOfIntegrationPointsBeam { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            // Each flange runs in y from HalfWidth - Width to HalfWidth. For example,
            // TopFlangeWidth 10 with TopFlangeHalfWidth 6 gives a top flange from -4 to 6 around a
            // web centred on y = 0.
            return GetIGeometry(Height, WebThickness, TopFlangeHalfWidth - TopFlangeWidth, TopFlangeHalfWidth, TopFlangeThickness,
                BottomFlangeHalfWidth - BottomFlangeWidth, BottomFlangeHalfWidth, BottomFlangeThickness);
        }

        internal static BeamSectionGeometry GetIGeometry(double h, double tw, double topLeft, double topRight, double tt, double bottomLeft, double bottomRight, double tb)
        {
            var points = new[]
            {
                new Point(bottomLeft, 0), new Point(bottomRight, 0), new Point(bottomRight, tb), new Point(tw / 2, tb),
                new Point(tw / 2, h - tt), new Point(topRight, h - tt), new Point(topRight, h), new Point(topLeft, h),
                new Point(topLeft, h - tt), new Point(-tw / 2, h - tt), new Point(-tw / 2, tb), new Point(bottomLeft, tb)
            };
            // The quads are the full bottom flange, the web between the flanges and the full top
            // flange, so they tile the contour without overlap.
            return BeamSectionGeometry.FromQuads(points, new[] { 0, 1, 2, 11 }, new[] { 10, 3, 4, 9 }, new[] { 8, 5, 6, 7 });
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            WebThickness *= lengthScaleFactor;
            TopFlangeWidth *= lengthScaleFactor;
            TopFlangeHalfWidth *= lengthScaleFactor;
            TopFlangeThickness *= lengthScaleFactor;
            BottomFlangeWidth *= lengthScaleFactor;
            BottomFlangeHalfWidth *= lengthScaleFactor;
            BottomFlangeThickness *= lengthScaleFactor;
        }
    }

    /// <summary>GIORH: a symmetric I or H section.</summary>
    public class IorHSection : PolygonalBeamSection
    {
        public override string TypeName { get { return "I or H"; } }

        public double Height { get; set; }

        public double WebThickness { get; set; }

        public double TopFlangeWidth { get; set; }

        public double TopFlangeThickness { get; set; }

        public double BottomFlangeWidth { get; set; }

        public double BottomFlangeThickness { get; set; }

        public int NumberOfIntegrationPointsTop { get; set; }

        public int NumberOfIntegrationPointsBottom { get; set; }

        public int NumberOfIntegrationPointsBeam { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            // The flanges are centred, so TopFlangeWidth 0.3 becomes edges at -0.15 and 0.15.
            return UnsymmetricalISection.GetIGeometry(Height, WebThickness, -TopFlangeWidth / 2, TopFlangeWidth / 2, TopFlangeThickness,
                -BottomFlangeWidth / 2, BottomFlangeWidth / 2, BottomFlangeThickness);
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            Height *= lengthScaleFactor;
            WebThickness *= lengthScaleFactor;
            TopFlangeWidth *= lengthScaleFactor;
            TopFlangeThickness *= lengthScaleFactor;
            BottomFlangeWidth *= lengthScaleFactor;
            BottomFlangeThickness *= lengthScaleFactor;
        }
    }

    /// <summary>GPIPE: a tube; its outer geometry is a polygon of NumberOfDivisions points on the outer circle.</summary>
    public class PipeSection : BeamSection
    {
        public override string TypeName { get { return "Pipe"; } }

        public double InnerDiameter { get; set; }

        public double OuterDiameter { get; set; }

        public double Thickness { get; set; }

        public int NumberOfCircumferentialIntegrationPoints { get; set; }

        public int NumberOfRadialIntegrationPoints { get; set; }

        public override BeamSectionGeometry GetGeometry(BeamMeshOptions options)
        {
            // Points run counterclockwise from (r, 0). NumberOfDivisions must be at least 2,
            // because a smaller n gives Enumerable.Range a negative count and it throws.
            var n = options.NumberOfDivisions;
            var r = OuterDiameter / 2;
            var points = Enumerable.Range(0, n).Select(i => new Point(r * Math.Cos(2 * Math.PI * i / n), r * Math.Sin(2 * Math.PI * i / n))).ToArray();
            // Fans from point 0 into n - 2 triangles; n = 4 gives {0,1,2} and {0,2,3}.
            // InnerDiameter and Thickness do not enter, so the geometry is a solid polygon.
            var triangles = Enumerable.Range(1, n - 2).SelectMany(i => new[] { 0, i, i + 1 }).ToArray();
            return new BeamSectionGeometry(points, triangles);
        }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            InnerDiameter *= lengthScaleFactor;
            OuterDiameter *= lengthScaleFactor;
            Thickness *= lengthScaleFactor;
        }

        public override double GetOutlineArea()
        {
            // Uses the exact circle, not the polygon: with n = 4 the built geometry covers 2r²
            // while this returns πr².
            return Math.PI * OuterDiameter * OuterDiameter / 4;
        }
    }
}
