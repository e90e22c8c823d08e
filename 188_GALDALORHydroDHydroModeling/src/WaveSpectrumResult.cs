/*
 * One sample of a wave spectrum, pairing a wave period with its spectral density, used as the row
 * type for plots and data sources.
 */
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
namespace GALDALOR.HydroD.HydroModeling
{
    public class WaveSpectrumResult
    {
        public WaveSpectrumResult(Time wavePeriod, LengthSquaredTime waveSpectrumValue)
        {
            this.WavePeriod = wavePeriod;
            this.WaveSpectralDensity = waveSpectrumValue;
        }

        public Time WavePeriod { get; set; }

        public LengthSquaredTime WaveSpectralDensity { get; set; }
    }
}
