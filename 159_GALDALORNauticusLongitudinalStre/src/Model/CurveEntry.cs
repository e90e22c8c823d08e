/*
 * Adapts one curve value for chart plotting: X is its MXAP position and Y is either the
 * user-entered or the rule-derived value, chosen by the flag given at construction. Any missing
 * value reads as 0.
 */
using ActiproSoftware.Windows.Controls.Charts.Primitives;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model
{
    public class CurveEntry : XYSeriesBase
    {
        private readonly CurveValue Item;
        private readonly bool IsUser;

        public CurveEntry(CurveValue item, bool isUser)
        {
            Item = item;
            IsUser = isUser;
        }

        public double XValue => Item.MXAP ?? 0;

        public double YValue
        {
            get
            {
                if (IsUser)
                    return Item.MValueByUser ?? 0;
                else
                    return Item.MValueByRule ?? 0;
            }
        }

        public double YValueSister
        {
            get
            {
                // Returns 0 when either the Item or its sister is null; otherwise the sister's
                // value follows the same user-or-rule choice as YValue.
                if (Item?.Sister != null)
                {
                    if (IsUser)
                        return Item.Sister.MValueByUser ?? 0;
                    else
                        return Item.Sister.MValueByRule ?? 0;
                }
                return 0;
            }
        }

        public string Frame => Item.MFrame;
    }
}
