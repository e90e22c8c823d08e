/*
 * Limits the sub-properties shown when a Propeller is expanded in a property grid to a fixed set
 * of names. Any other instance gets the default expandable listing from the base converter.
 */
using GALDALOR.NMCP.Common.Core;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class PropellerTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (context.Instance is Propeller)
            {
                // Descriptors are read from the Propeller type with the caller's attribute filter,
                // not from the value passed in.
                PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(typeof(Propeller), attributes);
                PropertyDescriptorCollection newDescriptors = new PropertyDescriptorCollection(null);
                // Only the eleven names passed below are copied into newDescriptors, so any other
                // Propeller property must be added here to appear.
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "Position");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "NumberOfBlades");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "MassInAir");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "RatedPower");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "DiameterHub");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "DiameterBlade");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "SkewType");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "PolarMassMomentOfInertia");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "DiametralMassMomentOfInertia");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "Masses");
                PropertyGridUtilities.AddProperty(descriptors, newDescriptors, "Name");

                return newDescriptors;
            }

            // Non-Propeller instances keep the unfiltered list.
            return base.GetProperties(context, value, attributes);
        }
    }
}
