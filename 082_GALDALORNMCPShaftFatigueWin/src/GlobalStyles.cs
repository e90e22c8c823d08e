/*
 * Shared header colours, control background colour and a small Arial chart title font, held as
 * static readonly fields.
 */
using System.Drawing;
using System.Windows.Controls;


namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public static class GlobalStyles
    {
        public static readonly Color HeaderBackColor = Color.Gainsboro;
        public static readonly Color HeaderForeColor = Color.Navy;
        public static readonly Color ControlBackColor = Color.White;
        public static readonly Font ChartTitleFont = new Font(new FontFamily("Arial"), 8, FontStyle.Regular);
    }
}
