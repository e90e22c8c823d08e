using System.Collections.Generic;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a material used in conjunction with a <see cref="ContourModel"/>.
    /// </summary>
    public class ContourMaterial : Material<IContourMaterialImplementor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContourMaterial"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create the material.</param>
        public ContourMaterial(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets the colors.
        /// </summary>
        /// <value>The colors.</value>
        public Dictionary<double, Color> Colors
        {
            // Write-only; the value goes straight to the implementor and is not kept here, so it
            // cannot be read back.
            set { this.Implementor.Colors = value; }
        }

        /// <summary>
        /// Sets a value indicating whether the material should use a gradient.
        /// </summary>
        /// <value><c>true</c> if the material should use a gradient; otherwise, <c>false</c>.</value>
        public bool IsGradient
        {
            // Write-only; not stored in this class.
            set { this.Implementor.IsGradient = value; }
        }

        /// <summary>
        /// Sets a value indicating whether the material will apply lighting.
        /// </summary>
        /// <value><c>true</c> if lighting is enabled; otherwise, <c>false</c>.</value>
        public bool LightingEnabled
        {
            set { this.Implementor.LightingEnabled = value; }
        }
    }
}
