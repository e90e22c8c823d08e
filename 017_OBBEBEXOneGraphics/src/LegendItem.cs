using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents an item in the legend.
    /// </summary>
    public class LegendItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegendItem"/> class.
        /// </summary>
        /// <param name="text">The text associated with the item.</param>
        /// <param name="color">The color associated with the item.</param>
        public LegendItem(string text, Color color)
        {
            // Neither value is validated; LegendItemModel reads both when it builds the model.
            this.Text = text;
            this.Color = color;
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> of the <see cref="LegendItem"/>.
        /// </summary>
        /// <value>The color.</value>
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets the text for the <see cref="LegendItem"/>.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }
    }
}
