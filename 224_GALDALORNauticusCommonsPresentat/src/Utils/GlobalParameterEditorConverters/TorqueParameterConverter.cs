/*
 * Edits torque values, using newton-metre as both the internal and the display unit by default.
 * The overrides apply to this class only.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class TorqueParameterConverter : QuantityParameterConverter<Torque>
    {
        static TorqueParameterConverter()
        {
            InternalUnitProperty.OverrideMetadata(typeof(TorqueParameterConverter), new PropertyMetadata(Torque.NewtonMetre));
            DisplayUnitProperty.OverrideMetadata(typeof(TorqueParameterConverter), new PropertyMetadata(Torque.NewtonMetre));
        }
    }
}
