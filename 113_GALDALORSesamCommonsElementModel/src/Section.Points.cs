using System.Collections.Generic;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public partial class Section
    {
        /// <summary>
        /// A section with no points yet (see AddPoint).
        /// </summary>
        public Section(string name) : this(name, new List<Point3D>())
        {
        }
    }
}
