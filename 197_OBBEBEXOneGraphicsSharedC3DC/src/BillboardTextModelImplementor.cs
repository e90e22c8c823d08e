using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;
using Ixrivex.SelvaVan;
using System.Collections.Generic;
using BillboardTextItem = GALDALOR.Commons.Graphics.BillboardTextItem;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>Class BillboardTextModelImplementor.</summary>
    public class BillboardTextModelImplementor : MarkupModelImplementor<TextMarkupPart>, IBillboardTextModelImplementor
    {
        /// <summary>
        /// Colors are cached so CreateLabels can apply them to a part created after the setter ran.
        /// </summary>
        private Color? foreground = null;
        private Color? pinColor = null;
        private Color? background = null;
        private Color? borderColor = null;
        private double padding;
        private Vector offset;
        private bool isFlipped;
        private bool isDoubleSided;

        /// <summary>
        /// Sets the foreground.
        /// </summary>
        /// <value>The foreground.</value>
        public Color Foreground
        {
            set
            {
                foreground = value;
                if (Target != null)
                {
                    Target.TextColor = value;
                }
            }
        }

        /// <summary>
        /// Sets the background.
        /// </summary>
        /// <value>The background.</value>
        public Color Background
        {
            set
            {
                background = value;
                if (Target != null)
                {
                    Target.BackgroundColor = value;
                    // A fully transparent background (alpha 0) turns background drawing off rather
                    // than drawing an invisible fill.
                    Target.DrawBackground = (value.A > 0);
                }
            }
        }

        /// <summary>
        /// Sets the color of the pin.
        /// </summary>
        /// <value>The color of the pin.</value>
        public Color PinColor
        {
            // Only stored; nothing shown here applies the pin color to Target.
            set
            {
                pinColor = value;
            }
        }

        /// <summary>
        /// Sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        public Color BorderColor
        {
            set
            {
                borderColor = value;
                if (Target != null)
                {
                    Target.BorderColor = value;
                    // As with the background, alpha 0 disables the border instead of drawing it
                    // transparent.
                    Target.DrawBorder = (value.A > 0);
                }
            }
        }

        /// <summary>
        /// Sets the padding.
        /// </summary>
        /// <value>The padding.</value>
        public double Padding
        {
            set { padding = value; }
        }

        /// <summary>
        /// Sets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public Vector Offset
        {
            set { offset = value; }
        }

        /// <summary>
        /// Sets a value indicating whether this instance is flipped.
        /// </summary>
        /// <value><c>true</c> if this instance is flipped; otherwise, <c>false</c>.</value>
        public bool IsFlipped
        {
            set { isFlipped = value; }
        }

        /// <summary>
        /// Sets a value indicating whether this instance is double sided.
        /// </summary>
        /// <value><c>true</c> if this instance is double sided; otherwise, <c>false</c>.</value>
        public bool IsDoubleSided
        {
            set { isDoubleSided = value; }
        }

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <value>The size.</value>
        public double Size
        {
            set
            {
                // Size can be the first setter to need Target, so the part is created here with
                // any cached colors.
                if (Target == null)
                {
                    CreateLabels();
                }
                // Zero or negative sizes are ignored and the part keeps its current size.
                if (value > 0)
                {
                    Target.Size = value;
                }
            }
        }

        /// <summary>
        /// Sets the items.
        /// </summary>
        /// <value>The items.</value>
        public IEnumerable<BillboardTextItem> Items
        {
            set
            {
                // An empty sequence adds nothing and leaves Target unset.
                foreach (BillboardTextItem data in value)
                {
                    // The part is created lazily on the first item so cached colors are applied
                    // before labels are added.
                    if (Target == null)
                    {
                        CreateLabels();
                    }
                    Target.AddLabel(data.Position.ToVec3d(), data.Text);
                }
            }
        }

        /// <summary>
        /// Applies the transform.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public override void ApplyTransform(Mat4d matrix)
        {
            // Assumes Target exists; calling this before Size or Items have created it
            // dereferences null.
            ApplyTransformToMarkupPart(Target.Target, matrix);
        }

        /// <summary>
        /// Builds a fresh part and replays only the colors already set; padding, offset, flip and
        /// double-sided are not applied here.
        /// </summary>
        private void CreateLabels()
        {
            Target = new TextMarkupPart();
            if (foreground.HasValue)
            {
                Target.TextColor = foreground.Value;
            }
            if (background.HasValue)
            {
                Target.BackgroundColor = background.Value;
                Target.DrawBackground = (background.Value.A > 0);
            }
            if (borderColor.HasValue)
            {
                Target.BorderColor = borderColor.Value;
                Target.DrawBorder = (borderColor.Value.A > 0);
            }
        }
    }
}
