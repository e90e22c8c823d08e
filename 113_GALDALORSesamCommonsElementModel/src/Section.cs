using System.Collections.Generic;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Which side of a section patch is wet; the values match the hydro modelling patch types.
    /// </summary>
    public enum SectionOrientation
    {
        WetLeftNoWaterline = -10,
        WetLeft = -1,
        Submerged = 0,
        WetRight = 1,
        Dry = 2,
        WetRightNoWaterline = 10
    }

    /// <summary>
    /// One hull section of a patch: a named polyline of points.
    /// </summary>
    public partial class Section
    {
        public Section(string name, IList<Point3D> points)
        {
            Name = name;
            Points = points;
        }

        public string Name { get; private set; }

        public IList<Point3D> Points { get; private set; }
    }
}
