/*
 * Configures the generic quantity parameter converter for areas: square metres as the internal
 * unit and a minimum value of zero, for this converter type only.
 */
using System.Windows;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class AreaParameterConverter : QuantityParameterConverter<Area>
    {
        static AreaParameterConverter()
        {
            InternalUnitProperty.OverrideMetadata(typeof (AreaParameterConverter), new PropertyMetadata(Area.SquareMetre));
            MinValueProperty.OverrideMetadata(typeof (AreaParameterConverter), new PropertyMetadata((double) 0));
        }
    }
}
