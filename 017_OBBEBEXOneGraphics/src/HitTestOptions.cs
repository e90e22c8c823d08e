namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Provides options to be used in hittesting.
    /// </summary>
    public class HitTestOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HitTestOptions" /> class.
        /// </summary>
        public HitTestOptions()
        {
            // Enclosed is the default, so a hit counts only when the model lies fully inside the
            // rectangle.
            this.RectangleHitMode = RectangleHitMode.Enclosed;
        }

        /// <summary>
        /// Gets or sets the rectangle hit mode.
        /// </summary>
        /// <value>The rectangle hit mode.</value>
        public RectangleHitMode RectangleHitMode { get; set; }
    }
}
