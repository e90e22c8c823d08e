/*
 * Lets the parameter editor show and edit Brix volume values by converting them through the
 * QuantityTypes volume quantity.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using GALDALOR.Brix.Units;

    using QuantityTypes;

    public class BrixVolumeQuantityParameterConverter : BrixQuantityParameterConverter<GALDALOR.Brix.Units.Volume, global::QuantityTypes.Volume>
    {
        
    }
}
