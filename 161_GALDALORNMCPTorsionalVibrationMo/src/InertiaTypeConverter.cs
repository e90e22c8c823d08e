/*
 * Controls which properties a property grid shows for torsional-vibration elements, both for one
 * selected element and for a list of elements edited together. GetProperties sends the request to
 * GetPropertiesImpl only when the grid's instance is an Inertia, or a list holding at least one
 * Inertia. Any other instance gets the expandable-object default. GetPropertiesImpl builds a fresh
 * collection from the descriptors of the value's runtime type. GetPropertyDescriptorCollection
 * adds a shared set of names and then trims and extends it by exact element type. For a list, a
 * further removal pass runs for every element type present, so only names that survive all of
 * those passes remain.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    /// <summary>
    /// Derives from ExpandableObjectConverter, whose default property listing is used for any
    /// instance the override does not recognise.
    /// </summary>
    public class InertiaTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// The grid calls this to list the child properties of value, and context.Instance is the
        /// object or selection being edited. context must be non-null, because Instance is read
        /// from it directly.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // A single Inertia being edited. The 'is' test also matches any type derived from
            // Inertia.
            if (context.Instance is Inertia)
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            // A multi-selection arrives as a list of scriptable objects. OfType matches Inertia
            // and its derived types, so the list qualifies if any element is one.
            if (context.Instance is IList<IScriptableObject> && (context.Instance as IList<IScriptableObject>).OfType<Inertia>().Any())
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            // Anything else, such as a list with no Inertia in it, gets the
            // ExpandableObjectConverter default for value.
            return base.GetProperties(context, value, attributes);
        }

        /// <summary>
        /// Builds the property list from scratch instead of filtering the default one. Only names
        /// passed to AddProperty are offered, and names later passed to RemoveProperty are taken
        /// out again. Returns an empty collection when the instance matches neither case or the
        /// list holds no Inertia.
        /// </summary>
        private PropertyDescriptorCollection GetPropertiesImpl(ITypeDescriptorContext context, object obj, System.Attribute[] attributes)
        {
            // The source descriptors come from value's runtime type, filtered by attributes. Every
            // AddProperty and RemoveProperty call below receives this collection as its source.
            var retInertia = TypeDescriptor.GetProperties(obj.GetType(), attributes);
            // Starts empty. Passing null supplies no initial descriptors.
            var ret = new PropertyDescriptorCollection(null);

            if (context.Instance is Inertia)
            {
                // Which names are added depends on the exact type of value, not of
                // context.Instance.
                GetPropertyDescriptorCollection(obj, ret, retInertia);

                return ret;
            }
            // Multi-selection path: the starting names come from the first Inertia, and then one
            // removal pass runs per element type present.
            if (context.Instance is IList<IScriptableObject>)
            {
                var list = context.Instance as IList<IScriptableObject>;
                // These are exact GetType comparisons. An element of a type derived from Cylinder,
                // or from any of the others, sets none of these flags, unlike the OfType test in
                // GetProperties.
                var containsCylinder = list.Any(q => q.GetType() == typeof(Cylinder));
                var containsElectricMotor = list.Any(q => q.GetType() == typeof(ElectricMotor));
                var containsGasTurbine = list.Any(q => q.GetType() == typeof(GasTurbine));
                var containsSteamTurbine = list.Any(q => q.GetType() == typeof(SteamTurbine));
                var containsGenerator = list.Any(q => q.GetType() == typeof(Generator));
                var containsPropeller = list.Any(q => q.GetType() == typeof(Propeller));
                var containsInertia = list.Any(q => q.GetType() == typeof(Inertia));
                // The first element that is an Inertia, or derives from it, chooses the starting
                // name set. All other elements affect the result only through the removal passes
                // below.
                var curInertia = list.OfType<Inertia>().FirstOrDefault();
                if (list.Count > 0 && curInertia != null)
                {
                    // Names are chosen by curInertia's type, but the descriptors are still taken
                    // from retInertia, which was built from value's type.
                    GetPropertyDescriptorCollection(curInertia, ret, retInertia);

                    // Each flag below removes more names, and the removals add up. A mixed
                    // selection therefore keeps only names that survive the list of every type
                    // present. Example: if the first element is a Cylinder, its names include
                    // CylinderIndex, FiringAngleBankA and FiringAngleBankB. If a Propeller is also
                    // selected, the Propeller list removes those three, while shared fields such
                    // as MomentOfInertia remain.
                    if (containsInertia)
                    {
                        // An exact Inertia in a selection also removes CylinderIndex and the
                        // firing angles, although a lone Inertia shows them.
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // A Cylinder in the selection removes the propeller, excitation and
                    // torque-curve fields. IsReferenceMass, PowerMCR and SpeedMCR are not in this
                    // list, so this pass leaves them in place.
                    if (containsCylinder)
                    {
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // An ElectricMotor keeps the excitation fields, TorqueCurveMethod,
                    // TorqueCurvePath and DigitalControlConstant. It removes the cylinder fields,
                    // the propeller fields, KnucklePoint and the limit values.
                    if (containsElectricMotor)
                    {
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // Gas and steam turbines share one list. It removes TorqueCurveMethod and
                    // KnucklePoint but keeps TorqueCurvePath and DigitalControlConstant, matching
                    // the single-turbine branch.
                    if (containsGasTurbine || containsSteamTurbine)
                    {
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // A Generator keeps PolePairs, ExcitationOrderNumber, the four order/amplitude
                    // pairs, MaxResultantVibrationAmplitude and MaxVibratoryInertiaTorque. It
                    // removes IsReferenceMass, FilterTimeConstant and Qmax.
                    if (containsGenerator)
                    {
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // A Propeller removes PolePairs, AbsDamping, and the cylinder, excitation and
                    // torque-curve fields, but keeps Qmax and its own propeller fields.
                    if (containsPropeller)
                    {
                        string[] toBeRemoved =
                        {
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
                        foreach (var prop in toBeRemoved)
                        {
                            PropertyGridUtilities.RemoveProperty(retInertia, ret, prop);
                        }
                    }
                    // ret now holds the names that passed every removal pass that applied.
                    return ret;
                }
                // The list contained no Inertia, so the grid receives an empty collection.
                return ret;
            }
            // The instance is neither an Inertia nor a scriptable-object list, so the result is
            // empty.
            return ret;
        }

        /// <summary>
        /// Fills ret with names for obj's exact type in three steps: the shared list, then a
        /// per-type removal list, then a per-type addition list. Because removal runs before
        /// addition, a name in both lists ends up added; Propeller removes KnucklePoint and then
        /// adds it back. An object of any other exact type, including a subclass of these seven,
        /// gets nothing added.
        /// </summary>
        private static void GetPropertyDescriptorCollection(object obj, PropertyDescriptorCollection ret, PropertyDescriptorCollection inertiaDescriptorCollection)
        {
            // Names shared by the supported element types. Each type branch below trims and
            // extends this set.
            string[] list =
            {
                "Index",
                "Location",
                "Name",
                "Description",
                "IsReferenceMass",
                "Manufacturer",
                "RpmRatio",
                "TypeDesignation",
                "PolePairs",
                "AbsDamping",
                "DynamicMagnifier",
                "DynamicMagnifierPercent",
                "MomentOfInertia",
                "PowerMCR",
                "SpeedMCR",
                "TorqueCurveMethod",
                "TorqueCurvePath",
                "KnucklePoint",
                "DigitalControlConstant",
                "IsSpeedSignalRefMass",
                "FilterTimeConstant",
                "Qmax",
                "MaxResultantVibrationAmplitude",
                "MaxVibratoryInertiaTorque",
                "MaxVibratoryDisplacement",
                "MaxVibratoryVelocity",
                "MaxVibratoryAcceleration"
            };
            // common for all elements
            if (obj.GetType() == typeof(Inertia) || obj.GetType() == typeof(Cylinder) || obj.GetType() == typeof(ElectricMotor) ||
                obj.GetType() == typeof(GasTurbine) || obj.GetType() == typeof(SteamTurbine) || obj.GetType() == typeof(Generator) ||
                 obj.GetType() == typeof(Propeller))
            {
                // Added first, so the per-type removal lists below have these names to remove.
                foreach (var prop in list)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // different for all elements
            if (obj.GetType() == typeof(Cylinder))
            {
                // For a lone Cylinder, the result is the shared list minus these eight names plus
                // CylinderIndex, FiringAngleBankA and FiringAngleBankB. That leaves fields such as
                // IsReferenceMass, PowerMCR, SpeedMCR and FilterTimeConstant in place.
                string[] toBeRemoved =
                {
                    "PolePairs",
                    "TorqueCurveMethod",
                    "TorqueCurvePath",
                    "KnucklePoint",
                    "DigitalControlConstant",
                    "Qmax",
                    "MaxResultantVibrationAmplitude",
                    "MaxVibratoryInertiaTorque"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
                string[] toBeAdded =
                {
                    "CylinderIndex",
                    "FiringAngleBankA",
                    "FiringAngleBankB"
                };
                foreach (var prop in toBeAdded)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // An ElectricMotor keeps TorqueCurveMethod, TorqueCurvePath, KnucklePoint and
            // DigitalControlConstant from the shared list, and loses only PolePairs and the three
            // limit values.
            if (obj.GetType() == typeof(ElectricMotor))
            {
                string[] toBeRemoved =
                {
                    "PolePairs",
                    "Qmax",
                    "MaxResultantVibrationAmplitude",
                    "MaxVibratoryInertiaTorque"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
                // The full excitation definition is added: type, constant frequency, order number
                // and four order/amplitude pairs.
                string[] toBeAdded =
                {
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
                    "TorqueAmplitudeFour"
                };
                foreach (var prop in toBeAdded)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // Turbines add nothing. They only lose these six names, which leaves TorqueCurvePath
            // and DigitalControlConstant visible.
            if (obj.GetType() == typeof(GasTurbine) || obj.GetType() == typeof(SteamTurbine))
            {
                string[] toBeRemoved =
                {
                    "PolePairs",
                    "TorqueCurveMethod",
                    "KnucklePoint",
                    "Qmax",
                    "MaxResultantVibrationAmplitude",
                    "MaxVibratoryInertiaTorque"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // A Generator keeps PolePairs and the Max limit values. It loses the reference-mass
            // flag and the torque-curve, filter and Qmax fields.
            if (obj.GetType() == typeof(Generator))
            {
                string[] toBeRemoved =
                {
                    "IsReferenceMass",
                    "TorqueCurveMethod",
                    "TorqueCurvePath",
                    "KnucklePoint",
                    "DigitalControlConstant",
                    "FilterTimeConstant",
                    "Qmax"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
                // Unlike ElectricMotor, ExcitationType and ConstExcitationFrequency are not added
                // here, only the order number and the order/amplitude pairs.
                string[] toBeAdded =
                {
                    "ExcitationOrderNumber",
                    "OrderOne",
                    "TorqueAmplitudeOne",
                    "OrderTwo",
                    "TorqueAmplitudeTwo",
                    "OrderThree",
                    "TorqueAmplitudeThree",
                    "OrderFour",
                    "TorqueAmplitudeFour"

                };
                foreach (var prop in toBeAdded)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // A Propeller loses AbsDamping and the torque-curve fields but keeps Qmax, PowerMCR
            // and SpeedMCR.
            if (obj.GetType() == typeof(Propeller))
            {
                string[] toBeRemoved =
                {
                    "PolePairs",
                    "AbsDamping",
                    "TorqueCurveMethod",
                    "TorqueCurvePath",
                    "KnucklePoint",
                    "DigitalControlConstant",
                    "MaxResultantVibrationAmplitude",
                    "MaxVibratoryInertiaTorque"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
                // KnucklePoint appears here as well as in the removal list above. Additions run
                // after removals, so it ends up in ret. SpeedBollardCondition is added only on
                // this branch.
                string[] toBeAdded =
                {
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
                    "SpeedBollardCondition",
                    "FirstOrderTorqueAmplitude",
                    "SecondOrderTorqueAmplitude",
                    "ConsiderPhaseAngle",
                    "PhaseAngle"
                };
                foreach (var prop in toBeAdded)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
            // A plain Inertia loses IsReferenceMass, PowerMCR, SpeedMCR and all torque-curve and
            // limit fields.
            if (obj.GetType() == typeof(Inertia))
            {
                string[] toBeRemoved =
                {
                    "IsReferenceMass",
                    "PolePairs",
                    "PowerMCR",
                    "SpeedMCR",
                    "TorqueCurveMethod",
                    "TorqueCurvePath",
                    "KnucklePoint",
                    "DigitalControlConstant",
                    "Qmax",
                    "MaxResultantVibrationAmplitude",
                    "MaxVibratoryInertiaTorque"
                };
                foreach (var prop in toBeRemoved)
                {
                    PropertyGridUtilities.RemoveProperty(inertiaDescriptorCollection, ret, prop);
                }
                // A plain Inertia receives the same cylinder index and firing-angle fields as a
                // Cylinder.
                string[] toBeAdded =
                {
                    "CylinderIndex",
                    "FiringAngleBankA",
                    "FiringAngleBankB"

                };
                foreach (var prop in toBeAdded)
                {
                    PropertyGridUtilities.AddProperty(inertiaDescriptorCollection, ret, prop);
                }
            }
        }
    }
}
