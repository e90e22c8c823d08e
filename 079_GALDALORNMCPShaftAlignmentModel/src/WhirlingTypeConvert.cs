/*
 * Three converters split the bearing stiffness inputs by the SeprateWhirlingStiffness flag, read
 * on each bearing and on the first bearing of its group as found by DataModel.FindBearingGroup.
 * WhirlingTypeConvert enables its values only where the flag is set. OilFilmTypeConvert enables
 * its values only where neither the bearing nor its group's first bearing has the flag.
 * AxialStiffnessTypeConvert stays enabled except for the non-first members of a group whose first
 * bearing has the flag. Each converter accepts a single Bearing or an array of selected objects.
 */
using System;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class AxialStiffnessTypeConvert : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel != null)
                {
                    var group = bearing.DataModel.FindBearingGroup(bearing);
                    if (group != null)
                    {
                        // Only the non-first members of a flagged group are refused. In a group
                        // whose Bearings[0] has Index 3 and the flag set, the bearing with Index 3
                        // returns true and the one with Index 4 returns false.
                        if (group.Bearings[0].SeprateWhirlingStiffness && bearing.Index != group.Bearings[0].Index)
                        {
                            return false;
                        }
                    }
                }
            }
            else if (context.Instance is Array)
            {
                var bearings = (IScriptableObject[])context.Instance;
                foreach (var item in bearings)
                {
                    var bearing = item as Bearing;
                    if (bearing == null)
                    {
                        continue;
                    }

                    if (bearing.DataModel != null)
                    {
                        var group = bearing.DataModel.FindBearingGroup(bearing);
                        if (group == null)
                        {
                            continue;
                        }

                        if (group.Bearings[0].SeprateWhirlingStiffness)
                        {
                            if (group.Bearings[0].Index != bearing.Index)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            // This converter defaults to true. A bearing without a data model or group, a skipped
            // non-Bearing element, and any instance that is neither a Bearing nor an array all end
            // here.
            return true;
        }
    }
    class OilFilmTypeConvert : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                // A bearing whose own flag is set is refused before any group lookup, which is the
                // reverse of WhirlingTypeConvert's answer for that bearing.
                if (bearing.SeprateWhirlingStiffness == true)
                {
                    return false;
                }

                if (bearing.DataModel != null)
                {
                    var group = bearing.DataModel.FindBearingGroup(bearing);
                    if (group != null)
                    {
                        if (group.Bearings[0].SeprateWhirlingStiffness && bearing.Index != group.Bearings[0].Index)
                        {
                            return false;
                        }
                    }
                }
            }
            else if (context.Instance is Array)
            {
                var bearings = (IScriptableObject[])context.Instance;
                foreach (var item in bearings)
                {
                    var bearing = item as Bearing;
                    if (bearing == null)
                    {
                        continue;
                    }

                    if (bearing.SeprateWhirlingStiffness)
                    {
                        return false;
                    }

                    if (bearing.DataModel != null)
                    {
                        var group = bearing.DataModel.FindBearingGroup(bearing);
                        if (group == null)
                        {
                            continue;
                        }

                        // In the array path, any element whose group's first bearing is flagged
                        // refuses the whole selection, whether or not that element is the first
                        // bearing itself.
                        if (group.Bearings[0].SeprateWhirlingStiffness)
                        {
                            return false;
                        }
                    }
                }
            }
            // As in AxialStiffnessTypeConvert, non-Bearing elements are skipped and any other
            // instance type returns true.
            return true;
        }
    }
    class WhirlingTypeConvert : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                // The answer is the bearing's own flag alone, and its group is not consulted.
                if (bearing.SeprateWhirlingStiffness == true)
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
                var bearings = (IScriptableObject[])context.Instance;
                foreach (var item in bearings)
                {
                    var bearing = item as Bearing;
                    if (bearing == null)
                    {
                        return false;
                    }
                    // Every element must be a Bearing with the flag set, and an empty array
                    // returns true.
                    if (!bearing.SeprateWhirlingStiffness)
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
