using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// The shape tool tip.
    /// </summary>
    internal class ShapeTooltip
    {
        /// <summary>
        /// tool tip control.
        /// </summary>
        private readonly System.Windows.Forms.ToolTip _toolTip1;

        /// <summary>
        /// modeller.
        /// </summary>
        private readonly TorsionalVibrationModeller _modeller;

        /// <summary>
        /// font.
        /// </summary>
        private readonly Font _font = new Font("Lucida Console", 8.25f);

        /// <summary>
        /// bold font.
        /// </summary>
        private readonly Font _bfont = new Font("Lucida Console", 8.25f, FontStyle.Bold);

        /// <summary>
        /// tool tip text.
        /// </summary>
        private string _tooltipText;

        /// <summary>
        /// Shape tool tip constructor.
        /// </summary>
        /// <param name="components">
        /// tool tip components (componentcollection).
        /// </param>
        /// <param name="modeller">
        /// The modeller.
        /// </param>
        internal ShapeTooltip(IContainer components, TorsionalVibrationModeller modeller)
        {
            // Owner drawing is on, so the Popup and Draw handlers below set the size and paint the
            // content instead of the default renderer.
            _toolTip1 = new System.Windows.Forms.ToolTip(components)
                { AutoPopDelay = 5000, InitialDelay = 1000, ReshowDelay = 500, ToolTipIcon = ToolTipIcon.Info, UseAnimation = false, UseFading = false, OwnerDraw = true };
            _modeller = modeller;
            _toolTip1.Draw += toolTip1_Draw;
            _toolTip1.Popup += toolTip1_Popup;
        }

        /// <summary>
        /// The show.
        /// </summary>
        /// <param name="shape">
        /// The shape.
        /// </param>
        internal void Show(Shape shape)
        {
            if (shape != null)
            {
                // The title is set as a property here because the Draw handler reads it back to
                // paint the bold heading.
                _toolTip1.ToolTipTitle = shape.ToolTipTitle;
                // The string registered with the control holds the title, a blank line and the
                // body, so the measured size in Popup covers both parts.
                var tooltip = _toolTip1.ToolTipTitle + "\r\n\r\n" + shape.ToolTipText;
                // The body is kept separately because the Draw handler paints it alone, below the
                // title.
                _tooltipText = shape.ToolTipText;
                _toolTip1.SetToolTip(_modeller, tooltip);
            }
            else
            {
                // Passing an empty string hides any tooltip on the modeller.
                _tooltipText = string.Empty;
                _toolTip1.SetToolTip(_modeller, string.Empty);
            }
        }

        /// <summary>
        /// Tooltip popup callback, owner draw.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {
            // Measuring uses the regular font even though the title is drawn bold, so the bold
            // title width is not taken into account.
            e.ToolTipSize = TextRenderer.MeasureText(_toolTip1.GetToolTip(e.AssociatedControl), _font);
        }

        /// <summary>
        /// Tool tip draw callback, owner draw.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            // The using block disposes the Graphics supplied with the event when drawing ends.
            using (e.Graphics)
            {
                e.DrawBackground();
                e.DrawBorder();
                // The title sits at y 2 and the body at y 20, leaving room for one line of the
                // bold title.
                e.Graphics.DrawString(_toolTip1.ToolTipTitle, _bfont, Brushes.Black, new PointF(2, 2));
                e.Graphics.DrawString(_tooltipText, _font, Brushes.Black, new PointF(2, 20));
            }
        }
    }
}
