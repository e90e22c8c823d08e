/*
 * Turns a shaft's string property into a read-only drop-down of operating conditions, available
 * only when magnetic force is considered. CanConvertFrom and GetStandardValuesSupported apply the
 * same check: a single Shaft with ConsiderMagneticForce, or an array in which every item is such a
 * Shaft. GetStandardValues fills the drop-down with each operating condition's IndexAndName from
 * the shaft's data model. For a multi-selection it uses the first item. GetStandardValuesExclusive
 * restricts entry to those listed values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class ReferenceConditionConverter : StringConverter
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
                // Any non-Shaft item, or any shaft without magnetic force, rejects the whole
                // selection. An empty array returns true.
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

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list starts empty, so a shaft with no data model, no operating conditions or no
            // magnetic force gets an empty collection rather than null.
            List<string> values = new List<string>();
            Shaft prop = context.Instance as Shaft;
            if (prop != null)
            {
                if (prop.DataModel != null && prop.DataModel.OperatingConditions != null && prop.DataModel.OperatingConditions.Count > 0)
                {
                    if (prop.ConsiderMagneticForce)
                    {
                        foreach (OperatingCondition oc in prop.DataModel.OperatingConditions)
                        {
                            values.Add(oc.IndexAndName);
                        }
                    }
                }
            }
            else if (context.Instance is Array)
            {
                if (context.Instance is IScriptableObject[])
                {
                    // Only the first selected item supplies the conditions, and the other selected
                    // shafts are not consulted. An empty array throws IndexOutOfRangeException
                    // here.
                    if ((context.Instance as IScriptableObject[])[0] is Shaft prop1)
                    {
                        if (prop1.DataModel != null && prop1.DataModel.OperatingConditions != null && prop1.DataModel.OperatingConditions.Count > 0)
                        {
                            if (prop1.ConsiderMagneticForce)
                            {
                                // For example, a data model with three operating conditions yields
                                // three entries, in the order of OperatingConditions.
                                foreach (OperatingCondition oc in prop1.DataModel.OperatingConditions)
                                {
                                    values.Add(oc.IndexAndName);
                                }
                            }
                        }
                    }
                }
            }

            return new TypeConverter.StandardValuesCollection(values);
        }

        public static bool ValidateValue(string value)
        {

            // Returns true for any input, null included.
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // return false表示可以编辑，true表示不能编辑
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            Shaft prop = context.Instance as Shaft;
            if (prop != null && prop.ConsiderMagneticForce)
            {
                return true;
            }
            else if (context.Instance is Array)
            {
                // Applies the same every-item rule as CanConvertFrom, so the drop-down and editing
                // are enabled together.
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
