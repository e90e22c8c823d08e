using System.ComponentModel;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The face property panel: name, type, area and surface of the selected face (a face picked in the 3D view's
    /// face mode, whose model carries the face in its tag).
    /// </summary>
    public class FacePropertiesViewModel : SelectionPropertiesViewModel<Face>
    {
        protected override Face Take(object selected) =>
            selected as Face ?? ((selected as GraphicTag) ?? (selected as OBBEBEX.One.Graphics.Model)?.Tag as GraphicTag)?.Owner as Face;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Name of face")]
        public string Name => Selected?.Name ?? string.Empty;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Type of face")]
        public string Type => Selected?.Type.ToString() ?? string.Empty;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Name of the surface the face lies on")]
        public string Surface => Selected?.Surface?.Name ?? string.Empty;

        [Category("Geometry")]
        [ReadOnly(true)]
        [Description("Area of face")]
        public double Area => Selected?.GetArea() ?? 0;

        [Category("Geometry")]
        [ReadOnly(true)]
        [DisplayName("Number of edges")]
        [Description("Number of edges of face")]
        public int EdgeCount => Selected?.Edges.Count ?? 0;
    }
}
