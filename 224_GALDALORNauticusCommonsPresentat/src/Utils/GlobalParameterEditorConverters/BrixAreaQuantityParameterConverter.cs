/*
 * Lets the parameter editor show and edit Brix area values by converting them through the
 * QuantityTypes area quantity.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using GALDALOR.Brix.Units;

    using QuantityTypes;

    public class BrixAreaQuantityParameterConverter : BrixQuantityParameterConverter<GALDALOR.Brix.Units.Area, global::QuantityTypes.Area>
    {
        
    }
}
