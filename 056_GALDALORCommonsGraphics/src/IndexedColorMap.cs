/*
 * Gives each distinct category value its own band of texture coordinate and builds a non-gradient
 * material with one color per band. Initialize must run before Transform or GetMaterial; until
 * then GetMaterial and Values return null.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Graphics
{
    public class IndexedColorMap : IColorMap
    {
        private Dictionary<object, int> map;
        private double scale;

        public IndexedColorMap(IEnumerable<Color> colors, Color undefinedColor)
        {
            Colors = colors.ToList();
            UndefinedColor = undefinedColor;
        }

        public IList<Color> Colors { get; private set; }

        public Color UndefinedColor { get; set; }

        public IList<string> Values 
        {
            get
            {
                return map == null ? null : map.Keys.Select(k => k.ToString()).ToList();
            }
        }

        public Material GetMaterial(IGraphicsFactory factory)
        {
            if (map == null)
            {
                return null;
            }

            var material = new ContourMaterial(factory) { IsGradient = false };

            // The first band, starting at 0, holds UndefinedColor, which is where Transform puts
            // null.
            var colors = new Dictionary<double, Color> { { 0, UndefinedColor } };
            int count = Colors.Count;
            int n = map.Count;
            for (int i = 1; i <= n; i++)
            {
                // Colors repeat once there are more categories than colors. Category i - 1 owns
                // the band from i / (n + 1), where Transform places it (at its middle).
                colors.Add((double)i / (n + 1), Colors[(i - 1) % count]);
            }

            material.Colors = colors;
            return material;
        }

        public void Initialize(IList<object> values)
        {
            int i = 0;

            // Nulls are dropped; with no other values an empty string is used, so the map has one
            // entry and scale stays finite.
            var distinct =
                values.Where(v => v != null)
                .DefaultIfEmpty(string.Empty)
                .Distinct();

            // Indices follow first appearance: values a, b, a, null give a→0, b→1 and scale 1/3,
            // so Transform returns 1/6 for null, 0.5 for a and 5/6 for b.
            map = distinct.ToDictionary(v => v, v => i++);

            scale = 1.0 / (map.Count + 1);
        }

        public double Transform(object value)
        {
            if (value == null)
            {
                return 0.5 * scale;
            }

            // A value not seen by Initialize throws KeyNotFoundException.
            return (map[value] + 1.5) * scale;
        }
    }
}
