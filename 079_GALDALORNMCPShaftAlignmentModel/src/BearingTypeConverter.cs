/*
 * Builds the sub-property list shown when a bearing is expanded in a property grid. It does this
 * for a single Bearing or for a selection list containing at least one Bearing; any other instance
 * falls back to the default expandable listing. The descriptors from the base converter are picked
 * by a fixed name list. That list drops DefineSlope and BearingDeformRatio unless
 * PrivanixFunctions.IsCaldeLioUser is set. With two or more selected objects, SlopeChange and
 * BearingsOnLine are left out as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using System.Collections;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class BearingTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (context.Instance is Bearing)
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            else if (context.Instance is IList<IScriptableObject> && (context.Instance as IList<IScriptableObject>).OfType<Bearing>().Any())
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            return base.GetProperties(context, value, attributes);
        }

        private PropertyDescriptorCollection GetPropertiesImpl(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Starts from the descriptors that the base ExpandableObjectConverter would show. The
            // result is a new, initially empty collection that holds only what AddProperty puts
            // in, one call per listed name.
            PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);
            PropertyDescriptorCollection newpropertyNames = new PropertyDescriptorCollection(null);
            string[] propNames = new string[]
                {
                    "Index", "Group", "Description", "Position", "IsSymmetrical", "Extension" ,"AftExtension","FwdExtension" ,"ChamferingLength"
                    ,"SlopeChange", "Clearance", "OffsetVertical" , "OffsetHorizontal","SetDiameterInner","DiameterInnerFacade" ,"AreaProjected", "OilType"
                    ,"ViscosityParameter" , "KinematicViscosity" , "StiffnessStructuralVertical" , "StiffnessStructuralHorizontal", "SeprateWhirlingStiffness" 
                    , "SupportPosition" , "StiffnessWhirling" , "StiffnessAxial" ,"StiffnessOilFilm","ViscosityOilfilm" ,"Offsets","Name", 
                    "SetOffsetLimits" , "MinOffsetVertical" , "MaxOffsetVertical", "SetPressureLimits" , "MinPressure" , "MaxPressure", "BearingsOnLine"
                    ,"AllowInclination" , "LubricationAnalysis"
                    ,"DefineSlope","BearingDeformRatio"
                    ,"ShaftSlopeDefinition" ,"BearingSlopeDefinition" 
                    ,"ViscosityGrade", "MaxOilfilmTemperature" , "OilTemperatureInlet" , "OilHeadPressure","NumberOfOilGrooves" , 
                    "StartPosOilGroove1", "EndPosOilGroove1" , "StartPosOilGroove2" ,"EndPosOilGroove2" ,"StartPosOilGroove3" ,
                    "EndPosOilGroove3","StartPosOilGroove4" , "EndPosOilGroove4"
                };

                // This list replaces the full one and differs from it only by lacking DefineSlope
                // and BearingDeformRatio. A new bearing property therefore has to be added to both
                // lists to appear for every user.
                if (!PrivanixFunctions.IsCaldeLioUser)
                {
                    // 含有DefineSlope属性的代码，属于研假开发代码，在正确的正式代码中，不应显示
                    propNames = new string[]
                    {
                    "Index", "Group", "Description", "Position", "IsSymmetrical", "Extension" ,"AftExtension","FwdExtension" ,"ChamferingLength"
                    ,"SlopeChange", "Clearance", "OffsetVertical" , "OffsetHorizontal","SetDiameterInner","DiameterInnerFacade" ,"AreaProjected", "OilType"
                    ,"ViscosityParameter" , "KinematicViscosity" , "StiffnessStructuralVertical" , "StiffnessStructuralHorizontal", "SeprateWhirlingStiffness" 
                    , "SupportPosition" , "StiffnessWhirling" , "StiffnessAxial" ,"StiffnessOilFilm","ViscosityOilfilm" ,"Offsets","Name", 
                    "SetOffsetLimits" , "MinOffsetVertical" , "MaxOffsetVertical", "SetPressureLimits" , "MinPressure" , "MaxPressure", "BearingsOnLine"
                    ,"AllowInclination" , "LubricationAnalysis"
                    ,"ShaftSlopeDefinition" ,"BearingSlopeDefinition" 
                    ,"ViscosityGrade", "MaxOilfilmTemperature" , "OilTemperatureInlet" , "OilHeadPressure","NumberOfOilGrooves" , 
                    "StartPosOilGroove1", "EndPosOilGroove1" , "StartPosOilGroove2" ,"EndPosOilGroove2" ,"StartPosOilGroove3" ,
                    "EndPosOilGroove3","StartPosOilGroove4" , "EndPosOilGroove4"
                    };
                }
            bool isMultipeBearing = false;//用于判断有多个Bearing被选中的情况，如果有，则隐藏部分属性
            // The count covers every item in the list, not just bearings, so one bearing plus one
            // other object is treated as a multiple selection.
            if (context.Instance is IList<IScriptableObject> && (context.Instance as IList<IScriptableObject>).Count >= 2)
            {
                isMultipeBearing = true;
            }

            foreach (string propName in propNames)
                {
                    if (isMultipeBearing && (propName == "SlopeChange" || propName == "BearingsOnLine"))
                    {
                        continue;
                    }
                    PropertyGridUtilities.AddProperty(properties, newpropertyNames, propName);
                }
                
               
            return newpropertyNames;
        }

    }
}
