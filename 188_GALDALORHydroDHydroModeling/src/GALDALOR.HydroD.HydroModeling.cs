using System.Collections.Generic;

namespace GALDALOR.HydroD.HydroModeling {
    
    /// <summary>
    /// Class <c>ColorSchemeExtensions</c> provides extension methods for the
    /// <see cref="ColorScheme"/> enum.
    /// </summary>
    public static class ColorSchemeExtensions {
        /// <summary>
        /// Converts <see cref="ColorScheme"/> to a sequence of colors.
        /// </summary>
        /// <param name="colorScheme">
        /// Color scheme that should be converted to list.
        /// </param>
        /// <returns>
        /// The converted color scheme.</returns>
        public static IEnumerable<OBBEBEX.One.Graphics.Color> ToColors(this ColorScheme colorScheme) {
            // Each case maps one member by name; the order of the cases carries no meaning.
            switch (colorScheme) {
                case ColorScheme.Heat:
                    return OBBEBEX.One.Graphics.ColorScheme.Heat;
                case ColorScheme.Hue:
                    return OBBEBEX.One.Graphics.ColorScheme.Hue;
                case ColorScheme.Rainbow:
                    return OBBEBEX.One.Graphics.ColorScheme.Rainbow;
                case ColorScheme.Topo:
                    return OBBEBEX.One.Graphics.ColorScheme.Topo;
                case ColorScheme.Terrain:
                    return OBBEBEX.One.Graphics.ColorScheme.Terrain;
                case ColorScheme.BlueWhiteRed:
                    // Each call builds a new array, so callers get their own sequence; the five
                    // library schemes above are returned as the library holds them.
                    return new OBBEBEX.One.Graphics.Color[] {
                        OBBEBEX.One.Graphics.Colors.Blue,
                        OBBEBEX.One.Graphics.Colors.White,
                        OBBEBEX.One.Graphics.Colors.Red,
                    };
                case ColorScheme.GreenOrangeRed:
                    return new OBBEBEX.One.Graphics.Color[] {
                        OBBEBEX.One.Graphics.Colors.Green,
                        OBBEBEX.One.Graphics.Colors.Orange,
                        OBBEBEX.One.Graphics.Colors.Red,
                    };
                // Two-color ramps run from the first color at the low end of the range to the
                // second at the high end.
                case ColorScheme.WhiteRed:
                    return new OBBEBEX.One.Graphics.Color[] {
                        OBBEBEX.One.Graphics.Colors.White,
                        OBBEBEX.One.Graphics.Colors.Red,
                    };
                case ColorScheme.BlackWhite:
                    return new OBBEBEX.One.Graphics.Color[] {
                        OBBEBEX.One.Graphics.Colors.Black,
                        OBBEBEX.One.Graphics.Colors.White,
                    };
                // Any value without a case, such as a number cast to ColorScheme or a member added
                // without a matching case here, throws instead of falling back to some ramp.
                default:
                    throw new System.InvalidOperationException();
            }
        }
    }
}
