/*
 * Enum value filter that rejects every TankerType except Oil.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class OilOnlyTankerFilter : IEnumValueFilter
    {
        public bool CanAccept(object value)
        {
            // The as-cast gives null for null and for any value that is not a boxed TankerType,
            // and such values are accepted. For example, an unrelated enum value passes.
            var tankerType = value as TankerType?;
            if (tankerType == null)
                return true;

            return (TankerType)tankerType == TankerType.Oil;
        }
    }
}
