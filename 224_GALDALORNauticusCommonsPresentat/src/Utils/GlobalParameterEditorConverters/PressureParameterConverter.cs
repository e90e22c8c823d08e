/*
 * Pressure variant of the quantity converter: its static constructor sets the InternalUnit default
 * to pascals and the MinValue default to zero.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class PressureParameterConverter : QuantityParameterConverter<Pressure>
    {
        static PressureParameterConverter()
        {
            MinValueProperty.OverrideMetadata(typeof(PressureParameterConverter), new PropertyMetadata(0.0));
            InternalUnitProperty.OverrideMetadata(typeof(PressureParameterConverter), new PropertyMetadata(Pressure.Pascal));
        }
    }
}
