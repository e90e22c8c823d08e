using System.IO;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IImageMaterialImplementor : IMaterialImplementor
    {
        /// <summary>
        /// Source stream for the texture
        /// </summary>
        Stream Source { set; }

        /// <summary>
        /// Should we tile the texture
        /// </summary>
        bool Tile { set; }
    }
}
