/*
 * Two converters gate propeller inputs. The pitch ratio accepts input in more cases than the
 * expanded area ratio, which is tied to Schwaneke propellers alone.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class PitchRatioTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // Any one of three cases is enough: a Schwaneke propeller, an ice class propeller,
                // or a Type equal (==) to the second entry of Utility.PitchType.
                if(Utility.IsSchwaneke(propeller)||Utility.IsIceClass(propeller)||propeller.Type == Utility.PitchType[1])
                return true;
            }
            return false;
        }
    }

    internal sealed class ExpandedAreaRatioTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // Only Schwaneke propellers pass; ice class alone is not enough here.
                if (Utility.IsSchwaneke(propeller))
                    return true;
            }
            return false;
        }
    }
}
