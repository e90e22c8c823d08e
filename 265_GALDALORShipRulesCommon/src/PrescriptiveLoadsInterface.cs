/*
 * Defines a filling-height calculation contract and a rule-flag enumeration.
 */
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;


namespace GALDALOR.ShipRules.Common
{
    public interface PrescriptiveLoadsInterface
    {
        /// <summary>
        /// The bool carries the outcome, while the computed height comes back through the ref
        /// parameter.
        /// </summary>
        bool CalculateHeavyBulkLoadFillingHeight(CCompLoad compLoad, ref double fillingHeight);
    }

    public enum RuleFlagEnum : int
    {
        OldObsoleteCSRTank = 0,
        OldObsoleteCSRBulk,
        OldObsoleteMELVENIX1A1Rules,
        CSRH,
        GALRETO,
        Undefined
    }
}
