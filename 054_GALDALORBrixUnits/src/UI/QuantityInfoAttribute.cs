using System;

namespace GALDALOR.Brix.Units.UI
{
    /// <summary>
    /// Tells an editor how to show a quantity property: its display length unit, the array type of
    /// quantities it may be edited as, and a converter parameter (for example a step and a maximum,
    /// "0.1,1e3").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class QuantityInfoAttribute : Attribute
    {
        public QuantityInfoAttribute(LengthUnit displayUnit, Type quantityType)
        {
            DisplayUnit = displayUnit;
            QuantityType = quantityType;
        }

        public LengthUnit DisplayUnit { get; private set; }

        public Type QuantityType { get; private set; }

        public string ConverterParameter { get; set; }
    }
}
