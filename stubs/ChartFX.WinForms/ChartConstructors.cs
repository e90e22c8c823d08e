// Stand-in for the ChartFX for WinForms chart (namespace ChartFX.WinForms): the title constructor
// that the torsional vibration result chart (084) calls.
using System.Drawing;

namespace ChartFX.WinForms
{
    public partial class TitleDockable
    {
        public TitleDockable(string text, Font font, int separation)
        {
            Text = text;
            Font = font;
            Separation = separation;
        }
    }
}
