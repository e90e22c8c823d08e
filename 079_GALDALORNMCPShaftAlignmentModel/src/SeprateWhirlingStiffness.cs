/*
 * Controls the SeprateWhirlingStiffness boolean and returns the same answer from CanConvertFrom
 * and GetStandardValuesSupported. A group is found by scanning DataModel.BearingGroups for the
 * first GroupId equal to the bearing's Group. A bearing counts as first when its Index equals that
 * of the group's Bearings[0]. For a multi-selection, each element must pass that test and all
 * elements must share one group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class SeprateWhirlingStiffness : BoolenTypeConvert
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return BizLogic(context);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return BizLogic(context);
        }
        private bool BizLogic(ITypeDescriptorContext context)
        {
            if (context.Instance is Bearing)
            {
                Bearing bearing = context.Instance as Bearing;
                if (bearing.DataModel != null)
                {
                    // A Group of 0 is refused outright, before any group lookup.
                    if (bearing.Group == 0)
                    {
                        return false;
                    }
                    else
                    {
                        //Make sure this bearing is first bearing at group
                        //All of bearings's  SeprateWhirlingStiffness in one group are same.
                        BearingGroup group = null;
                        foreach (var item in bearing.DataModel.BearingGroups)
                        {
                            if (item.GroupId == bearing.Group)
                            {
                                group = item;
                                break;
                            }
                        }
                        // If no group has a matching GroupId, the answer is false. When group 4
                        // holds bearings with Index 5 and 6, only the bearing with Index 5 returns
                        // true.
                        if (group != null)
                        {
                            if (bearing.Index == group.Bearings[0].Index)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            else if (context.Instance is Array)
            {
                var bearings = (IScriptableObject[])context.Instance;
                List<int> groupList = new List<int>();
                for (int i = 0; i < bearings.Length; i++)
                {
                    var bearing = bearings[i] as Bearing;
                    if (bearing == null)
                    {
                        return false;
                    }
                    //Make sure this bearing is first bearing at group
                    //All of bearings's  SeprateWhirlingStiffness in one group are same.
                    if (bearing.Group == 0)
                    {
                        return false;
                    }
                    else
                    {
                        BearingGroup group = null;
                        foreach (var item in bearing.DataModel.BearingGroups)
                        {
                            if (item.GroupId == bearing.Group)
                            {
                                group = item;
                                break;
                            }
                        }
                        // Unlike the single-bearing path, a bearing whose group is not found is
                        // not refused here, and its Group is still added to the list.
                        if (group != null && bearing.Index != group.Bearings[0].Index)
                        {
                            return false;
                        }
                        groupList.Add(bearing.Group);
                    }
                }
                // Every collected Group must equal the first one. Selecting the first bearings of
                // groups 2 and 3 gives the list [2, 3] and returns false, while an empty selection
                // returns true.
                foreach (var item in groupList){
                    if (item != groupList[0])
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
