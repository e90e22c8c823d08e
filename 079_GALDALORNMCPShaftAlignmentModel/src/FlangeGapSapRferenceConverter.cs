/*
 * Enables a boolean flange property and its standard-value list only for flanges classed as aft. A
 * flange counts as aft when an odd number of flanges in its data model lie before its forward
 * position. A multi-selection qualifies only if every item is such a flange. A single flange with
 * no data model returns false.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.Interface;
using System;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class FlangeGapSapRferenceConverter : BooleanConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return BusinessLogic(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return BusinessLogic(context);
        }

        private bool BusinessLogic(ITypeDescriptorContext context)
        {
            Flange flange = (context.Instance as Flange);
            if (flange != null && flange.DataModel != null)
            {
                return IsAftFlange(flange);
            }
            else if (context.Instance is Array)
            {
                foreach (var item in (IScriptableObject[])context.Instance)
                {
                    if (!(item is Flange it))
                    {
                        return false;
                    }
                    if (!IsAftFlange(it))
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }
        private bool IsAftFlange(Flange flange)
        {
            if (flange.DataModel != null)
            {
                // Compares each flange's Position in ElementsByPosition with this flange's
                // PositionFwd.
                var flange_before = flange.DataModel.ElementsByPosition.OfType<Flange>().Where(s => s.Position < flange.PositionFwd).ToList();
                // For example, two flanges ahead give an even count and false, while three ahead
                // give true.
                if (flange_before != null && flange_before.Count() > 0 && flange_before.Count() % 2 == 1)
                {
                    // 奇数的都是碰撞的
                    return true;
                }
            }
            return false;
        }
    }
}
