/*
 * Declares the renderer-side contract for each material kind. Every property is write-only, so a
 * material pushes its values into the implementor and never reads them back through these
 * interfaces.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Renderer side of a <see cref="Material"/>.
    /// </summary>
    public interface IMaterialImplementor : IImplementor
    {
    }

    public interface IColorMaterialImplementor : IMaterialImplementor
    {
        Color Color { set; }
    }

    public interface IContourMaterialImplementor : IMaterialImplementor
    {
        /// <summary>
        /// Colours are keyed by a double, and the dictionary allows only one colour per key.
        /// </summary>
        Dictionary<double, Color> Colors { set; }

        bool IsGradient { set; }

        bool LightingEnabled { set; }
    }

    public interface IImageMaterialImplementor : IMaterialImplementor
    {
        Stream Source { set; }

        bool Tile { set; }
    }

    public interface IPhongMaterialImplementor : IMaterialImplementor
    {
        Color Ambient { set; }

        Color Diffuse { set; }

        double Shininess { set; }

        Color Specular { set; }
    }
}
