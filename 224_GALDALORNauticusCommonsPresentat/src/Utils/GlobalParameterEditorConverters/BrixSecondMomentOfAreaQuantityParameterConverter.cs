/*
 * Lets the parameter editor show and edit Brix second moment of area values through the
 * QuantityTypes quantity of the same name.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using GALDALOR.Brix.Units;

    using QuantityTypes;

    public class BrixSecondMomentOfAreaQuantityParameterConverter
        : BrixQuantityParameterConverter<GALDALOR.Brix.Units.SecondMomentOfArea, global::QuantityTypes.SecondMomentOfArea>
    {
        
    }
}
