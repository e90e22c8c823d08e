using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public partial class PrCrossSection
    {
        /// <summary>
        /// The section's panels as the panel calculation sees them (the rule service maps results by their script ids).
        /// </summary>
        public List<IPcPanel> PcPanels => prPanels.Cast<IPcPanel>().ToList();
    }
}
