/*
 * Builds the property list that a TypeDescriptor-based editor, such as a property grid, gets for a
 * DieselEngine, either alone or inside a list of IScriptableObject items. GetProperties picks the
 * case from context.Instance and hands off to GetPropertiesImpl. That method reads the descriptors
 * of the value's runtime type and copies a fixed set of engine property names into a fresh
 * collection through GetPropertyDescriptorCollection. For a list, it then strips further names for
 * each other component type found among the items, so the shown set depends on what is mixed in.
 * Adding always comes before removing, and PropertyGridUtilities does the per-name work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Collections;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    /// <summary>
    /// Derives from ExpandableObjectConverter, so any context it does not recognise gets the base
    /// class's ordinary expandable property listing unchanged.
    /// </summary>
    public class DieselEngineTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Entry point the component model calls to list properties. context is dereferenced at
        /// once, so a null context throws. Both recognised cases go to GetPropertiesImpl with value
        /// as the object whose type supplies descriptors; anything else falls back to the base
        /// converter.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
         object value, Attribute[] attributes)
        {
            if (context.Instance is DieselEngine )
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            // A list instance is handled here only if at least one item is a DieselEngine or
            // derives from it. A list without one, for example only a Generator and a Propeller,
            // goes to the base listing instead.
            if (context.Instance is IList<IScriptableObject> &&
                ((context.Instance as IList<IScriptableObject>)
                .OfType<DieselEngine>().Any()))
            {
                return this.GetPropertiesImpl(context, value, attributes);
            }
            return base.GetProperties(context, value, attributes);
        }

        /// <summary>
        /// Returns a new collection rather than filtering pdc in place. Names are first added from
        /// the fixed engine set and then, for a list, selectively removed again. An empty
        /// collection comes back when context.Instance is neither a DieselEngine nor a list holding
        /// one.
        /// </summary>
        private PropertyDescriptorCollection GetPropertiesImpl(ITypeDescriptorContext context,
         object obj, Attribute[] attributes)
        {
            // The source descriptors come from the runtime type of obj, filtered by the given
            // attributes. Every later add and remove call looks names up in this set.
            var pdc = TypeDescriptor.GetProperties(obj.GetType(), attributes);

            // Passing null yields an empty collection, so only names explicitly added below can
            // ever appear.
            var newPdc = new PropertyDescriptorCollection(null);
            //Edit properties only for DieselEngine
            if (context.Instance is DieselEngine)
            {
                // A single engine gets the whole engine name set with no removals.
                GetPropertyDescriptorCollection(obj, newPdc, pdc);
                return newPdc;
            }

            if (context.Instance is IList<IScriptableObject>)
            {
                var listObjects = context.Instance as IList<IScriptableObject>;
                // Each flag is set only by items whose runtime type exactly equals the type in its
                // lambda, so an instance of a subclass sets none of them. All flags are computed
                // before any descriptor is touched and are read by the removal blocks below.
                bool hasSteamTurbine = listObjects.Any(q => q.GetType() == typeof(Cylinder));
                bool hasElectricMotor = listObjects.Any(q => q.GetType() == typeof(ElectricMotor));
                bool hasGasTurbine = listObjects.Any(q => q.GetType() == typeof(GasTurbine));
                bool hasCylinder = listObjects.Any(q => q.GetType() == typeof(SteamTurbine));
                bool hasGenerator = listObjects.Any(q => q.GetType() == typeof(Generator));
                bool hasPropeller = listObjects.Any(q => q.GetType() == typeof(Propeller));
                bool hasInertia = listObjects.Any(q => q.GetType() == typeof(Inertia));

                // The first item that is a DieselEngine or a subclass supplies the starting set;
                // later engines in the list are not looked at.
                DieselEngine selectedDieselEngine = listObjects.OfType<DieselEngine>().FirstOrDefault();
                if (listObjects.Count > 0 && selectedDieselEngine != null)
                {
                    // This must run before the removal blocks, because they only take names back
                    // out of newPdc. GetPropertyDescriptorCollection adds nothing unless this
                    // item's runtime type is exactly DieselEngine, so a list whose first engine is
                    // a subclass starts from an empty newPdc.
                    GetPropertyDescriptorCollection(selectedDieselEngine, newPdc, pdc);

                    // The blocks below are independent ifs, not else-ifs, so for a mixed list
                    // every matching block runs and their removals combine. Of the names in the
                    // engine set, this block covers PhaseAngle, PowerMCR, SpeedMCR and
                    // TorqueCurvePath; its other names are not in that set.
                    if (hasInertia)
                    {
                        var removeInertia = new string[] {
                            "IsReferenceMass",
                            "PolePairs",
                            "IceClass",
                            "IsIcebreaker",
                            "BladeNumber",
                            "Type",
                            "DampingModel",
                            "ArcherNumber",
                            "FrahmNumber",
                            "KnucklePoint",
                            "DiameterBoss",
                            "DiameterPropeller",
                            "PitchRatio",
                            "ExpandedAreaRatio",
                            "Ducted",
                            "EntrainedWaterModel",
                            "InertiaInAir",
                            "InertiaOfEntrainedWater",
                            "InertiaOfEntrainedWater0Pitch",
                            "PitchPercent",
                            "PowerMCR",
                            "SpeedMCR",
                            "FirstOrderTorqueAmplitude",
                            "SecondOrderTorqueAmplitude",
                            "ConsiderPhaseAngle",                            
                            "PhaseAngle",
                            "CylinderIndex",
                            "FiringAngleBankA",
                            "FiringAngleBankB",
                            "ExcitationType",
                            "ConstExcitationFrequency",
                            "ExcitationOrderNumber",
                            "OrderOne",
                            "TorqueAmplitudeOne",
                            "OrderTwo",
                            "TorqueAmplitudeTwo",
                            "OrderThree",
                            "TorqueAmplitudeThree",
                            "OrderFour",
                            "TorqueAmplitudeFour",	
	                        "TorqueCurveMethod",
	                        "TorqueCurvePath",
	                        "KnucklePoint",
	                        "DigitalControlConstant",
	                        "Qmax",
	                        "MaxResultantVibrationAmplitude",
	                        "MaxVibratoryInertiaTorque"
                         };

                        // Each name is passed to RemoveProperty together with the source set pdc
                        // and the target newPdc.
                        foreach (var item in removeInertia)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // Among the engine-set names, this list includes PhaseAngle and
                    // TorqueCurvePath.
                    if (hasSteamTurbine)
                    {
                        var removeSteamTurbine = new string[] {

                            "PolePairs",
                            "IceClass",
                            "IsIcebreaker",
                            "BladeNumber",
                            "Type",
                            "DampingModel",
                            "ArcherNumber",
                            "FrahmNumber",
                            "KnucklePoint",
                            "DiameterBoss",
                            "DiameterPropeller",
                            "PitchRatio",
                            "ExpandedAreaRatio",
                            "Ducted",
                            "EntrainedWaterModel",
                            "InertiaInAir",
                            "InertiaOfEntrainedWater",
                            "InertiaOfEntrainedWater0Pitch",
                            "PitchPercent",
                            "FirstOrderTorqueAmplitude",
                            "SecondOrderTorqueAmplitude",
                            "ConsiderPhaseAngle",                            
                            "PhaseAngle",
                            "ExcitationType",
                            "ConstExcitationFrequency",
                            "ExcitationOrderNumber",
                            "OrderOne",
                            "TorqueAmplitudeOne",
                            "OrderTwo",
                            "TorqueAmplitudeTwo",
                            "OrderThree",
                            "TorqueAmplitudeThree",
                            "OrderFour",
                            "TorqueAmplitudeFour",	 
	                        "TorqueCurveMethod",
	                        "TorqueCurvePath",
	                        "KnucklePoint",
	                        "DigitalControlConstant",
	                        "Qmax",
	                        "MaxResultantVibrationAmplitude",
	                        "MaxVibratoryInertiaTorque" 
                         };

                        foreach (var item in removeSteamTurbine)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // Only PhaseAngle overlaps the engine set here, so TorqueCurvePath, PowerMCR
                    // and SpeedMCR stay unless another block removes them. For example, a list
                    // holding a DieselEngine, an ElectricMotor and an Inertia loses all four names
                    // through the Inertia block.
                    if (hasElectricMotor)
                    {
                        var removeElectricMotor = new string[] {
                            "PolePairs",
                            "IceClass",
                            "IsIcebreaker",
                            "BladeNumber",
                            "Type",
                            "DampingModel",
                            "ArcherNumber",
                            "FrahmNumber",
                            "KnucklePoint",
                            "DiameterBoss",
                            "DiameterPropeller",
                            "PitchRatio",
                            "ExpandedAreaRatio",
                            "Ducted",
                            "EntrainedWaterModel",
                            "InertiaInAir",
                            "InertiaOfEntrainedWater",
                            "InertiaOfEntrainedWater0Pitch",
                            "PitchPercent",
                            "FirstOrderTorqueAmplitude",
                            "SecondOrderTorqueAmplitude",
                            "ConsiderPhaseAngle",                            
                            "PhaseAngle",
                            "CylinderIndex",
                            "FiringAngleBankA",
                            "FiringAngleBankB",
	                        "Qmax",
	                        "MaxResultantVibrationAmplitude",
	                        "MaxVibratoryInertiaTorque"
                         };

                        foreach (var item in removeElectricMotor)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // One block serves two flags and runs once when either or both are set. Of the
                    // engine set it touches only PhaseAngle, since it lists TorqueCurveMethod but
                    // not TorqueCurvePath.
                    if (hasGasTurbine || hasCylinder)
                    {
                        var removeGasTurbine = new string[] {
                            "PolePairs",
                            "IceClass",
                            "IsIcebreaker",
                            "BladeNumber",
                            "Type",
                            "DampingModel",
                            "ArcherNumber",
                            "FrahmNumber",
                            "KnucklePoint",
                            "DiameterBoss",
                            "DiameterPropeller",
                            "PitchRatio",
                            "ExpandedAreaRatio",
                            "Ducted",
                            "EntrainedWaterModel",
                            "InertiaInAir",
                            "InertiaOfEntrainedWater",
                            "InertiaOfEntrainedWater0Pitch",
                            "PitchPercent",
                            "FirstOrderTorqueAmplitude",
                            "SecondOrderTorqueAmplitude",
                            "ConsiderPhaseAngle",                            
                            "PhaseAngle",
                            "CylinderIndex",
                            "FiringAngleBankA",
                            "FiringAngleBankB",
                            "ExcitationType",
                            "ConstExcitationFrequency",
                            "ExcitationOrderNumber",
                            "OrderOne",
                            "TorqueAmplitudeOne",
                            "OrderTwo",
                            "TorqueAmplitudeTwo",
                            "OrderThree",
                            "TorqueAmplitudeThree",
                            "OrderFour",
                            "TorqueAmplitudeFour",	 
	                        "TorqueCurveMethod",
  	                        "KnucklePoint",
	                        "Qmax",
	                        "MaxResultantVibrationAmplitude",
	                        "MaxVibratoryInertiaTorque"
                         };

                        foreach (var item in removeGasTurbine)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // This list overlaps the engine set in PhaseAngle and TorqueCurvePath.
                    if (hasGenerator)
                    {
                        var removeGenerator = new string[] {
                            "IsReferenceMass",
                            "IceClass",
                            "IsIcebreaker",
                            "BladeNumber",
                            "Type",
                            "DampingModel",
                            "ArcherNumber",
                            "FrahmNumber",
                            "KnucklePoint",
                            "DiameterBoss",
                            "DiameterPropeller",
                            "PitchRatio",
                            "ExpandedAreaRatio",
                            "Ducted",
                            "EntrainedWaterModel",
                            "InertiaInAir",
                            "InertiaOfEntrainedWater",
                            "InertiaOfEntrainedWater0Pitch",
                            "PitchPercent",

                            "FirstOrderTorqueAmplitude",
                            "SecondOrderTorqueAmplitude",
                            "ConsiderPhaseAngle",                            
                            "PhaseAngle",
                            "CylinderIndex",
                            "FiringAngleBankA",
                            "FiringAngleBankB",
                            "ExcitationType",
                            "ConstExcitationFrequency",
                            "TorqueCurveMethod",
                            "TorqueCurvePath",
                            "KnucklePoint",
                            "DigitalControlConstant",
                            "FilterTimeConstant",
                            "Qmax"
                         };

                        foreach (var item in removeGenerator)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }


                    // Only TorqueCurvePath overlaps the engine set, so an engine listed with just
                    // a Propeller keeps PhaseAngle, PowerMCR and SpeedMCR.
                    if (hasPropeller)
                    {
                        var removePropeller = new string[] {
                            "PolePairs",
                            "AbsDamping",
                            "CylinderIndex",
                            "FiringAngleBankA",
                            "FiringAngleBankB",
                            "ExcitationType",
                            "ConstExcitationFrequency",
                   
                            "ExcitationOrderNumber",
                            "OrderOne",
                            "TorqueAmplitudeOne",
                            "OrderTwo",
                            "TorqueAmplitudeTwo",
                            "OrderThree",
                            "TorqueAmplitudeThree",
                            "OrderFour",
                            "TorqueAmplitudeFour",
                            "TorqueCurveMethod",
                            "TorqueCurvePath", 
	                        "KnucklePoint",
	                        "DigitalControlConstant",
	                        "MaxResultantVibrationAmplitude",
	                        "MaxVibratoryInertiaTorque" 
                         };

                        foreach (var item in removePropeller)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }
                    return newPdc;
                }
            }
            // Reached for a list with no DieselEngine, or for an instance of another kind; the
            // collection returned is empty.
            return newPdc;
        }

        /// <summary>
        /// Copies the fixed engine property names from dieselEngineDescriptorCollection into ret,
        /// in the order listed. It changes only ret, and only when obj's runtime type is exactly
        /// DieselEngine; for any other object, including subclasses, ret is left as it was.
        /// </summary>
        private static void GetPropertyDescriptorCollection(object obj,
         PropertyDescriptorCollection ret,
         PropertyDescriptorCollection dieselEngineDescriptorCollection)
        {
            // This is the largest set an engine can show here, because GetPropertiesImpl only
            // removes names from it and never adds any.
            var globalProps = new string[]
                {
                "Index",
                "Name",
                "Description",
                "Manufacturer", 
                
                "RpmRatio",
                "TypeDesignation",
  
                //Performance Data
                "CrankThrow",  
                "EfficiencyMechanical", 
                "EngineType",  
                "ExcitationMethod",                          
                "ExcitationData",                      

                //Firing order
                "FiringInterval",  
                "FiringOrderVee",  
                "FiringOrder",    
                "FiringPhase",  
                "FiringType",
                "NumberOfStrokes",
                "PhaseAngle",
                "PowerMCR",
                "SpeedMCR",
                "MaxBarredSpeed",
                "MinBarredSpeed",
                "CheckPassBSR",
                "NominalTorqueMCR",

                //PT curve dependency
                "Vangle",
                "Bore",
                "ConnectingRodRatio",                
                "NumberOfCylinders", 
                "PowerPerCylinder",  
                "ReciprocatingMass",
                "StrokeLength",
                "TorqueCurvePath"
                };

            // Compares the exact runtime type, unlike the is and OfType checks in the callers,
            // which also accept subclasses.
            if (obj.GetType() == typeof(DieselEngine))
            {
                foreach (string prop in globalProps)
                {
                    // Each name goes to AddProperty with the source descriptor set and the
                    // collection being built.
                    PropertyGridUtilities.AddProperty(dieselEngineDescriptorCollection, ret, prop);
                }
            }
        }
    }
}
