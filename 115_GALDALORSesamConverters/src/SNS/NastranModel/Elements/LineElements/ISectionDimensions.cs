/*
 * Indexed access to section dimensions with a default value, zero if omitted.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    public interface ISectionDimensions
    {
        double GetDimOrDefault(int index, double defaultValue = 0);
        int NumberOfDimentions { get; }
    }
}
