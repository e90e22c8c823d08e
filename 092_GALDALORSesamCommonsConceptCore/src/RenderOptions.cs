using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Converts quantities and geometry to view coordinates through ViewSettings, which must not be
    /// null.
    /// </summary>
    public class RenderOptions
    {
        public RenderOptions(ViewSetting viewSettings)
        {
            ViewSettings = viewSettings;
        }

        public ViewSetting ViewSettings { get; private set; }

        /// <summary>
        /// What the view shows besides the models (the workspace objects highlighted in it); null where there is no
        /// view.
        /// </summary>
        public RenderState State { get; set; }

        public double Convert(Length length)
        {
            return ViewSettings.Convert(length);
        }

        public double Convert(Length? length)
        {
            // A missing length converts to 0.0.
            if (length == null)
            {
                return 0.0;
            }

            return Convert(length.Value);
        }

        public Point3D Convert(Position3D position)
        {
            return ViewSettings.Convert(position);
        }

        public Vector3D Convert(Direction3D direction)
        {
            return ViewSettings.Convert(direction);
        }
    }

    /// <summary>
    /// The state of the view a render is made for.
    /// </summary>
    public class RenderState
    {
        /// <summary>
        /// The workspace objects highlighted in the view (selected or pointed at).
        /// </summary>
        public IEnumerable<object> HighlightedWorkspaceObjects { get; set; }
    }
}
