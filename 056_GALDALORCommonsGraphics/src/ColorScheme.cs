/*
 * Named palettes, each an ordered run of colors that the color maps take as their Colors list,
 * first to last. Every property is an iterator, so each read gives a new enumeration, and the maps
 * copy it with ToList.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    public static class ColorScheme
    {
        public static IEnumerable<Color> Heat
        {
            get
            {
                yield return Colors.White;
                yield return Colors.Red;
                yield return Colors.Yellow;
                yield return Colors.Green;
                yield return Colors.Blue;
                yield return Colors.Black;
            }
        }

        /// <summary>
        /// Six hues at full alpha, evenly spaced around the color wheel. Red comes first and last,
        /// seven entries in all, so a gradient ends where it starts.
        /// </summary>
        public static IEnumerable<Color> Hue
        {
            get
            {
                yield return Color.FromArgb(255, 255, 0, 0);
                yield return Color.FromArgb(255, 255, 255, 0);
                yield return Color.FromArgb(255, 0, 255, 0);
                yield return Color.FromArgb(255, 0, 255, 255);
                yield return Color.FromArgb(255, 0, 0, 255);
                yield return Color.FromArgb(255, 255, 0, 255);
                yield return Color.FromArgb(255, 255, 0, 0);
            }
        }

        public static IEnumerable<Color> PinkCyan
        {
            get
            {
                yield return Colors.Cyan;
                yield return Colors.White;
                yield return Colors.Pink;
            }
        }

        /// <summary>
        /// Seven colors, so a RangeColorMap without border colors puts red at texture coordinate 0,
        /// violet at 1 and the rest at sixths in between.
        /// </summary>
        public static IEnumerable<Color> Rainbow
        {
            get
            {
                yield return Colors.Red;
                yield return Colors.Orange;
                yield return Colors.Yellow;
                yield return Colors.Green;
                yield return Colors.Blue;
                yield return Colors.Indigo;
                yield return Colors.Violet;
            }
        }

        /// <summary>
        /// Three entries, so a RangeColorMap without border colors places white at 0, brown at 0.5
        /// and green at 1.
        /// </summary>
        public static IEnumerable<Color> Terrain
        {
            get
            {
                yield return Colors.White;
                yield return Colors.Brown;
                yield return Colors.Green;
            }
        }

        public static IEnumerable<Color> Topo
        {
            get
            {
                yield return Colors.White;
                yield return Colors.Green;
                yield return Colors.Blue;
            }
        }
    }
}
