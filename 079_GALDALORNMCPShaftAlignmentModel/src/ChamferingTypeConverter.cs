/*
 * Decides whether a bearing's chamfering value can be edited; display text comes from
 * SaTypeConverter. A single selected bearing is editable only when its Index is 1. A
 * multi-selection is editable only when it contains the bearing with Index 1, that bearing has a
 * nonzero group, and every selected bearing shares that group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class ChamferingTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Bearing prop = context.Instance as Bearing;
            if (prop != null)
            {
                if (prop.Index == 1)
                {
                    return true;
                }
                return false;
            }
            else
            {
                var values = ((context.Instance as System.Collections.IEnumerable));
                if (values != null)
                {
                    Bearing firstItem = null;
                    // The foreach casts each item to Bearing, so a non-Bearing item in the
                    // selection throws InvalidCastException.
                    foreach (Bearing item in values)
                    {
                        if (item.Index == 1)
                        {
                            firstItem = item;
                            break;
                        }
                    }
                    if (firstItem != null)
                    {
                        // A first bearing in group 0 blocks the edit. For example, selecting
                        // bearings 1 and 2, both in group 0, returns false.
                        if (firstItem.Group == 0)
                        {
                            return false;
                        }
                        else
                        {
                            // 多选属于同一组轴承的时候，只能设定全部轴承的倒角
                            Bearing unselectBearing = null;                            
                            // The second pass looks for any item outside the first bearing's
                            // group. For example, with bearings 1 and 2 in group 3 and bearing 3
                            // in group 4, it stops at bearing 3 and returns false.
                            foreach (Bearing item in values)
                            {
                                if (item.Group != firstItem.Group)
                                {
                                    unselectBearing = item;
                                    break;
                                }
                            }
                            if (unselectBearing == null)
                            {
                                return true;
                            }
                        }
                      

                    }
                    return false;
                }
                return false;
            }
        }
    }
}
