namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Editing converter for angles that only apply to vee engines; properties of line engines or
    /// of other objects are not convertible from text.
    /// </summary>
    internal sealed class VAngleTypeConverter : Unit.TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Do nothing if it is not a Dissel engine.
            var engine = context.Instance as DieselEngine;
            if (engine != null && engine.EngineType == DieselType.Vee)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Controls whether a phase angle can be typed in. It is locked when the model holds exactly
    /// one diesel engine, and for an engine that has any cylinder flagged as reference mass.
    /// </summary>
    internal sealed class PhaseAngleConverter : Unit.TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // With only one engine there is no other engine to phase against, so the angle is not
            // editable.
            if (TvcDataModel.Current.GetElements<DieselEngine>().Count == 1)
            {
                return false;
            }

            var engine = context.Instance as DieselEngine;
            if (engine != null)
            {
                // The boolean value is used to
                // allow editing the phase angle of cylider when we are editing a normal cylinder 
                // and still prevent when we change a reference mass. Dissel engine (not cylinder) contains all
                // operation on reference masses
                foreach (var item in engine.ListCylinder())
                {
                    if (item.IsReferenceMass)
                    {
                        return false;
                    }
                }
            }

            // Objects that are not diesel engines fall through here and stay editable.
            return true;
        }
    }

    /// <summary>
    /// Firing order is editable only for line engines; ConvertFrom keeps the entered text as a
    /// plain string.
    /// </summary>
    internal sealed class FiringOrderTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Do nothing if it is not a Dissel engine.
            var engine = context.Instance as DieselEngine;
            if (engine != null && engine.EngineType == DieselType.Inline)
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Throws on a null value; the grid is expected to pass the entered text.
            return value.ToString();
        }
    }

    /// <summary>
    /// Vee firing order is editable only for vee engines whose firing type is not the third entry
    /// of Utility.VeeFiringType.
    /// </summary>
    internal sealed class FiringOrderTypeVeeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Do nothing if it is not a Dissel engine.
            var engine = context.Instance as DieselEngine;
            if (engine != null && (engine.EngineType == DieselType.Vee && engine.FiringType != Utility.VeeFiringType[2]))
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return value.ToString();
        }
    }
}
