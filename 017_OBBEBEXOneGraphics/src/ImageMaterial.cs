using System.IO;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a material that can visualize 2D images.
    /// </summary>
    public class ImageMaterial : Material<IImageMaterialImplementor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMaterial"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create the material.</param>
        public ImageMaterial(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <value>The source.</value>
        public Stream Source
        {
            // The stream is handed to the implementor as is; this class neither reads nor disposes
            // it.
            set { this.Implementor.Source = value; }
        }

        /// <summary>
        /// Sets a value indicating whether the material should tile the image.
        /// </summary>
        /// <value><c>true</c> for tiling; otherwise, <c>false</c>.</value>
        public bool Tile
        {
            set { this.Implementor.Tile = value; }
        }
    }
}
