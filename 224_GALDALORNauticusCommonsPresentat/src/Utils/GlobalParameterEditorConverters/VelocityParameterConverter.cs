/*
 * Edits velocities stored in kilometres per hour. The minimum is set to 0, so negative entries are
 * clamped to 0 on the way back.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class VelocityParameterConverter : QuantityParameterConverter<Velocity>
    {
        static VelocityParameterConverter()
        {
            InternalUnitProperty.OverrideMetadata(typeof(VelocityParameterConverter), new PropertyMetadata(Velocity.KilometrePerHour));
            MinValueProperty.OverrideMetadata(typeof(VelocityParameterConverter), new PropertyMetadata((double)0));
        }
    }
}
