// Stand-in for the WinForms render control of the C3DC host (OBBEBEX.One.Graphics.Shared.C3DC.IxrivexView), which can't be had.
// It draws nothing; it keeps the transparency mode it is given.
namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    public class IxrivexView : System.Windows.Forms.Control
    {
        public TransparencyMode TransparencyMode { get; set; }
    }
}
