/*
 * Builds a design-load input object from the rule client, setting fixed numeric flags and the
 * deck-corner position for one calculation.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        private dynamic getHSRDesignLoads(bool IsForemostTransverseCorrugatedBulkhead, double yDeckCorner, double zDeckCorner)
        {
            dynamic HSRDesignLoadsType = _ruleClient.Classes.HSRDesignLoadsType();
            HSRDesignLoadsType.IsPrescriptiveRuleRequirements = 1;
            HSRDesignLoadsType.shedderArr = 0;
            HSRDesignLoadsType.IsSectionScantlings = 1;

            // Both coordinates are multiplied by 1000 before storing, so a deck corner at y = 12.5
            // is stored as 12500.
            HSRDesignLoadsType.y_dc = yDeckCorner * 1e3;
            HSRDesignLoadsType.z_dc = zDeckCorner * 1e3;

            // The bool is stored as 1 or 0, in the same numeric form as the flags set above.
            if (IsForemostTransverseCorrugatedBulkhead)
                HSRDesignLoadsType.IsForemostTransverseCorrugatedBulkhead = 1;
            else
                HSRDesignLoadsType.IsForemostTransverseCorrugatedBulkhead = 0;

            return HSRDesignLoadsType;
        }
    }
}
