/*
 * Lets the oil density be entered only when buoyancy is corrected in oil. A single Shaft is judged
 * by its own BuoyancyCorrection, and an array of selected objects passes only if every element is
 * a Shaft set to InOil. Other instances give false.
 */
using System;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Converter used for the oil density property of a shaft.
    /// </summary>
    class OilDensityTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Shaft)
            {
                var shaft = context.Instance as Shaft;
                if (shaft.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InOil)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (context.Instance is Array)
            {
                // The first element that is not a Shaft, or is not InOil, ends the loop with
                // false. An empty array passes and returns true.
                var shafts = (IScriptableObject[])context.Instance;
                foreach (var item in shafts)
                {
                    var shaft = item as Shaft;
                    if (shaft == null)
                    {
                        return false;
                    }
                    if (shaft.BuoyancyCorrection != MaterialProperties.BuoyancyEnum.InOil)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
