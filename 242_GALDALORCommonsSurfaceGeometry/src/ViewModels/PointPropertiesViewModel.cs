using System.ComponentModel;
using System.Globalization;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The point property panel: name and coordinates of the selected point (a point concept's point, or a curve point).
    /// </summary>
    public class PointPropertiesViewModel : SelectionPropertiesViewModel<PointObject>
    {
        protected override PointObject Take(object selected) => selected as PointObject ?? (selected as IPointConcept)?.Point;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Name of point")]
        public string Name => Selected?.Name ?? string.Empty;

        [Category("Coordinates")]
        [ReadOnly(true)]
        [Description("X coordinate")]
        public double X => Selected?.Point3D.X ?? 0;

        [Category("Coordinates")]
        [ReadOnly(true)]
        [Description("Y coordinate")]
        public double Y => Selected?.Point3D.Y ?? 0;

        [Category("Coordinates")]
        [ReadOnly(true)]
        [Description("Z coordinate")]
        public double Z => Selected?.Point3D.Z ?? 0;

        internal static string Text(Point3D p) => string.Format(CultureInfo.CurrentCulture, "({0:0.###}; {1:0.###}; {2:0.###})", p.X, p.Y, p.Z);
    }
}
