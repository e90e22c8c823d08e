/*
 * Allows the phase angle of a propeller to be converted from input only while the propeller's own
 * ConsiderPhaseAngle flag is set; no Utility check is involved.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class PhaseAngleTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller&&propeller.ConsiderPhaseAngle)
            {
                return true;
            }
            return false;
        }
    }
}
