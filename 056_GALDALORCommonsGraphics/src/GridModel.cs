/*
 * Builds a flat grid as one geometry child of the composite. Every setter except Center stores its
 * value and calls Update, which clears the children and rebuilds the whole mesh from all fields.
 * Update lays two families of strips from the corner at minus half length and minus half width:
 * one family runs along the length and is stepped across the width, the other runs across and is
 * stepped along the length. Center does not rebuild anything; it only sets Transform to a
 * translation. Length, width and thickness start at zero, so nothing is drawn until all three are
 * positive.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A flat grid centred at the origin, Length long along LengthDirection and Width wide across it (in the plane
    /// normal to UpDirection). Lines lie every MinorDistance; every MajorDistance a line of full Thickness, the
    /// others half as thick. The grid is rebuilt whenever a setting changes.
    /// </summary>
    public class GridModel : CompositeModel
    {
        private Material material;
        private Material backMaterial;
        private double width;
        private double length;
        private Vector3D lengthDirection = Vector3D.UnitX;
        private Vector3D upDirection = Vector3D.UnitZ;
        private double thickness;
        private double majorDistance;
        private double minorDistance;

        public GridModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public Material Material { get { return material; } set { material = value; Update(); } }

        public Material BackMaterial { get { return backMaterial; } set { backMaterial = value; Update(); } }

        public double Width { get { return width; } set { width = value; Update(); } }

        public double Length { get { return length; } set { length = value; Update(); } }

        public Vector3D LengthDirection { get { return lengthDirection; } set { lengthDirection = value; Update(); } }

        public Vector3D UpDirection { get { return upDirection; } set { upDirection = value; Update(); } }

        public double Thickness { get { return thickness; } set { thickness = value; Update(); } }

        public double MajorDistance { get { return majorDistance; } set { majorDistance = value; Update(); } }

        public double MinorDistance { get { return minorDistance; } set { minorDistance = value; Update(); } }

        private Point3D center;

        /// <summary>
        /// Where the middle of the grid lies; the grid is moved there.
        /// </summary>
        public Point3D Center { get { return center; } set { center = value; Transform = Matrix3D.Translation(value.X, value.Y, value.Z); } }

        private void Update()
        {
            Clear();
            var along = lengthDirection.Normalized();
            // The cross product is zero when UpDirection is parallel to LengthDirection; the
            // IsUndefined checks below catch a direction that could not be normalized, and then
            // nothing is drawn.
            var across = Vector3D.CrossProduct(upDirection, along).Normalized();
            if (length <= 0 || width <= 0 || thickness <= 0 || Vector3D.IsUndefined(along) || Vector3D.IsUndefined(across))
            {
                return;
            }

            var builder = new MeshGeometryBuilder(true, false);
            // With length 10 and width 4, the corner lies 5 back along the length and 2 back
            // across it.
            var corner = new Point3D(0, 0, 0) + (-length / 2) * along + (-width / 2) * across;
            // The first call draws lines running along the length and stepped across the width;
            // the second draws the crossing lines.
            AddLines(builder, corner, along, length, across, width);
            AddLines(builder, corner, across, width, along, length);
            Add(new GeometryModel(Factory) { Geometry = builder.ToMeshGeometry(Factory), Material = material, BackMaterial = backMaterial });
        }

        // Lines running along 'direction', stepped across 'step' over 'span'.
        private void AddLines(MeshGeometryBuilder builder, Point3D corner, Vector3D direction, double extent, Vector3D step, double span)
        {
            // Spacing falls back from minor to major to the whole span; with neither distance set
            // and a span of 4, the spacing is 4 and only the two edge lines are drawn.
            double distance = minorDistance > 0 ? minorDistance : (majorDistance > 0 ? majorDistance : span);
            // The small tolerance keeps a quotient such as 9.9999999999 counted as 10; count + 1
            // lines are drawn, so a span of 10 with spacing 3 gives lines at 0, 3, 6 and 9, and
            // none at the far edge.
            int count = (int)Math.Floor(span / distance + 1e-9);
            for (int i = 0; i <= count; i++)
            {
                double offset = i * distance;
                // A line is major when its offset is a multiple of MajorDistance within a relative
                // tolerance; with minor 1 and major 5, lines at 0, 5 and 10 get full thickness.
                // With MajorDistance zero, every line is half thickness.
                bool major = majorDistance > 0 && Math.Abs(Math.IEEERemainder(offset, majorDistance)) < 1e-9 * Math.Max(1, majorDistance);
                double w = major ? thickness : thickness / 2;
                var start = corner + offset * step;
                AddStrip(builder, start, direction, extent, step, w);
            }
        }

        /// <summary>
        /// A flat quad centered on the line, w wide along side and extent long along direction; it
        /// is internal so that the coordinate system axes can reuse it.
        /// </summary>
        internal static void AddStrip(MeshGeometryBuilder builder, Point3D start, Vector3D direction, double extent, Vector3D side, double w)
        {
            var half = (w / 2) * side;
            var points = new Point3D[2, 2];
            points[0, 0] = start + -1 * half;
            points[0, 1] = start + half;
            points[1, 0] = start + extent * direction + -1 * half;
            points[1, 1] = start + extent * direction + half;
            // A 2-by-2 open grid is one cell, so the strip is two triangles; its normal comes from
            // GridNormals as direction crossed with side.
            builder.AddRegularMesh(points, null, false, false);
        }
    }
}
