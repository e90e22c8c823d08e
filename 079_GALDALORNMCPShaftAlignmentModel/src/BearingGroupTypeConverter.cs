/*
 * Controls batch editing of the group that a selection of bearings belongs to. CanConvertFrom
 * allows the edit only when the selected bearings have consecutive indices and all share one
 * group. As a side effect, when that group is nonzero, it copies the pressure-limit settings to
 * the other bearings. ConvertFrom parses the new id through the base unit converter and rejects
 * any id already used by a group in the data model.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.MVVM.Converters;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// 批量修改轴承隶属于的轴承组到风格的转换
    /// </summary>
    class BearingGroupTypeConverter : UnitTypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return false;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context is Bearing)
            {
                return false;
            }
            if (!(context.Instance is IScriptableObject[] scriptables))
            {
                return false;
            }
            // The Cast throws InvalidCastException if any selected item is not a Bearing.
            var bearings = scriptables.Cast<Bearing>().ToList();
            // Sorting by index lets the loop compare neighbours. For example, indices 3, 2, 4
            // become 2, 3, 4 and pass, while 2, 4 fails at 4 because 2 is not 4 - 1.
            bearings.Sort((b1, b2) => b1.Index - b2.Index);
            int lastIndex = bearings[0].Index;
            int lastGroupId = bearings[0].Group;
            Bearing lastBearing = bearings[0];
            for (int i = 1; i < bearings.Count; i++)
            {
                var bearing = bearings[i];
                if (lastIndex != bearing.Index - 1)
                {
                    return false;
                }
                if (lastGroupId != bearing.Group)
                {
                    return false;
                }
                lastIndex++;
                // lastBearing is never reassigned, so every later bearing takes the pressure
                // settings of the lowest-index bearing. Bearings in group 0 are left unchanged.
                if ((lastGroupId != 0) && (lastGroupId == bearing.Group))
                {
                    bearing.SetPressureLimits = lastBearing.SetPressureLimits;
                    bearing.MaxPressure = lastBearing.MaxPressure;
                    bearing.MinPressure = lastBearing.MinPressure;
                }
            }
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The base unit converter parses the entered text. A null result is passed back
            // without any group check.
            var newValue = base.ConvertFrom(context, culture, value);
            if (newValue == null)
            {
                return null;
            }
            int newGroupId = (int)newValue;
            if (context.Instance is IScriptableObject[] scriptables)
            {
                var bearings = scriptables.Cast<Bearing>().ToList();
                // Only the first bearing's data model is searched for existing groups.
                var dataModel = bearings[0].DataModel;
                if (dataModel != null)
                {
                    foreach (var group in dataModel.BearingGroups)
                    {
                        // Any existing group with this id is rejected, including the selection's
                        // current group. For example, entering 2 while group 2 exists throws.
                        if (group.GroupId == newGroupId)
                        {
                            throw new NmcpException($"The group Id: {newGroupId} is already used, please us another group id.");
                        }
                    }
                }
            }
            return newValue;
        }
    }
}
