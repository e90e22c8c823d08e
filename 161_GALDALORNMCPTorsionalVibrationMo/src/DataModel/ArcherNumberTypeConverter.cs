/*
 * Allows a propeller's Archer number to be converted from input only when Utility.IsArcher holds
 * for the edited propeller; the source type is ignored and any non-propeller instance is refused.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class ArcherNumberTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller && Utility.IsArcher(propeller))
            {
                return true;
            }
            return false;
        }
    }
}
