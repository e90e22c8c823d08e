/*
 * Allows conversion only for a Bearing whose SetDiameterInner flag is true. Every other instance
 * returns false, and sourceType does not affect the answer.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class DiameterInnerFacadeTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.SetDiameterInner)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
