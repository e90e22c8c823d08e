/*
 * Gives one answer to both CanConvertFrom and GetStandardValuesSupported, so the boolean can be
 * converted and its value list offered only together.
 */
using System;
using System.ComponentModel;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class DefineSlopeConverter : BooleanConverter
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
            var bearing = context.Instance as Bearing;
            if (bearing != null)
            {
                // A Group of 0 or below, or LubricationAnalysis switched off, gives false.
                // DataModel is not checked here.
                if (bearing.Group > 0 && bearing.LubricationAnalysis)
                {
                    return true;
                }

                return false;
            }
            return false;
        }
    }
}
