namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a material that features lighting.
    /// </summary>
    /// <remarks>
    /// This class is using the Phong lighting model. There are two notable options not available in this material.
    /// <list>
    /// <listheader>Emissivity</listheader>
    /// <item>This is set directly by setting the surface color. The emissivity in the Phong model equals the surface color.</item>
    /// </list>
    /// <list>
    /// <listheader>Dimmed specular highlights</listheader>
    /// <item>This is not present in the Phong model, but is present in Blinn-Phong. Specular highlights may simply be turned off by setting the specular color to black.</item>
    /// </list>
    /// </remarks>
    public class PhongMaterial : Material<IPhongMaterialImplementor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhongMaterial"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create the material.</param>
        public PhongMaterial(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets the ambient color.
        /// </summary>
        /// <value>The ambient color.</value>
        public Color Ambient
        {
            // All Phong properties are write-only and are forwarded to the implementor without
            // being stored.
            set { this.Implementor.Ambient = value; }
        }

        /// <summary>
        /// Sets the diffuse color.
        /// </summary>
        /// <value>The diffuse color.</value>
        public Color Diffuse
        {
            set { this.Implementor.Diffuse = value; }
        }

        /// <summary>
        /// Sets the shininess used by the specular component of the lighting model.
        /// </summary>
        /// <value>The shininess.</value>
        public double Shininess
        {
            set { this.Implementor.Shininess = value; }
        }

        /// <summary>
        /// Sets the specular color.
        /// </summary>
        /// <value>The specular color.</value>
        public Color Specular
        {
            // Black turns specular highlights off.
            set { this.Implementor.Specular = value; }
        }
    }
}
