/*
 * Governs the ice breaker flag of a propeller. Conversion from input is allowed only for polar ice
 * class propellers, while the dropdown of standard values is offered for every propeller.
 */
using GALDALOR.NMCP.Common.Core;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class IceBreakerConverter : BoolenTypeConvert
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // The context must be non-null, because its Instance is read without a check.
            if (context.Instance is Propeller propeller && Utility.IsPolarIceClass(propeller))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 告诉VS，Icon Breaker这个属性是需要一个下拉列表的。然后VS就会去调用GetStandardValues得到下拉列表的值
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // A null context gives false here instead of throwing. The list values come from the
            // inherited GetStandardValues, which this class does not override.
            if (context != null && context.Instance is Propeller)
                return true;
            return false;
        }
    }
}
