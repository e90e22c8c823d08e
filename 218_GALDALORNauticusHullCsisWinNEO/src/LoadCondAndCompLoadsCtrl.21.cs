using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        /// <summary>
        /// Signature for handlers told when the selected loading condition changes; receives the
        /// newly selected condition.
        /// </summary>

    }
}
