/*
 * Supplies TypeConverter classes that shape how model objects appear in a .NET property grid.
 * ComponentTypeConverter narrows the expandable child properties of a gear, elastic coupling or
 * damper to a fixed set of names. It does this whether one component or a list of selected
 * components is being edited, and it copies each name through PropertyGridUtilities.AddProperty.
 * CustomizeStringConverter turns string properties into closed drop-down lists. Each derived
 * converter fills that list from one Utility collection and exposes a static ValidateValue that
 * checks membership in the same collection. Two converters turn their list on or off from state: a
 * Propeller's IsSchwaneke check, or the CheckPassBSR flag of the first DieselEngine in the current
 * data model.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    /// <summary>
    /// Expandable converter that filters child properties only when the edited object is one of the
    /// three component types, or a list holding at least one of them.
    /// </summary>
    public class ComponentTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // A single selected Gear, ElasticCoupling or Damper goes straight to the filtered
            // path.
            if (context.Instance is Gear || context.Instance is ElasticCoupling || context.Instance is Damper)
            {
                return GetPropertiesImpl(context, value, attributes);
            }
            // With several objects selected, context.Instance is the list. OfType also matches
            // subclasses, so a list holding a derived gear, damper or coupling takes the filtered
            // path too.
            if (context.Instance is IList<IScriptableObject>)
            {
                IList<IScriptableObject> componentList = context.Instance as IList<IScriptableObject>;
                // Each flag is true as soon as one element has the type, not only when every
                // element does; for a list of one Gear and two other objects, isAllGearComponents
                // is true.
                bool isAllGearComponents = componentList.OfType<Gear>().Any();
                bool isAllDamperComponents = componentList.OfType<Damper>().Any();
                bool isAllElasticCouplingComponents = componentList.OfType<ElasticCoupling>().Any();
                if (isAllGearComponents || isAllDamperComponents || isAllElasticCouplingComponents)
                {
                    return GetPropertiesImpl(context, value, attributes);
                }
            }

            // Anything else, including an empty list, keeps the default expandable behaviour.
            return base.GetProperties(context, value, attributes);
        }

        /// <summary>
        /// Builds a fresh collection holding only the selected descriptors; if nothing matches, the
        /// property expands to nothing.
        /// </summary>
        private PropertyDescriptorCollection GetPropertiesImpl(ITypeDescriptorContext context, object obj, Attribute[] attributes)
        {
            // Descriptors are looked up on the runtime type of the property value, not on the
            // selected component, and serve as the source that names are copied from.
            PropertyDescriptorCollection groupPropertyDescriptorCollection = TypeDescriptor.GetProperties(obj.GetType(), attributes);

            PropertyDescriptorCollection ret = new PropertyDescriptorCollection(null);
            if (context.Instance is Gear || context.Instance is ElasticCoupling || context.Instance is Damper)
            {
                GetPropertyDescriptorCollection(obj, ret, groupPropertyDescriptorCollection);
                return ret;
            }

            if (context.Instance is IList<IScriptableObject>)
            {
                IList<IScriptableObject> componentList = context.Instance as IList<IScriptableObject>;
                // These checks compare exact types, unlike the OfType checks in GetProperties. A
                // list whose only matches are subclasses therefore reaches the final return with
                // an empty collection.
                bool isAllGearComponents = componentList.Any(q => q.GetType() == typeof(Gear));
                bool isAllElasticCouplingComponents = componentList.Any(q => q.GetType() == typeof(ElasticCoupling));
                bool isAllDamperComponents = componentList.Any(q => q.GetType() == typeof(Damper));
                Gear gear = componentList.OfType<Gear>().FirstOrDefault();
                ElasticCoupling elasticCoupling = componentList.OfType<ElasticCoupling>().FirstOrDefault();
                Damper damper = componentList.OfType<Damper>().FirstOrDefault();
                // One component decides the names: Gear first, then ElasticCoupling, then Damper.
                // For a list with a Damper and a Gear the Gear is used, so InertiaEffective is not
                // added.
                if (componentList.Count > 0 && (isAllGearComponents || isAllElasticCouplingComponents || isAllDamperComponents))
                {
                    if (gear != null)
                    {
                        GetPropertyDescriptorCollection(gear, ret, groupPropertyDescriptorCollection);
                    }
                    else if (elasticCoupling != null)
                    {
                        GetPropertyDescriptorCollection(elasticCoupling, ret, groupPropertyDescriptorCollection);
                    }
                    else if (damper != null)
                    {
                        GetPropertyDescriptorCollection(damper, ret, groupPropertyDescriptorCollection);
                    }

                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Hands each name to PropertyGridUtilities.AddProperty with the source and target
        /// collections, in array order. Only the exact types Gear, ElasticCoupling and Damper
        /// receive the common names; an instance of a derived type adds nothing.
        /// </summary>
        private static void GetPropertyDescriptorCollection(object obj, PropertyDescriptorCollection ret, PropertyDescriptorCollection groupPropertyDescriptorCollection)
        {
            string[] commonPropertyNameArr = new string[] { "Index", "Name", "Description", "Manufacturer", "RpmRatio", "TypeDesignation" };
            if (obj.GetType() == typeof(Gear) || obj.GetType() == typeof(ElasticCoupling) || obj.GetType() == typeof(Damper))
            {
                foreach (string item in commonPropertyNameArr)
                {
                    PropertyGridUtilities.AddProperty(groupPropertyDescriptorCollection, ret, item);
                }
            }

            // Dampers alone get InertiaEffective, added after the six common names.
            if (obj.GetType() == typeof(Damper))
            {
                PropertyGridUtilities.AddProperty(groupPropertyDescriptorCollection, ret, "InertiaEffective");
            }
        }
    }

    /// <summary>
    /// Base for closed string lists. Returning true for both supported and exclusive makes the
    /// property grid show a drop-down that accepts only the standard values each subclass supplies.
    /// </summary>
    public class CustomizeStringConverter : StringConverter
    {
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
    }

    public class ExcitationOrderNumberConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The drop-down shows the same Utility list that ValidateValue checks, so a value
            // picked in the grid always passes validation.
            return new StandardValuesCollection(Utility.ExcitationOrderNumber.ToArray());
        }

        /// <summary>
        /// Static membership test for callers outside the grid, using the collection's own
        /// Contains.
        /// </summary>
        public static bool ValidateValue(string value)
        {
            return Utility.ExcitationOrderNumber.Contains(value);
        }
    }

    public class DampingModelConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.DampingModel.ToArray());
        }

        public static bool ValidateValue(string value)
        {
            return Utility.DampingModel.Contains(value);
        }
    }

    /// <summary>
    /// Offers its list only when the edited object is a Propeller for which Utility.IsSchwaneke
    /// returns true; for any other instance both checks below return false.
    /// </summary>
    public class EntrainedWaterModelConverter : CustomizeStringConverter
    {
        /// <summary>
        /// Returning false for every source type, string included, means text typed into the grid
        /// cannot be converted unless the propeller passes the check.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Propeller component = context.Instance as Propeller;
            if (component != null && Utility.IsSchwaneke(component)) { return true; }
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Without support the grid shows no drop-down, so the list from GetStandardValues is
        /// offered only when the check passes.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            Propeller component = context.Instance as Propeller;
            if (component != null && Utility.IsSchwaneke(component)) { return true; }
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.EntrainedWaterModel.ToArray());
        }

        public static bool ValidateValue(string value)
        {
            return Utility.EntrainedWaterModel.Contains(value);
        }
    }

    public class CouplingTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Only the first two entries of Utility.CouplingType are offered, and that list must
            // hold at least two entries or the indexing throws. ValidateValue still accepts any
            // entry of the full list.
            return new StandardValuesCollection(
                new string[] { Utility.CouplingType[0], Utility.CouplingType[1] });
        }

        public static bool ValidateValue(string value)
        {
            return Utility.CouplingType.Contains(value);
        }
    }

    public class CouplingDampingTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The Utility collection is passed as it is, so it must be usable as the ICollection
            // that the StandardValuesCollection constructor takes.
            return new StandardValuesCollection(Utility.CouplingDampingType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.CouplingDampingType.Contains(value);
        }
    }

    public class CouplingOilSupplyTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.CouplingOilSupplyType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.CouplingOilSupplyType.Contains(value);
        }
    }

    public class CouplingDesignTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.CouplingDesignType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.CouplingDesignType.Contains(value);
        }
    }

    public class AcceptanceCriteriaMethodTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.AcceptanceCriteriaMethodType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.AcceptanceCriteriaMethodType.Contains(value);
        }
    }


    /// <summary>
    /// Reads AcceptanceCriteriaMethodWithoutIacs, a separate list from the one
    /// AcceptanceCriteriaMethodTypeConverter uses, so a value valid for one converter need not be
    /// valid for the other.
    /// </summary>
    public class AcceptanceCriteriaMethodConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.AcceptanceCriteriaMethodWithoutIacs);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.AcceptanceCriteriaMethodWithoutIacs.Contains(value);
        }
    }

    public class ShaftTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.ShaftType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.ShaftType.Contains(value);
        }
    }

    /// <summary>
    /// Like the other simple converters, both members read the same Utility list, so anything
    /// picked in the drop-down passes ValidateValue.
    /// </summary>
    public class DesignFeature1Or4Converter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.DesignFeature_1or4);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.DesignFeature_1or4.Contains(value);
        }
    }

    /// <summary>
    /// Reads its own list, DesignFeature_2, separate from the one used by
    /// DesignFeature1Or4Converter.
    /// </summary>
    public class DesignFeature2Converter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.DesignFeature_2);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.DesignFeature_2.Contains(value);
        }
    }

    /// <summary>
    /// Reads DesignFeature_3 in the same way; it shares no entries with the other design-feature
    /// lists unless Utility defines them so.
    /// </summary>
    public class DesignFeature3Converter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.DesignFeature_3);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.DesignFeature_3.Contains(value);
        }
    }

    public class PitchTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.PitchType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.PitchType.Contains(value);
        }
    }

    public class IceClassConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.IceClass);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.IceClass.Contains(value);
        }
    }

    public class ElectricMotorExcitationTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.ElectricMotorExcitationType);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.ElectricMotorExcitationType.Contains(value);
        }
    }

    public class ElectricMotorTorqueCurveMethodTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.ElectricMotorTorqueCurveMethod);
        }

        public static bool ValidateValue(string value)
        {
            return Utility.ElectricMotorTorqueCurveMethod.Contains(value);
        }
    }

    /// <summary>
    /// Gates its list on model state rather than on the edited object: both checks read the first
    /// DieselEngine in TvcDataModel.Current, whatever context is passed.
    /// </summary>
    public class TMRTypeConverter : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Utility.TMRValues.ToArray());
        }

        public static bool ValidateValue(string value)
        {
            return Utility.TMRValues.Contains(value);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // With no DieselEngine in the model, or with CheckPassBSR false, conversion from any
            // source type, string included, is refused.
            DieselEngine engine = TvcDataModel.Current.GetElements<DieselEngine>().FirstOrDefault() as DieselEngine;
            if (engine != null && engine.CheckPassBSR) { return true; }
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Same test as CanConvertFrom, so the drop-down and text conversion turn on and off
            // together. Changing CheckPassBSR changes what the grid offers the next time it
            // queries the converter.
            DieselEngine engine = TvcDataModel.Current.GetElements<DieselEngine>().FirstOrDefault() as DieselEngine;
            if (engine != null && engine.CheckPassBSR) { return true; }
            return false;
        }
    }
}
