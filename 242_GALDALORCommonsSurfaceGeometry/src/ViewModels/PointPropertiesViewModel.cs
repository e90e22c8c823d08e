/*
 * Shows the selected point concept's name and coordinates in a property grid and lets the
 * coordinates be edited. Only a PointConcept can be written; any other point concept shows the
 * coordinates of its computed point. Text also formats points for the curve panel.
 */
using System.ComponentModel;
using System.Globalization;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The point property panel: name and coordinates of the selected point concept; a coordinate given (in metres) is
    /// set on the point concept's coordinate parameter, whose data flow update moves the point.
    /// </summary>
    public class PointPropertiesViewModel : SelectionPropertiesViewModel<IPointConcept>
    {
        protected override IPointConcept Take(object selected) => selected as IPointConcept;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Name of point")]
        public string Name => Selected?.Name ?? string.Empty;

        [Category("Coordinates")]
        [ReadOnly(false)]
        [Description("X coordinate")]
        public double X
        {
            // A PointConcept reads its parameter in metres, another concept reads its point, and
            // no selection gives 0.
            get => Selected is PointConcept point ? point.X.ValueInMeter : Selected?.Point.Point3D.X ?? 0;
            // An edit is silently dropped when nothing is selected or the selection is not a
            // PointConcept.
            set { if (Selected is PointConcept point) point.X.ValueInMeter = value; }
        }

        [Category("Coordinates")]
        [ReadOnly(false)]
        [Description("Y coordinate")]
        public double Y
        {
            get => Selected is PointConcept point ? point.Y.ValueInMeter : Selected?.Point.Point3D.Y ?? 0;
            set { if (Selected is PointConcept point) point.Y.ValueInMeter = value; }
        }

        [Category("Coordinates")]
        [ReadOnly(false)]
        [Description("Z coordinate")]
        public double Z
        {
            get => Selected is PointConcept point ? point.Z.ValueInMeter : Selected?.Point.Point3D.Z ?? 0;
            set { if (Selected is PointConcept point) point.Z.ValueInMeter = value; }
        }

        /// <summary>
        /// Writes up to three decimals in the current culture, so (1.5, 2, 0.1234) becomes (1.5; 2;
        /// 0.123). Semicolons keep the values apart even where the decimal separator is a comma.
        /// </summary>
        internal static string Text(Point3D p) => string.Format(CultureInfo.CurrentCulture, "({0:0.###}; {1:0.###}; {2:0.###})", p.X, p.Y, p.Z);
    }
}
