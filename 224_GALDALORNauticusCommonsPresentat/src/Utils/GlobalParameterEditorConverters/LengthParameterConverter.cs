/*
 * Length variant of the quantity converter: its static constructor sets the MinValue default to
 * zero and the InternalUnit default to metres, and subclasses may override these again.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class LengthParameterConverter : QuantityParameterConverter<Length>
    {
        static LengthParameterConverter()
        {
            MinValueProperty.OverrideMetadata(typeof(LengthParameterConverter), new PropertyMetadata(0.0));

            InternalUnitProperty.OverrideMetadata(typeof(LengthParameterConverter), new PropertyMetadata(QuantityTypes.Length.Metre));
        }
    }
}
