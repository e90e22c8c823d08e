/*
 * Exposes a units record as conversion factors for length, force and temperature. The factory
 * builds it from either a bare id or a raw data array and forwards each to the matching Units base
 * constructor. The three properties only rename the base factors.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    public static class ModelUnitsFactory
    {
        public static IModelUnits Create(int id)
        {
            return new ModelUnits(id);
        }

        public static IModelUnits Create(double[] data)
        {
            return new ModelUnits(data);
        }
    }

    [DebuggerDisplay("Id = {Id}   LengthConversionFactor = {LengthConversionFactor}   ForceConversionFactor = {ForceConversionFactor}   TemperatureConversionFactor = {TemperatureConversionFactor}")]
    public class ModelUnits : Units, IModelUnits
    {
        public ModelUnits(int id) : base(id)
        {
        }

        public ModelUnits(double[] data) : base(data)
        {
        }

        public double LengthConversionFactor => Lenfac;

        public double ForceConversionFactor => Forfac;

        public double TemperatureConversionFactor => Tempfac;
    }
}
