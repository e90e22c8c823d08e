namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using System.Windows;

    using QuantityTypes;

    public class DensityParameterConverter : QuantityParameterConverter<Density>
    {
        static DensityParameterConverter()
        {
            // Override default unit property metadata with Density specific unit
            InternalUnitProperty.OverrideMetadata(typeof(DensityParameterConverter), new PropertyMetadata(Density.KilogramPerCubicMetre));

            // Override min value for all densities to 0
            MinValueProperty.OverrideMetadata(typeof(DensityParameterConverter), new PropertyMetadata(0.0));
        }
    }
}
