using System.Collections.Generic;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IBC
{
    /// <summary>
    /// Damaged-stability rule whose constructor only holds references to the criteria it follows.
    /// </summary>
    public class IBCDamagedRule : StabilityRule
    {
        public IBCDamagedRule()
        {
            Category = StabilityRuleCategory.Damage;
            // Criterion List - HSC 1994
            // https://puc.overheid.nl/doc/PUC_242683_14/1/

            // Other source used for more details
            // http://stabplanning.tudelft.nl/Downloads/research_results/report32.pdf
            // Paragraph 4.4.1.5
        }
    }
}
