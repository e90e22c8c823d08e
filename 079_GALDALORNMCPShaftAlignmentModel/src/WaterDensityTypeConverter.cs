/*
 * Mirrors OilDensityTypeConverter for water. A single Shaft is enabled when its BuoyancyCorrection
 * is InWater, and an array of selected objects only when every element is a Shaft with that
 * setting. Other instances give false.
 */
using System;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Converter used for the <see cref="Shaft.WaterDensity"/> property.
    /// </summary>
    class WaterDensityTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Shaft)
            {
                var shaft = context.Instance as Shaft;
                if (shaft.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InWater)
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
                // A non-Shaft element, or a shaft with another buoyancy setting such as InOil,
                // returns false at once. An empty array returns true.
                var shafts = (IScriptableObject[])context.Instance;
                foreach (var item in shafts)
                {
                    var shaft = item as Shaft;
                    if (shaft == null)
                    {
                        return false;
                    }
                    if (shaft.BuoyancyCorrection != MaterialProperties.BuoyancyEnum.InWater)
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
