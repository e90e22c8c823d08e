using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// The cutting planes of a 3D view; the renderer clips the scene by them while enabled.
    /// </summary>
    public class CutPlanes : Model
    {
        private bool isEnabled;
        private IList<Plane> planes = new List<Plane>();

        public CutPlanes(IGraphicsFactory factory)
            : base(typeof(ICutPlanesImplementor), factory)
        {
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.SetValue(ref this.isEnabled, value, nameof(this.IsEnabled)); }
        }

        public IList<Plane> Planes
        {
            get { return this.planes; }
            set { this.SetValue(ref this.planes, value, nameof(this.Planes)); }
        }
    }
}
