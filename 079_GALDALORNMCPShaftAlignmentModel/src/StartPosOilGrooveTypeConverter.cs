/*
 * Enables the start and end position properties of a bearing's oil grooves, one pair for each
 * groove in use. One converter serves all eight properties and tells them apart by the property
 * name taken from context.PropertyDescriptor. It then compares that name with the names allowed
 * for the bearing's NumberOfOilGrooves.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class StartPosOilGrooveTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                // A bearing outside a data model, or without LubricationAnalysis, has every groove
                // position disabled whatever its groove count.
                if (bearing.DataModel == null || !bearing.LubricationAnalysis)
                {
                    return false;
                }
                else
                {
                    // Each branch allows the pairs for grooves 1 up to the count. With 2 grooves,
                    // StartPosOilGroove1, EndPosOilGroove1, StartPosOilGroove2 and
                    // EndPosOilGroove2 are true, while StartPosOilGroove3 falls through to false.
                    if (bearing.NumberOfOilGrooves == 1)
                    {
                        // Without a property descriptor the property name is unknown, so the
                        // result is false.
                        if (context.PropertyDescriptor != null)
                        {
                            // Names are compared with exact, case-sensitive string equality, so a
                            // renamed property no longer matches any branch.
                            if ((context.PropertyDescriptor.Name == "StartPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove1"))
                            {
                                return true;
                            }
                        }
                    }
                    else if (bearing.NumberOfOilGrooves == 2)
                    {
                        if (context.PropertyDescriptor != null)
                        {
                            if ((context.PropertyDescriptor.Name == "StartPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove2") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove2"))
                            {
                                return true;
                            }
                        }
                    }
                    else if (bearing.NumberOfOilGrooves == 3)
                    {
                        if (context.PropertyDescriptor != null)
                        {
                            if ((context.PropertyDescriptor.Name == "StartPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove2") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove2") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove3") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove3"))
                            {
                                return true;
                            }
                        }
                    }
                    else if (bearing.NumberOfOilGrooves == 4)
                    {
                        if (context.PropertyDescriptor != null)
                        {
                            if ((context.PropertyDescriptor.Name == "StartPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove1") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove2") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove2") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove3") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove3") ||
                                (context.PropertyDescriptor.Name == "StartPosOilGroove4") ||
                                (context.PropertyDescriptor.Name == "EndPosOilGroove4"))
                            {
                                return true;
                            }
                        }
                    }
                }

                // A groove count other than 1 to 4, such as 0 or 5, matches no branch and ends
                // here with false. So does any name outside the pairs allowed for the count.
                return false;
            }
            return false;
        }
    }
}
