using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of a text
    /// </summary>
    public class TextModel : Model<ITextModelImplementor>
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public TextModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Text's forecolor
        /// </summary>
        public Color Foreground
        {
            // These properties are write-only and forward straight to the implementor; the model
            // keeps no copy, so values cannot be read back.
            set { Implementor.Foreground = value; }
        }

        /// <summary>
        /// Text's BackColor
        /// </summary>
        public Color Background
        {
            set { Implementor.Background = value; }
        }

        /// <summary>
        /// Forwarded to the implementor like the other colors.
        /// </summary>
        public Color PinColor
        {
            set { Implementor.PinColor = value; }
        }

        /// <summary>
        /// Border Color
        /// </summary>
        public Color BorderColor
        {
            set { Implementor.BorderColor = value; }
        }

        /// <summary>
        /// Distance between outside border of TextModel and inner border
        /// </summary>
        public double Padding
        {
            set { Implementor.Padding = value; }
        }

        /// <summary>
        /// X,Y coordinates for the text (computed by (position - size/2))
        /// </summary>
        public Vector Offset
        {
            // The offset is taken as already computed from position minus half the size.
            set { Implementor.Offset = value; }
        }

        /// <summary>
        /// Texture Double Sided?
        /// </summary>
        public bool IsDoubleSided
        {
            set { Implementor.IsDoubleSided = value; }
        }


        /// <summary>
        /// Sets the flipped status, flipping text horizontally
        /// </summary>
        public bool IsFlipped
        {
            set { Implementor.IsFlipped = value; }
        }

        /// <summary>
        /// Text Items to be written
        /// </summary>
        public IEnumerable<TextItem> Items
        {
            // The sequence is handed over as is, so later changes to it depend on whether the
            // implementor enumerates it again.
            set { Implementor.Items = value; }
        }

        /// <summary>
        /// Size of the texture
        /// </summary>
        public double Size
        {
            set { Implementor.Size = value; }
        }
    }
}
