/*
 * Builds new design-load objects of the rule client's HSRDesignLoadsType for the hull rule
 * calculation. All three methods set the same three flags to 1, 0 and 1, then add their own
 * values: the general variant adds deck-corner, tier and breadth inputs, the fatigue variant adds
 * nothing, and the moonpool variant sets the deck corner to zero.
 */
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        public dynamic GetHSRDesignLoads(bool IsForemostTransverseCorrugatedBulkhead = false, double yDeckCorner = 0, double zDeckCorner = 0, int tierNo = 0, double b1 = 0, double B1 = 0, bool isExposedPartOfMachineryCasing = false)
        {
            dynamic _hsrDesignLoads = _ruleClient.Classes.HSRDesignLoadsType();
            _hsrDesignLoads.IsPrescriptiveRuleRequirements = 1;
            _hsrDesignLoads.shedderArr = 0;
            _hsrDesignLoads.IsSectionScantlings = 1;

            // The coordinates are multiplied by 1000, so a deck corner at 2.5 becomes 2500; with
            // the default inputs of 0, both stay 0.
            _hsrDesignLoads.y_dc = yDeckCorner * 1000;
            _hsrDesignLoads.z_dc = zDeckCorner * 1000;
            if (IsForemostTransverseCorrugatedBulkhead)
                _hsrDesignLoads.IsForemostTransverseCorrugatedBulkhead = 1;
            else
                _hsrDesignLoads.IsForemostTransverseCorrugatedBulkhead = 0;
            _hsrDesignLoads.TierNo = tierNo;
            _hsrDesignLoads.B1 = B1;
            _hsrDesignLoads.b1 = b1;
            // Only a true flag writes 1 here. False leaves the field as the new object holds it,
            // unlike the bulkhead flag, which writes 0.
            if (isExposedPartOfMachineryCasing)
            {
                _hsrDesignLoads.IsExposedPartOfMachineryCasing = 1;
            }
            return _hsrDesignLoads;
        }

        public dynamic GetHSRDesignLoadsForFatigue()
        {
            dynamic _hsrDesignLoads = _ruleClient.Classes.HSRDesignLoadsType();
            _hsrDesignLoads.IsPrescriptiveRuleRequirements = 1;
            _hsrDesignLoads.shedderArr = 0;
            _hsrDesignLoads.IsSectionScantlings = 1;
            return _hsrDesignLoads;
        }

        protected dynamic getHSRDesignLoadsMoonpool()
        {
            dynamic _hsrDesignLoads = _ruleClient.Classes.HSRDesignLoadsType();
            _hsrDesignLoads.IsPrescriptiveRuleRequirements = 1;
            _hsrDesignLoads.shedderArr = 0;
            _hsrDesignLoads.IsSectionScantlings = 1;
            _hsrDesignLoads.y_dc = 0.0;
            _hsrDesignLoads.z_dc = 0.0;
            return _hsrDesignLoads;
        }
    }
}
