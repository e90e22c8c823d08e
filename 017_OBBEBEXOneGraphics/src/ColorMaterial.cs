namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a material where the surface is a single color.
    /// </summary>
    public class ColorMaterial : Material<IColorMaterialImplementor>
    {
        /// <summary>
        /// Holds the color of this material.
        /// </summary>
        private Color color;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorMaterial"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create the material.</param>
        public ColorMaterial(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorMaterial"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create the material.</param>
        /// <param name="color">The color of the surface.</param>
        public ColorMaterial(IGraphicsFactory factory, Color color)
            : base(factory)
        {
            this.Color = color;
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> of the surface of this material.
        /// </summary>
        /// <value>The color of the surface.</value>
        public Color Color
        {
            get
            {
                return this.color;
            }

            set
            {
                // The implementor is updated together with the field, so the constructor call
                // already pushes the color to the backend.
                this.Implementor.Color = this.color = value;
            }
        }
    }
}
