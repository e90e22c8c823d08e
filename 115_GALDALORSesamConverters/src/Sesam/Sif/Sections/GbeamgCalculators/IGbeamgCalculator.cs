/*
 * Computes a Gbeamg value; section profiles hand one out through GetGbeamgCalculator.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Sections.GbeamgCalculators;

public interface IGbeamgCalculator
{
    Gbeamg CalculateGbeamg();
}
