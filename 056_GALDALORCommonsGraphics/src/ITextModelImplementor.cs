using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface ITextModelImplementor : IModelImplementor
    {
        /// <summary>
        /// Foreground
        /// </summary>
        Color Foreground { set; }

        /// <summary>
        /// Background
        /// </summary>
        Color Background { set; }

        /// <summary>
        /// Write-only pin color forwarded by TextModel.PinColor.
        /// </summary>
        Color PinColor { set; }

        /// <summary>
        /// Border color
        /// </summary>
        Color BorderColor { set; }

        /// <summary>
        /// Distance between outside border of TextModel and inner border
        /// </summary>
        double Padding { set; }

        /// <summary>
        /// X,Y coordinates for the text (computed by (position - size/2))
        /// </summary>
        Vector Offset { set; }

        /// <summary>
        /// IsDoubleSided
        /// </summary>
        bool IsDoubleSided { set; }

        /// <summary>
        /// IsFlipped
        /// </summary>
        bool IsFlipped { set; }

        /// <summary>
        /// Texture items
        /// </summary>
        IEnumerable<TextItem> Items { set; }

        /// <summary>
        /// Size of the texture
        /// </summary>
        double Size { set; }
    }
}
