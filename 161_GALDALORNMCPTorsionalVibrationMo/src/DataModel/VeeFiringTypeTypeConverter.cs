namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System.Linq;

    /// <summary>
    /// Converter class to convert the VEE firing type
    /// </summary>
    public class VeeFiringTypeTypeConverter : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// Gets the Standard types from collection.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// TypeConverter.StandardValuesCollection.
        /// </returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The drop-down offers exactly the entries of Utility.VeeFiringType, in the same
            // order.
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(Utility.VeeFiringType);
        }

        /// <summary>
        /// Gets a value indicating whether restricting the input value to 
        /// selecting from in the drop-down list properties of a certain 
        /// type is exclusive.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// True if exclusive.
        /// </returns>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Exclusive, so the grid accepts only a listed entry and no free text.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether should show based on the context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// If true, should show.
        /// </returns>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The list is shown only for 4-stroke vee engines.
            var engine = context.Instance as DieselEngine;
            if (engine != null)
            {
                if (engine.EngineType == DieselType.Vee && engine.NumberOfStrokes == "4")
                {
                    return true;
                }

                // Side effect: every query for any other engine resets its firing type to the
                // first list entry, so the value cannot stay stale while the choice is hidden.
                engine.FiringType = Utility.VeeFiringType[0];
            }

            return false;
        }

        /// <summary>
        /// Validates the value input.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if valid.
        /// </returns>
        public static bool ValidateValue(string value)
        {
            // Exact, case-sensitive string match against the list; null gives false.
            return Utility.VeeFiringType.Contains(value);
        }

        /// <summary>
        /// Gets whether the value can be convert to a string.
        /// </summary>
        /// <param name="context">The context of calling.</param>
        /// <param name="sourceType">The sourceType.</param>
        /// <returns>True if the value can be convert.</returns>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            var engine = context.Instance as DieselEngine;
            // Same rule as GetStandardValuesSupported, so typed input and the drop-down are
            // enabled together.
            if (engine != null && engine.EngineType == DieselType.Vee && engine.NumberOfStrokes == "4")
            {
                return true;
            }

            return false;
        }
    }
}
