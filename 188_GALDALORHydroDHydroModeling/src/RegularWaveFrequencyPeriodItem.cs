/*
 * Describes a regular wave given by its period or its frequency, on top of the shared height,
 * phase and direction. Only the period is stored. Frequency is computed as its reciprocal in
 * hertz, and setting Frequency stores 1/f seconds as the period and raises changes for both
 * properties.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;


namespace GALDALOR.HydroD.HydroModeling
{
    public class RegularWaveFrequencyPeriodItem : RegularWaveItem
    {
        #region fields

        // holder field for frequency property
        private Time period;

        #endregion

        #region constructor

        public RegularWaveFrequencyPeriodItem()
        { }

        public RegularWaveFrequencyPeriodItem(Time period, Frequency frequency, Length height, Length amplitude, Angle phase, Angle direction)
            : base(height, amplitude, phase, direction)
        {
            // Both setters write the same field, so the frequency argument decides the result: a
            // period of 10 s with a frequency of 0.2 Hz ends as a 5 s period.
            this.Period = period;
            this.Frequency = frequency;
        }

        #endregion

        #region public properties

        [Scriptable]
        [ValidNumber]
        [GreaterThanZero]
        [DataMember]
        public Frequency Frequency
        {
            get
            {
                // Converts the period to seconds before taking the reciprocal; for example, 8 s
                // reads as 0.125 Hz.
                return 1 / this.period.ConvertTo(Time.Second) * Frequency.Hertz;
            }
            set
            {
                // Converts to hertz before inverting, so a value given in other units still yields
                // seconds; for example, 0.5 Hz becomes 2 s.
                Time tempPeriod = 1 / value.ConvertTo(Frequency.Hertz) * Time.Second;

                // Passes Period's name because the field being written is period; Frequency is
                // then raised explicitly.
                if (this.SetValue(ref this.period, tempPeriod, nameof(this.Period)))
                {
                    this.RaisePropertyChanged(nameof(Frequency));
                    this.RaisePropertyChanged(nameof(Period));
                }
            }
        }

        [Scriptable]
        [ValidNumber]
        [GreaterThanZero]
        [DataMember]
        public Time Period
        {
            get
            {
                return this.period;
            }
            set
            {
                if (SetValue(ref this.period, value))
                {
                    // Frequency is derived from period, so it is raised whenever the period
                    // actually changes.
                    this.RaisePropertyChanged(nameof(Frequency));
                }
            }
        }

        #endregion
    }
}
