/*
 * Lets the parameter editor edit Brix section modulus values, which are carried on the
 * QuantityTypes side as a volume quantity.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using GALDALOR.Brix.Units;

    using QuantityTypes;

    public class BrixSectionModulusQuantityParameterConverter : BrixQuantityParameterConverter<GALDALOR.Brix.Units.SectionModulus, global::QuantityTypes.Volume>
    {
    }
}
