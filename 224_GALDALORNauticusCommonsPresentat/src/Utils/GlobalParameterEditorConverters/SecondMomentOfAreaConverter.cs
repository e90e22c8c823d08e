/*
 * Edits second moments of area, using metre to the fourth as both the internal and the display
 * unit by default. The metadata overrides apply only to this class and leave other users of the
 * SecondMomentOfArea base untouched.
 */
using QuantityTypes;
using System.Windows;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class SecondMomentOfAreaConverter : QuantityParameterConverter<SecondMomentOfArea>
    {
        static SecondMomentOfAreaConverter()
        {
            InternalUnitProperty.OverrideMetadata(typeof(SecondMomentOfAreaConverter),
                new PropertyMetadata(SecondMomentOfArea.MetreToTheFourth));
            DisplayUnitProperty.OverrideMetadata(typeof(SecondMomentOfAreaConverter),
                new PropertyMetadata(SecondMomentOfArea.MetreToTheFourth));
        }
    }
}
