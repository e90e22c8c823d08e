/*
 * Contract for anything that can compute and return a GBEAMG record.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    public interface IGbeamgCalculator
    {
        GBEAMG CalculateGbeamg();
    }
}
