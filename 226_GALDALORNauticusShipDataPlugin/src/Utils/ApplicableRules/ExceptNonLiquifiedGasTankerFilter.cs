/*
 * Rejects only TankerType.LiquefiedGas; a value of any other type, null, or any other tanker type
 * is accepted.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class ExceptNonLiquifiedGasTankerFilter : IEnumValueFilter
    {
        public bool CanAccept(object value)
        {
            if (!(value is TankerType)) { return true; }
            return (TankerType)value != TankerType.LiquefiedGas;
        }
    }
}
