/*
 * Two converters gate the propeller diameter and the boss diameter under one identical rule: input
 * is accepted for Schwaneke or ice class propellers. Neither converter looks at the source type.
 */
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class DiameterPropellerTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // The two checks act as an OR. A Schwaneke propeller returns at the first test and
                // an ice class propeller at the second; any other propeller falls through to
                // false.
                if (Utility.IsSchwaneke(propeller))
                    return true;
                if (Utility.IsIceClass(propeller))
                    return true;
            }
            return false;
        }
    }

    internal sealed class DiameterBossTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // This is the same rule as DiameterPropellerTypeConverter, so the boss diameter
                // and the propeller diameter are always enabled together.
                if (Utility.IsSchwaneke(propeller))
                    return true;
                if (Utility.IsIceClass(propeller))
                    return true;
            }
            return false;
        }
    }
}
