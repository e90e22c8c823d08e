/*
 * Enables a boolean property in a property grid only when magnetic force is considered. Editing
 * and the true/false drop-down are offered only when the instance is a Shaft with
 * ConsiderMagneticForce set, or an array in which every item is such a Shaft. CanConvertFrom and
 * GetStandardValuesSupported both return the result of the same private check.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class ApplyToOpenConditionTypeConverter : BooleanConverter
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
            Shaft prop = context.Instance as Shaft;
            if (prop != null)
            {
                return prop.ConsiderMagneticForce;            
            }
            else if (context.Instance is Array)
            {
                foreach (var item in (IScriptableObject[])context.Instance)
                {
                    if (!(item is Shaft it))
                    {
                        return false;
                    }
                    if (!it.ConsiderMagneticForce)
                    {
                        return false;
                    }
                }
                // An empty selection array never enters the loop and so counts as passing.
                return true;
            }

            return false;
        }

    }
}
