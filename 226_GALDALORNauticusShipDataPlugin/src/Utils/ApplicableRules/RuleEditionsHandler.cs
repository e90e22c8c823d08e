/*
 * Maps a rule category to its rule-editions enum type and exposes that enum by position: how many
 * values it has, the integer value at a position, and a short text for a position. The constructor
 * fixes both the category and the enum type. Count and TypeFromIndex read the enum type, while
 * ShortText dispatches on the category to a per-category ShortText helper. RuleVersionListProvider
 * pairs TypeFromIndex(i) with ShortText(i) for the same i.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class RuleEditionsHandler
    {
        private readonly RuleCategory _category;
        private readonly Type _ruleEditionsType;

        public RuleEditionsHandler(RuleCategory category)
        {
            _category = category;

            // The map is rebuilt on every construction, and only the type looked up from it is
            // kept.
            var typeMappings = new Dictionary<RuleCategory, Type>
            {
                [RuleCategory.CSR_Bulk] = typeof(RuleEditionsCSRBulkEnum),
                [RuleCategory.CSR_Tank] = typeof(RuleEditionsCSRTankEnum),
                [RuleCategory.CSR_H] = typeof(RuleEditionsCSR_HEnum),
                [RuleCategory.DNVmax] = typeof(RuleEditionsMELVENIXEnum),
                [RuleCategory.GALRETO] = typeof(RuleEditionsGALRETO_HEnum),
                [RuleCategory.OBBEBEX_Offshore] = typeof(RuleEditionsOBBEBEX_OffshoreEnum),
                [RuleCategory.OBBEBEX_HSLC] = typeof(RuleEditionsOBBEBEX_HSLCEnum),
                [RuleCategory.OBBEBEX_RUNAV] = typeof(RuleEditionsOBBEBEX_RUNAVEnum),
                [RuleCategory.OBBEBEX_RUYACHT] = typeof(RuleEditionsOBBEBEX_RUYACHTEnum),
            };

            // An unmapped category falls back to the MELVENIX editions enum. ShortText returns an empty
            // string for such a category, so Count and TypeFromIndex still work but every text is
            // blank.
            _ruleEditionsType = typeMappings.TryGetValue(category, out var type)
                ? type
                : typeof(RuleEditionsMELVENIXEnum);
        }

        /// <summary>
        /// Counts one entry per declared name, including names that share a value.
        /// </summary>
        public int Count => Enum.GetValues(_ruleEditionsType).Length;

        public int TypeFromIndex(int index)
        {
            // Enum.GetValues orders values by unsigned magnitude, not by declaration order, so
            // position i holds the i-th smallest value. For example, values 0, 3 and 7 give
            // TypeFromIndex(1) = 3. The int[] cast needs the enum's underlying type to be int, or
            // it throws InvalidCastException. An index outside 0 to Count-1 throws
            // IndexOutOfRangeException.
            int[] intArray = (int[])Enum.GetValues(_ruleEditionsType);
            return intArray[index];
        }

        public string ShortText(int index)
        {
            // The index is the position also passed to TypeFromIndex, not the enum value that
            // method returns.
            switch (_category)
            {
                case RuleCategory.CSR_Bulk:
                    return RuleEditionsCSRBulk.ShortText(index);
                case RuleCategory.CSR_Tank:
                    return RuleEditionsCSRTank.ShortText(index);
                case RuleCategory.CSR_H:
                    return RuleEditionsCSR_H.ShortText(index);
                case RuleCategory.DNVmax:
                    return RuleEditionsMELVENIX.ShortText(index);
                case RuleCategory.GALRETO:
                    return RuleEditionsGALRETO.ShortText(index);
                case RuleCategory.OBBEBEX_Offshore:
                    return RuleEditionsOBBEBEX_Offshore.ShortText(index);
                case RuleCategory.OBBEBEX_HSLC:
                    return RuleEditionsOBBEBEX_HSLC.ShortText(index);
                case RuleCategory.OBBEBEX_RUNAV:
                    return RuleEditionsOBBEBEX_RUNAV.ShortText(index);
                case RuleCategory.OBBEBEX_RUYACHT:
                    return RuleEditionsOBBEBEX_RUYACHT.ShortText(index);
                default:
                    return string.Empty;
            }
        }
    }
}
