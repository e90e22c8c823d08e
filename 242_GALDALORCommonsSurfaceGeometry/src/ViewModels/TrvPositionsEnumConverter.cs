/*
 * Supplies the dropdown values for a nullable enum property as description strings, and narrows
 * the PositionCodes choices when the workspace's current item is a transverse bulkhead part. Ship
 * rules come from the workspace's ShipData child, but only when there is exactly one such child.
 * Other enum types get all their values, and non-nullable enums fall back to the base converter.
 */
using System;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    public class TrvPositionsEnumConverter : EnumDescriptionTypeConverter
    {
        public TrvPositionsEnumConverter(Type type) : base(type)
        {
        }
        /// <summary>
        /// The list is built only when the inherited isNullableEnum flag is set; underlayingType is
        /// the enum type the values are read from.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (isNullableEnum)
            {
                ArrayList objList = new ArrayList();

                PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                // The ShipData child is used only when the workspace holds exactly one;
                // otherwise shipData stays null.
                var shipDataItems = workspace?.Children.OfType<ShipData>().ToList();
                var shipData = shipDataItems?.Count == 1 ? shipDataItems[0] : null;

                if (underlayingType == typeof(PositionCodes))
                {
                    if (workspace?.CurrentItem is ITransverseBulkheadPart)
                    {
                        // L is always offered for a bulkhead part, and BA is always added last.
                        objList.Add(GetDescription(underlayingType, PositionCodes.L.ToString()));

                         //For CSR-H we don't support middle, third positions
                        if (shipData?.ApplicableRules.IsCsrH == false) 
                        {
                            // The == false test on a nullable result means a missing or ambiguous
                            // ShipData also leaves only L and BA. Only a known non-CSR-H ship adds
                            // these four.
                            objList.Add(GetDescription(underlayingType, PositionCodes.LM.ToString()));
                            objList.Add(GetDescription(underlayingType, PositionCodes.MP.ToString()));
                            objList.Add(GetDescription(underlayingType, PositionCodes.R.ToString()));
                            objList.Add(GetDescription(underlayingType, PositionCodes.RM.ToString()));
                        }

                        objList.Add(GetDescription(underlayingType, PositionCodes.BA.ToString()));
                    } 
                    else
                    {
                        // Outside a bulkhead part, every PositionCodes value is offered in
                        // declaration order.
                        foreach (object o in underlayingType.GetEnumValues())
                            objList.Add(GetDescription(underlayingType, o.ToString()));
                    }

                }
                else
                {
                    foreach (object o in underlayingType.GetEnumValues())
                        objList.Add(GetDescription(underlayingType, o.ToString()));
                }


                
                // The collection holds description strings rather than enum values.
                return new StandardValuesCollection(objList);
            }
            else
                return base.GetStandardValues(context);
        }
    }
}
