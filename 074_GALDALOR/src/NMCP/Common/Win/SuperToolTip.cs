/*
 * Keeps one WinForms ToolTip and turns each SuperToolTipInfo into plain text for it. The header
 * and body are joined by a newline, or either one is used alone when the other is empty. Only
 * ShowHeader, HeaderText and BodyText are read when the text is built.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Tool tip provider of the dialogs: each control gets the header and body text of its
    /// SuperToolTipInfo when the wrapper says to use it.
    /// </summary>
    public class SuperToolTip : Component
    {
        private readonly ToolTip _toolTip;

        public SuperToolTip(IContainer container)
        {
            // Added to the container so it is disposed with the form's other components.
            container?.Add(this);
            _toolTip = new ToolTip(container);
        }

        public void SetSuperStuff(Control control, SuperToolTipInfoWrapper info)
        {
            // A null wrapper, a wrapper with UseSuperToolTip false or a null info clears the
            // control's tool tip.
            var tip = info != null && info.UseSuperToolTip ? info.SuperToolTipInfo : null;
            if (tip == null)
            {
                _toolTip.SetToolTip(control, null);
                return;
            }
            var header = tip.ShowHeader ? tip.HeaderText : null;
            // A header "Save" and body "Writes the file" give "Save\nWrites the file". With
            // ShowHeader false, or an empty header, only the body is shown.
            _toolTip.SetToolTip(control, string.IsNullOrEmpty(header) ? tip.BodyText : string.IsNullOrEmpty(tip.BodyText) ? header : header + "\n" + tip.BodyText);
        }
    }

    /// <summary>
    /// Pairs a tool tip's content with the switch that says whether SetSuperStuff shows it.
    /// </summary>
    public class SuperToolTipInfoWrapper
    {
        public SuperToolTipInfo SuperToolTipInfo { get; set; }
        public bool UseSuperToolTip { get; set; }
    }

    public class SuperToolTipInfo
    {
        public Color BackgroundGradientBegin { get; set; }
        public Color BackgroundGradientMiddle { get; set; }
        public Color BackgroundGradientEnd { get; set; }
        public Image BodyImage { get; set; }
        public Font BodyFont { get; set; }
        public Color BodyForeColor { get; set; }
        public string BodyText { get; set; }
        public Font HeaderFont { get; set; }
        public Color HeaderForeColor { get; set; }
        public string HeaderText { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowHeaderSeparator { get; set; }
    }
}
