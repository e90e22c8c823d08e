/*
 * Allows editing a shaft property, with display text from SaTypeConverter, only when magnetic
 * force is considered. A single Shaft must have ConsiderMagneticForce set. A multi-selection must
 * consist entirely of such shafts.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Core.Interface;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class ShaftGeneratorConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Shaft prop = context.Instance as Shaft;
            if (prop != null)
            {
                if (prop.ConsiderMagneticForce)
                {
                    return true;
                }
                return false;
            }
            else if (context.Instance is Array)
            {
                // One non-Shaft item, or one shaft without magnetic force, makes the whole
                // selection read-only. An empty array passes and returns true.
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
                return true;
            }

            return false;
        }
    }
}
