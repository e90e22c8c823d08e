/*
 * Chooses which properties a TypeDescriptor-based editor, such as a property grid, shows for
 * shaft-link objects: Stiffness and the Coupling, Crankthrow, DamperStiffness and Mesh types,
 * alone or as items of a list of IScriptableObject. GetProperties routes the recognised cases to
 * GetPropertiesImpl, which reads the descriptors of an object's runtime type and builds a fresh
 * collection through GetPropertyDescriptorCollection. That helper adds a shared name set and then
 * adjusts it per exact type, removing some names and adding type-specific ones. For a list,
 * GetPropertiesImpl then removes more names for each of those types present among the items, so
 * mixed lists show fewer properties.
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
    /// Falls back to ExpandableObjectConverter's standard listing for any context it does not
    /// handle.
    /// </summary>
    public class StiffnessTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// context is dereferenced immediately, so it must not be null. For a single Stiffness, or
        /// anything deriving from it, the instance itself is passed on as the object whose type
        /// supplies descriptors; for a list, value is passed instead.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
         object value, Attribute[] attributes)
        {
            if (context.Instance is Stiffness)
            {
                return GetPropertiesImpl(context, context.Instance, attributes);
            }
            // A list qualifies only if at least one item is a Stiffness or a subclass of it;
            // otherwise the base listing is used.
            if (context.Instance is IList<IScriptableObject> &&
                ((context.Instance as IList<IScriptableObject>)
                .OfType<Stiffness>().Any()))
            {
                return this.GetPropertiesImpl(context, value, attributes);
            }
            return base.GetProperties(context, value, attributes);
        }

        /// <summary>
        /// Builds a new collection rather than editing the descriptor set: shared names are added
        /// first, and then the list case trims them. Returns an empty collection when
        /// context.Instance is neither a Stiffness nor a list that holds one.
        /// </summary>
        private PropertyDescriptorCollection GetPropertiesImpl(ITypeDescriptorContext context,
         object obj, Attribute[] attributes)
        {
            // Every later lookup by name draws from this set, which comes from obj's runtime type
            // filtered by the given attributes.
            var pdc = TypeDescriptor.GetProperties(obj.GetType(), attributes);

            // Starts empty, so only names added by GetPropertyDescriptorCollection can appear.
            var newPdc = new PropertyDescriptorCollection(null);
            //Edit properties only for Stiffness
            if (context.Instance is Stiffness)
            {
                // A single object gets the shared set plus its own type's adjustments, with none
                // of the list-level removals.
                GetPropertyDescriptorCollection(obj, newPdc, pdc);
                return newPdc;
            }

            if (context.Instance is IList<IScriptableObject>)
            {
                var listObjects = context.Instance as IList<IScriptableObject>;
                // These flags test exact runtime types, so a subclass instance does not set the
                // flag for its base type. All of them are computed from the unchanged list before
                // any descriptor is touched.
                bool hasCrankthrow = listObjects.Any(q => q.GetType() == typeof(Crankthrow));
                bool hasCoupling = listObjects.Any(q => q.GetType() == typeof(Coupling));
                bool hasMesh = listObjects.Any(q => q.GetType() == typeof(Mesh));
                bool hasDamperStiffness = listObjects.Any(q => q.GetType() == typeof(DamperStiffness));

                bool hasStiffness = listObjects.Any(q => q.GetType() == typeof(Stiffness));
                // The first item that is a Stiffness or derives from it decides the starting set,
                // and its exact runtime type selects which branch GetPropertyDescriptorCollection
                // applies. If that item is a Mesh, for example, the start is the Mesh-adjusted set
                // even when a Coupling comes later in the list.
                Stiffness selectedStiffness = listObjects.OfType<Stiffness>().FirstOrDefault();
                if (listObjects.Count > 0 && selectedStiffness != null)
                {
                    // This must run before the removal blocks, because they only take names back
                    // out of newPdc.
                    GetPropertyDescriptorCollection(selectedStiffness, newPdc, pdc);

                    // Each block below is a separate if, so every type present adds its own
                    // removals. This list holds the sixteen names the Coupling branch adds, plus
                    // RpmRatioReference, MaxTransientElasticTorque and the heat and damping-torque
                    // groups. A list that mixes a plain Stiffness with a Coupling therefore ends
                    // without the coupling-specific rows.
                    if (hasStiffness)
                    {
                        var removeStiffness = new string[] {
                            "Type",  
                            "McrStiffness",  
                            "MCRTorque",  
                            "NominalCouplingTorque",           
                            "NominalStiffness",          
                            "StiffnessAt0Torque",                    
                            "StiffnessAt25Torque",                   
                            "StiffnessAt50Torque",                   
                            "StiffnessAt75Torque",                   
                            "StiffnessAt100Torque",            
                            "StaticStiffness",           
                            "CharacteristicFrequency",           
                            "OilViscosity",            
                            "DampingType",            
                            "OilSupplyType",             
                            "DesignType",           
                            "RpmRatioReference",
                            "MaxTransientElasticTorque",
                            "AcceptanceCriteriaMethodDissipatedHeat",
                            "MaxDissipatedHeat",
                            "DissipatedHeatLimit",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                         };

                        foreach (var item in removeStiffness)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // This mirrors the Coupling branch's removal set, with RpmRatioReference
                    // added. When the first item is a Coupling these names have already been
                    // passed to RemoveProperty once, so the block mainly affects lists whose
                    // starting item is another type.
                    if (hasCoupling)
                    {
                        var removeCoupling = new string[] {
                            "Manufacturer",  
                            "TypeDesignation",  
                            "DiamOuter",  
                            "DiamInner",           
                            "TorsionalFlexibility",          
                            "TorsionalStiffness",                    
                            "RelDamping",                   
                            "RpmRatioReference",
                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR"     
                         };

                        foreach (var item in removeCoupling)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }


                    // Combines the sixteen names the Coupling branch adds with everything the
                    // Crankthrow branch removes, plus RpmRatioReference.
                    if (hasCrankthrow)
                    {
                        var removeCrankthrow = new string[] {
                            "Type",  
                            "McrStiffness",  
                            "MCRTorque",  
                            "NominalCouplingTorque",           
                            "NominalStiffness",          
                            "StiffnessAt0Torque",                    
                            "StiffnessAt25Torque",                   
                            "StiffnessAt50Torque",                   
                            "StiffnessAt75Torque",                   
                            "StiffnessAt100Torque",            
                            "StaticStiffness",           
                            "CharacteristicFrequency",           
                            "OilViscosity",            
                            "DampingType",            
                            "OilSupplyType",             
                            "DesignType",  
                            "RpmRatioReference", 
                            "MaxTransientElasticTorque",

                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "AcceptanceCriteriaMethodDissipatedHeat",
                            "MaxDissipatedHeat",
                            "DissipatedHeatLimit",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR" 
                         };

                        foreach (var item in removeCrankthrow)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // Keeps Type, which the DamperStiffness branch adds, while removing the other
                    // coupling-only names, the names that branch drops, and RpmRatioReference.
                    if (hasDamperStiffness)
                    {
                        var removeDamperstiffness = new string[] {  
                            "McrStiffness",  
                            "MCRTorque",  
                            "NominalCouplingTorque",           
                            "NominalStiffness",          
                            "StiffnessAt0Torque",                    
                            "StiffnessAt25Torque",                   
                            "StiffnessAt50Torque",                   
                            "StiffnessAt75Torque",                   
                            "StiffnessAt100Torque",            
                            "StaticStiffness",           
                            "CharacteristicFrequency",           
                            "OilViscosity",            
                            "DampingType",            
                            "OilSupplyType",             
                            "DesignType",  
                            "DiamOuter",  
                            "DiamInner",               
                            "DynamicMagnifierPercent",                 
                            "RpmRatioReference",  
                            "AcceptanceCriteriaMethod",  

                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "MaxVibratoryStress",
                            "VibratoryStressLimit",
                            "tMR"      
                         };

                        foreach (var item in removeDamperstiffness)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    // Removes the coupling-only names, the Mesh branch's removals and the
                    // dissipated-heat group. Unlike the other list blocks it leaves
                    // RpmRatioReference alone, which is the name the Mesh branch adds.
                    if (hasMesh)
                    {
                        var removeMesh = new string[] {  
                            "Type",  
                            "McrStiffness",  
                            "MCRTorque",  
                            "NominalCouplingTorque",           
                            "NominalStiffness",          
                            "StiffnessAt0Torque",                    
                            "StiffnessAt25Torque",                   
                            "StiffnessAt50Torque",                   
                            "StiffnessAt75Torque",                   
                            "StiffnessAt100Torque",            
                            "StaticStiffness",           
                            "CharacteristicFrequency",           
                            "OilViscosity",            
                            "DampingType",            
                            "OilSupplyType",             
                            "DesignType",  
                            "DiamOuter",  
                            "DiamInner",  
                            "MaxTransientElasticTorque", 
                            "AcceptanceCriteriaMethod", 
                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "MaxVibratoryStress",
                            "VibratoryStressLimit",
                            "AcceptanceCriteriaMethodDissipatedHeat",
                            "MaxDissipatedHeat",
                            "DissipatedHeatLimit",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR"  
                         };

                        foreach (var item in removeMesh)
                        {
                            PropertyGridUtilities.RemoveProperty(pdc, newPdc, item);
                        }
                    }

                    return newPdc;
                }
            }
            // Reached when the list holds no Stiffness-compatible item, or when the instance is of
            // another kind; the collection returned is empty.
            return newPdc;
        }

        /// <summary>
        /// Adds the shared shaft-link names from shaftDescriptorCollection into ret, then applies
        /// the branch for obj's exact runtime type. Adding comes first so that each branch can take
        /// shared names back out and put type-specific ones in. Types other than the five checked
        /// leave ret unchanged, and a subclass of one of them matches none of the branches.
        /// </summary>
        private static void GetPropertyDescriptorCollection(object obj,
         PropertyDescriptorCollection ret,
         PropertyDescriptorCollection shaftDescriptorCollection)
        {
            // Every listed type starts from this set. The branches below only trim it or add names
            // from outside it, such as Type, the coupling stiffness fields or RpmRatioReference.
            var globalProps = new string[]
                {
                    "Index",
                    "Name",
                    "Description",
                    "Manufacturer",

                    "RpmRatio",
                    "TypeDesignation",

                    "InertiaIndexOrg",
                    "InertiaIndexDst",

                    "DiamOuter",
                    "DiamInner",
                    
                    "TorsionalFlexibility",
                    "TorsionalStiffness",
                    
                    "DynamicMagnifier",
                    "DynamicMagnifierPercent",
                    
                    "RelDamping",
                    
                    "MaxTransientElasticTorque",
                    "WorstPhaseAngleCriteria",

                    "AcceptanceCriteriaMethod",

                    "DesignFeature1Or4",
                    "DesignFeature2",
                    "DesignFeature3",
                    "ShaftType",
                    "TensileStrength",

                    "MaxVibratoryStress",
                    "VibratoryStressLimit",

                    "AcceptanceCriteriaMethodDissipatedHeat",
                    "MaxDissipatedHeat",
                    "DissipatedHeatLimit",

                    "AcceptanceCriteriaMethodVibratoryTorque",
                    "MaxVibratoryTorque",
                    "VibratoryTorqueLimit",

                    "AcceptanceCriteriaMethodDampingTorque",
                    "MaxDampingTorque",
                    "DampingTorqueLimit",
                    "tMR"
                };

            // Exact type comparison, so ret stays empty for any other runtime type and the
            // following branches have nothing to remove.
            if (obj.GetType() == typeof(Stiffness) ||
                obj.GetType() == typeof(Coupling) ||
                obj.GetType() == typeof(Crankthrow) ||
                obj.GetType() == typeof(DamperStiffness) ||
                obj.GetType() == typeof(Mesh))
            {
                foreach (string prop in globalProps)
                {
                    PropertyGridUtilities.AddProperty(shaftDescriptorCollection, ret, prop);
                }
            }

            // A Coupling loses Manufacturer, TypeDesignation, the diameters, flexibility,
            // stiffness, relative damping, the shaft design fields, the damping-torque group and
            // tMR. It keeps the stress, dissipated-heat and vibratory-torque groups.
            if (obj.GetType() == typeof(Coupling))
            {
                var removeCoupling = new string[] {
                            "Manufacturer",  
                            "TypeDesignation",  
                            "DiamOuter",  
                            "DiamInner",           
                            "TorsionalFlexibility",          
                            "TorsionalStiffness",                    
                            "RelDamping",
                            
                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR"
                         };

                foreach (var item in removeCoupling)
                {
                    PropertyGridUtilities.RemoveProperty(shaftDescriptorCollection, ret, item);
                }

                // Added only after the removals. None of these names are in the shared set, so
                // they appear only when a Coupling is the object handled here.
                var addCoupling = new string[] {
                            "Type",  
                            "McrStiffness",  
                            "MCRTorque",  
                            "NominalCouplingTorque",           
                            "NominalStiffness",          
                            "StiffnessAt0Torque",                    
                            "StiffnessAt25Torque",                   
                            "StiffnessAt50Torque",                   
                            "StiffnessAt75Torque",                   
                            "StiffnessAt100Torque",            
                            "StaticStiffness",           
                            "CharacteristicFrequency",           
                            "OilViscosity",            
                            "DampingType",            
                            "OilSupplyType",             
                            "DesignType"
                         };

                foreach (var item in addCoupling)
                {
                    PropertyGridUtilities.AddProperty(shaftDescriptorCollection, ret, item);
                }
            }
            //Crankthrows have no max transient link properties
            if (obj.GetType() == typeof(Crankthrow))
            {
                // Besides MaxTransientElasticTorque, a Crankthrow drops the shaft design fields,
                // the heat and damping-torque groups and tMR. It keeps the stress limits and the
                // vibratory-torque group.
                var removeCrankthrow = new string[] {
                            
                            "MaxTransientElasticTorque",

                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "AcceptanceCriteriaMethodDissipatedHeat",
                            "MaxDissipatedHeat",
                            "DissipatedHeatLimit",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR"
                         };

                foreach (var item in removeCrankthrow)
                {
                    PropertyGridUtilities.RemoveProperty(shaftDescriptorCollection, ret, item);
                }
            }

            // A DamperStiffness drops the diameters, DynamicMagnifierPercent, the stress criteria,
            // the shaft design fields and tMR. It keeps the heat and damping-torque groups and
            // then gains Type, which the shared set lacks.
            if (obj.GetType() == typeof(DamperStiffness))
            {
                var removeDamperstiffness = new string[] {
                            "DiamOuter",  
                            "DiamInner",               
                            "DynamicMagnifierPercent",     
                            "AcceptanceCriteriaMethod",    

                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "MaxVibratoryStress",
                            "VibratoryStressLimit",

                            "tMR"
                         };

                foreach (var item in removeDamperstiffness)
                {
                    PropertyGridUtilities.RemoveProperty(shaftDescriptorCollection, ret, item);
                }

                var addDamperStiffness = new string[] {
                            "Type"  
                         };
                foreach (var item in addDamperStiffness)
                {
                    PropertyGridUtilities.AddProperty(shaftDescriptorCollection, ret, item);
                }
            }

            // Example: a single Mesh starts from the shared set and loses its diameters,
            // MaxTransientElasticTorque, the stress and damping-torque groups and tMR. It ends
            // with the dissipated-heat and vibratory-torque groups plus RpmRatioReference.
            if (obj.GetType() == typeof(Mesh))
            {
                var removeMesh = new string[] {  
                            "DiamOuter",  
                            "DiamInner",  
                            "MaxTransientElasticTorque", 
                            "AcceptanceCriteriaMethod", 

                            "DesignFeature1Or4",
                            "DesignFeature2",
                            "DesignFeature3",
                            "ShaftType",
                            "TensileStrength",
                            "MaxVibratoryStress",
                            "VibratoryStressLimit",

                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit",
                            "tMR"             
                         };

                foreach (var item in removeMesh)
                {
                    PropertyGridUtilities.RemoveProperty(shaftDescriptorCollection, ret, item);
                }

                var addMesh = new string[] {
                            "RpmRatioReference"
                         };
                foreach (var item in addMesh)
                {
                    PropertyGridUtilities.AddProperty(shaftDescriptorCollection, ret, item);
                }
            }

            // A plain Stiffness keeps the rest of the shared set, including the shaft design and
            // stress fields and tMR. It drops MaxTransientElasticTorque together with the heat and
            // damping-torque groups and gains nothing.
            if (obj.GetType() == typeof(Stiffness))
            {
                var removeStiffness = new string[] {
                            "MaxTransientElasticTorque",
                            "AcceptanceCriteriaMethodDissipatedHeat",
                            "MaxDissipatedHeat",
                            "DissipatedHeatLimit",
                            "AcceptanceCriteriaMethodDampingTorque",   
                            "MaxDampingTorque",               
                            "DampingTorqueLimit"  
                         };

                foreach (var item in removeStiffness)
                {
                    PropertyGridUtilities.RemoveProperty(shaftDescriptorCollection, ret, item);
                }
            }
        }
    }
}
