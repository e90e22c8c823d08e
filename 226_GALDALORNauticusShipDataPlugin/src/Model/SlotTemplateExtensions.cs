/*
 * Picks the slot template whose criterion value is the smallest one at or above a given height,
 * searching only templates of the family named by the primary slot type, with an "a" suffix for
 * the asymmetric variant.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public static class SlotTemplateExtensions
    {
        public static SlotTemplate GetSlotTemplate(
            this IEnumerable<SlotTemplate> slotTemplates,
            double hw,
            PrimarySlotTypes type,
            bool isAsymmetric)
        {
            string family = null;

            switch (type)
            {
                case PrimarySlotTypes.D:
                    family = "D";
                    break;
                case PrimarySlotTypes.DL:
                    family = "DL";
                    break;
                case PrimarySlotTypes.LL:
                    family = "LL";
                    break;
                case PrimarySlotTypes.S:
                    family = "S";
                    break;
                case PrimarySlotTypes.None:
                case PrimarySlotTypes.WT:
                    return null;
            }

            if (isAsymmetric)
                family = family + "a";

            if (hw > 0)
            {
                var r = slotTemplates.Where(p => p.mSlotFamily == family && hw <= p.mCriteriaAsDouble);

                if (r == null) return null;

                // After the filter no difference is negative, so the nearest fit wins: hw 120 with
                // criteria 100, 150 and 200 keeps 150 and 200 and returns 150.
                return r
                    .OrderBy(o => o.mCriteriaAsDouble - hw)
                    .FirstOrDefault();
            }

            return null;
        }
    }
}
