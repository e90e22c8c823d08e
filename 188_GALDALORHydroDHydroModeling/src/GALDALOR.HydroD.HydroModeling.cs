/*
 * Maps a value of the local ColorScheme enum to an ordered sequence of library colors. Five values
 * pass straight through to the named palettes of the Commons graphics ColorScheme. Four others
 * build a short array of two or three fixed colors. Any other value throws.
 */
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
        public static IEnumerable<GALDALOR.Commons.Graphics.Color> ToColors(this ColorScheme colorScheme) {
            // Each case returns at once, so no case falls through to the next.
            switch (colorScheme) {
                case ColorScheme.Heat:
                    // The library's palette object is returned as it is, not wrapped.
                    return GALDALOR.Commons.Graphics.ColorScheme.Heat;
                case ColorScheme.Hue:
                    return GALDALOR.Commons.Graphics.ColorScheme.Hue;
                case ColorScheme.Rainbow:
                    return GALDALOR.Commons.Graphics.ColorScheme.Rainbow;
                case ColorScheme.Topo:
                    return GALDALOR.Commons.Graphics.ColorScheme.Topo;
                case ColorScheme.Terrain:
                    return GALDALOR.Commons.Graphics.ColorScheme.Terrain;
                case ColorScheme.BlueWhiteRed:
                    // A new array is built on every call, and the colors keep the order in which
                    // they are listed here.
                    return new GALDALOR.Commons.Graphics.Color[] {
                        GALDALOR.Commons.Graphics.Colors.Blue,
                        GALDALOR.Commons.Graphics.Colors.White,
                        GALDALOR.Commons.Graphics.Colors.Red,
                    };
                case ColorScheme.GreenOrangeRed:
                    return new GALDALOR.Commons.Graphics.Color[] {
                        GALDALOR.Commons.Graphics.Colors.Green,
                        GALDALOR.Commons.Graphics.Colors.Orange,
                        GALDALOR.Commons.Graphics.Colors.Red,
                    };
                // Only two colors are given, so the sequence has two entries instead of three.
                case ColorScheme.WhiteRed:
                    return new GALDALOR.Commons.Graphics.Color[] {
                        GALDALOR.Commons.Graphics.Colors.White,
                        GALDALOR.Commons.Graphics.Colors.Red,
                    };
                case ColorScheme.BlackWhite:
                    return new GALDALOR.Commons.Graphics.Color[] {
                        GALDALOR.Commons.Graphics.Colors.Black,
                        GALDALOR.Commons.Graphics.Colors.White,
                    };
                // This covers integers cast to the enum and any enum member added later without
                // its own case here.
                default:
                    throw new System.InvalidOperationException();
            }
        }
    }
}
