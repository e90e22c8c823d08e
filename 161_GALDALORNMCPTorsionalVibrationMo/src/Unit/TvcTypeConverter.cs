/*
 * Property-grid converter that sends display conversion to TvcDataModelHelper by owning type,
 * property name and value, ignoring culture and target type. Unit suffixes come from the current
 * data model's unit system.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using GALDALOR.NMCP.Common.MVVM.Converters;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Unit
{
	public class TvcTypeConverter : UnitTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return TvcDataModelHelper.GetDisplayText(context.PropertyDescriptor.ComponentType, context.PropertyDescriptor.Name, value);
		}

		protected override string AppendUnitString(string text, ITypeDescriptorContext context)
		{
			// Adds a space and the registered unit name of the property's declared type. With no
			// current model the text is returned unchanged.
			if (TvcDataModel.Current != null)
			{
				var unitSystem = TvcDataModel.Current.UnitSystem;
				text += " " + unitSystem.GetUnitName(context.PropertyDescriptor.PropertyType);
			}
			return text;
		}
	}
}
