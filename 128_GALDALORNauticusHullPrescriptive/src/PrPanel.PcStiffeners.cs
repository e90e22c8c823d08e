using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public partial class PrPanel
    {
        /// <summary>
        /// The panel's stiffeners as the panel calculation sees them: its transverse stiffeners (the longitudinal ones
        /// are no panel-calculation stiffeners).
        /// </summary>
        List<IPcStiffener> IPcPanel.PcStiffeners => AllPrTransverseStiffeners.Cast<IPcStiffener>().ToList();
    }
}
