/*
 * Allows a propeller's Frahm number to be converted from input only when Utility.IsFrahm holds for
 * the edited propeller; the source type is ignored and any non-propeller instance is refused.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class FrahmNumberTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller && Utility.IsFrahm(propeller))
            {
                return true;
            }
            return false;
        }
    }
}
