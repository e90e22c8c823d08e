/*
 * Mass variant of the quantity converter: its static constructor sets the InternalUnit default to
 * kilograms and the RealDecimalPlaces default to 1.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class MassParameterConverter : QuantityParameterConverter<Mass>
    {
        static MassParameterConverter()
        {
            RealDecimalPlacesProperty.OverrideMetadata(typeof(MassParameterConverter), new PropertyMetadata(1u));
            InternalUnitProperty.OverrideMetadata(typeof(MassParameterConverter), new PropertyMetadata(Mass.Kilogram));
        }
    }
}
