/*
 * Returns one shared answer from CanConvertFrom and GetStandardValuesSupported, so the boolean's
 * True/False list and its conversion are enabled together.
 */
using System;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OptimizationAllowInclinationTypeConverter : BooleanConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return BusinessLogic(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return BusinessLogic(context);
        }
        /// <summary>
        /// True only for a Bearing with a data model, and then the answer is exactly the bearing's
        /// BearingsOnLine value. Every other instance gives false.
        /// </summary>
        private bool BusinessLogic(ITypeDescriptorContext context)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel == null)
                {
                    return false;
                }
                else
                {
                    return bearing.BearingsOnLine;
                }
            }
            return false;
        }
    }
}
