using System.Collections.Generic;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Ready-made palettes, from the low end to the high end.
    /// </summary>
    public static class ColorScheme
    {
        public static IEnumerable<Color> Heat => new[] { Colors.White, Colors.Red, Colors.Yellow, Colors.Green, Colors.Blue, Colors.Black };

        /// <summary>
        /// Starts and ends on full red, so the palette wraps round.
        /// </summary>
        public static IEnumerable<Color> Hue => new[]
        {
            Color.FromArgb(255, 255, 0, 0), Color.FromArgb(255, 255, 255, 0), Color.FromArgb(255, 0, 255, 0), Color.FromArgb(255, 0, 255, 255),
            Color.FromArgb(255, 0, 0, 255), Color.FromArgb(255, 255, 0, 255), Color.FromArgb(255, 255, 0, 0)
        };

        public static IEnumerable<Color> Rainbow => new[] { Colors.Red, Colors.Orange, Colors.Yellow, Colors.Green, Colors.Blue, Colors.Indigo, Colors.Violet };

        public static IEnumerable<Color> Terrain => new[] { Colors.White, Colors.Brown, Colors.Green };

        public static IEnumerable<Color> Topo => new[] { Colors.White, Colors.Green, Colors.Blue };
    }
}
