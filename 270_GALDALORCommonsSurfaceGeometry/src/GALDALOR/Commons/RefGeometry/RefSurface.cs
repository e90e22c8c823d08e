using System;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    /// <summary>
    /// Class containing a surface name (like deck, VX.y, BHD.yy etc.) and a common surface solution.
    /// </summary>
    [Serializable]
    public class RefSurface
    {
        public RefSurface()
        {
        }

        public RefSurface(string name, Surface surface)
        {
            SurfaceName = name;
            _surface = surface;
        }
        public string SurfaceName { get; set; }

        private Surface _surface = null;
        /// <summary>
        /// The surface is left out of XML serialization, so only the name is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Surface Surface
        {
            get { return _surface; }
            set { _surface = value; }
        }
    }
}
