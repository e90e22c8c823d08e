namespace GALDALOR.HydroD.HydroModeling
{
    using QuantityTypes;
    using System;

    /// <summary>
    /// The FrequencySetResultItem factory.
    /// </summary>
    public static class FrequencySetResultItemFactory
    {
        /// <summary>
        /// This is standard gravity in m/s². Items built here always assume deep water, whatever
        /// depth the model uses.
        /// </summary>
        private const double Gravity = 9.80665d;

        /// <summary>
        /// Creates a FrequencySetResultItem from a Frequency.
        /// </summary>
        /// <param name="frequency">The wave frequency used to create the item.</param>
        /// <returns>The created <see cref="FrequencySetResultItem"/>.</returns>
        public static FrequencySetResultItem FromFrequency(Frequency frequency)
        {
            var hertz = frequency.ConvertTo(Frequency.Hertz);
            var period = (1.0 / hertz) * Time.Second;
            // This is the deep-water wave length L = g/(2π f²). For example, 0.1 Hz gives about
            // 156 m. A zero frequency gives infinity.
            var waveLength = (Gravity / (2 * Math.PI) / hertz / hertz) * Length.Metre;
            return new FrequencySetResultItem(frequency, period, waveLength);
        }

        /// <summary>
        /// Creates a FrequencySetResultItem from a wave period.
        /// </summary>
        /// <param name="period">The wave period used to create the item.</param>
        /// <returns>The created <see cref="FrequencySetResultItem"/>.</returns>
        public static FrequencySetResultItem FromPeriod(Time period)
        {
            // A zero period gives an infinite frequency and then a zero wave length.
            var frequency = (1.0 / period.ConvertTo(Time.Second)) * Frequency.Hertz;
            var hertz = frequency.ConvertTo(Frequency.Hertz);
            var waveLength = (Gravity / (2 * Math.PI) / hertz / hertz) * Length.Metre;
            return new FrequencySetResultItem(frequency, period, waveLength);
        }

        /// <summary>
        /// Creates a FrequencySetResultItem from a wave length.
        /// </summary>
        /// <param name="waveLength">The wave length used to create the item.</param>
        /// <returns>The created <see cref="FrequencySetResultItem"/>.</returns>
        public static FrequencySetResultItem FromWaveLength(Length waveLength)
        {
            var meters = waveLength.ConvertTo(Length.Metre);
            // This is the deep-water inverse f = sqrt(g/(2π L)). For example, 156 m gives about
            // 0.1 Hz.
            var frequency = Math.Sqrt(Gravity / (2 * Math.PI) / meters) * Frequency.Hertz;
            var period = (1.0 / frequency.ConvertTo(Frequency.Hertz)) * Time.Second;
            return new FrequencySetResultItem(frequency, period, waveLength);
        }
    }
}
