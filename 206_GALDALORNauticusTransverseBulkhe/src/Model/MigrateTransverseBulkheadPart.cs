using System;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model
{
    /// <summary>
    /// A class for migrating transverse bulkhead parts.
    /// </summary>
    public class MigrateTransverseBulkheadPart : MigrateCrossSectionPart
    {
        /// <summary>
        /// Migrate properties related to stiffeners orientation in Jan2024.
        /// </summary>
        /// <param name="part"></param>
        protected override void MigratePropertiesToJanuary2024(CrossSectionPart part)
        {
            // Only transverse bulkhead parts are changed here. Any other part returns untouched.
            if (part is not TransverseBulkheadPart p) return;

            // Every stiffener on every panel becomes a VerticalGirder whatever its previous type,
            // so running this twice gives the same result.
            foreach (var scantling in p.TransverseBulkheadPanels.SelectMany(panel => panel.GetAllStiffeners()))
            {
                scantling.Type = StiffenerType.VerticalGirder;
            }


        }
    }
}
