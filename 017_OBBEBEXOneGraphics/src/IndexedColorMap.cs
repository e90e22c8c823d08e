using System.Collections.Generic;
using System.Linq;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Colours for distinct values: each value met gets the next colour of the list; values with no colour get
    /// <see cref="UndefinedColor"/>.
    /// </summary>
    public class IndexedColorMap
    {
        private readonly Dictionary<object, int> map = new Dictionary<object, int>();

        public IndexedColorMap(IEnumerable<Color> colors, Color undefinedColor)
        {
            this.Colors = colors.ToList();
            this.UndefinedColor = undefinedColor;
        }

        public IList<Color> Colors { get; }

        public Color UndefinedColor { get; set; }

        /// <summary>
        /// Gives the values their colors in the order given.
        /// </summary>
        public void Initialize(IEnumerable<object> values)
        {
            this.map.Clear();
            foreach (var value in values)
            {
                this.GetColor(value);
            }
        }

        public Color GetColor(object value)
        {
            if (value == null || this.Colors.Count == 0)
            {
                return this.UndefinedColor;
            }

            if (!this.map.TryGetValue(value, out var index))
            {
                this.map[value] = index = this.map.Count;
            }

            return this.Colors[index % this.Colors.Count];
        }
    }
}
