using System.Collections.Generic;
using Ixrivex.SelvaVan;
using Ixrivex.SelvaVan.Visualization;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>
    /// Text labels at 3D positions, drawn by one engine markup part with the colors and size set here.
    /// </summary>
    public class TextMarkupPart : IMarkupPart
    {
        private readonly List<KeyValuePair<Vec3d, string>> labels = new List<KeyValuePair<Vec3d, string>>();

        public MarkupPart Target { get; } = new MarkupPart();

        public Color TextColor { get; set; }

        public Color BackgroundColor { get; set; }

        public bool DrawBackground { get; set; }

        public Color BorderColor { get; set; }

        public bool DrawBorder { get; set; }

        public double Size { get; set; } = Fonts.DefaultFontSizeInPts;

        public IReadOnlyList<KeyValuePair<Vec3d, string>> Labels => labels;

        public void AddLabel(Vec3d position, string text)
        {
            labels.Add(new KeyValuePair<Vec3d, string>(position, text));
        }
    }
}
