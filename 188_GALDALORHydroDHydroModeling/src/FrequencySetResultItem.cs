namespace GALDALOR.HydroD.HydroModeling
{
    using QuantityTypes;

    /// <summary>
    /// Frequency set result item.
    /// </summary>
    public record FrequencySetResultItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencySetResultItem"/> class.
        /// </summary>
        public FrequencySetResultItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencySetResultItem"/> class.
        /// </summary>
        /// <param name="frequency">Frequency.</param>
        /// <param name="period">Period.</param>
        /// <param name="waveLength">WaveLength.</param>
        public FrequencySetResultItem(Frequency frequency, Time period, Length waveLength)
        {
            // The three values are stored as given. This constructor does not check that they
            // match each other.
            this.Frequency = frequency;
            this.Period = period;
            this.WaveLength = waveLength;
        }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        public Frequency Frequency { get; init; }

        /// <summary>
        /// Gets the period.
        /// </summary>
        public Time Period { get; init; }

        /// <summary>
        /// Gets the wave length.
        /// </summary>
        public Length WaveLength { get; init; }
    }
}
