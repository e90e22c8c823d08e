/*
 * Edits volumes stored in cubic metres. The minimum is set to 0, so negative entries are clamped
 * to 0 when ToExpression runs. DisplayUnit keeps its inherited default.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class VolumeParameterConverter : QuantityParameterConverter<Volume>
    {
        static VolumeParameterConverter()
        {
            MinValueProperty.OverrideMetadata(typeof(VolumeParameterConverter), new PropertyMetadata((double)0));
            InternalUnitProperty.OverrideMetadata(typeof(VolumeParameterConverter),
                new PropertyMetadata(Volume.CubicMetre));
        }
    }
}
