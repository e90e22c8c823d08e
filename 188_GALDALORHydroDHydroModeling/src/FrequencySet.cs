namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using QuantityTypes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A concept representing a set of frequencies.
    /// </summary>
    [RequiredParent(typeof(Water))]
    public class FrequencySet : Concept
    {
        private RelationalList<FrequencyInterval> waveFrequencyItems;

        private RelationalList<TimeInterval> wavePeriodItems;

        private RelationalList<LengthInterval> waveLengthItems;

        private FrequencySetType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencySet"/> class.
        /// </summary>
        public FrequencySet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencySet"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public FrequencySet(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Gets the wave frequency items.
        /// </summary>
        [Scriptable(true)]
        [VisibleBy(nameof(IsWaveFrequencyItemsEnabled), true)]
        [ValidationMethod(nameof(ValidateWaveFrequencyItems))]
        public RelationalList<FrequencyInterval> WaveFrequencyItems
        {
            get
            {
                // The list is created lazily on first read, and any change to it requests an
                // update of this set.
                RelationalListHelper.InitializeRelationalList(ref this.waveFrequencyItems, this, nameof(this.WaveFrequencyItems), (sender, args) => this.RequestUpdate());

                return this.waveFrequencyItems;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // This reads the field directly, so it relies on the base initialization having
            // created the period list through the property; if it has not, this line throws.
            this.wavePeriodItems.Add(new TimeInterval());
            // The default period range runs from 5 s to 30 s in 5 s steps, giving 5, 10, 15, 20,
            // 25 and 30 s.
            this.wavePeriodItems[0].To = 30 * Time.Second;
            this.wavePeriodItems[0].From = 5 * Time.Second;
            this.wavePeriodItems[0].Step = 5 * Time.Second;
        }

        /// <summary>
        /// Gets or sets the set type, which determines which
        /// collection of items is used to calculated the frequencies.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public FrequencySetType Type
        {
            get => this.type;
            set
            {
                // SetValue returns false when the value is unchanged, so no notifications are
                // raised in that case.
                if (!this.SetValue(ref this.type, value, PropertyChangedFlags.None, nameof(this.Type)))
                {
                    return;
                }

                // Switching the type changes which lists are visible and which distinct items
                // apply, so every dependent property is re-raised.
                this.RaisePropertyChanged(nameof(this.IsWaveFrequencyItemsEnabled));
                this.RaisePropertyChanged(nameof(this.IsWavePeriodItemsEnabled));
                this.RaisePropertyChanged(nameof(this.IsWaveLengthItemsEnabled));
                this.RaisePropertyChanged(nameof(this.WaveFrequencyItems));
                this.RaisePropertyChanged(nameof(this.WavePeriodItems));
                this.RaisePropertyChanged(nameof(this.WaveLengthItems));
                this.RaisePropertyChanged(nameof(this.DistinctFrequencyItems));
                this.RaisePropertyChanged(nameof(this.DistinctPeriodItems));
                this.RaisePropertyChanged(nameof(this.DistinctLengthItems));
            }
        }

        /// <summary>
        /// Gets the distinct wave frequency items.
        /// </summary>
        [VisibleBy(nameof(IsWaveFrequencyItemsEnabled), true)]
        public List<FrequencySetResultItem> DistinctFrequencyItems
        {
            get
            {
                var items = new List<FrequencySetResultItem>();
                foreach (var frequency in this.GenerateDistinctWaveFrequencies())
                {
                    items.Add(FrequencySetResultItemFactory.FromFrequency(frequency));
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the wave period items.
        /// </summary>
        [Scriptable(true)]
        [VisibleBy(nameof(IsWavePeriodItemsEnabled), true)]
        [ValidationMethod(nameof(ValidateWavePeriodItems))]
        public RelationalList<TimeInterval> WavePeriodItems
        {
            get
            {
                RelationalListHelper.InitializeRelationalList(ref this.wavePeriodItems, this, nameof(this.WavePeriodItems), (sender, args) => this.RequestUpdate());

                return this.wavePeriodItems;
            }
        }

        /// <summary>
        /// Gets the distinct wave period items.
        /// </summary>
        [VisibleBy(nameof(IsWavePeriodItemsEnabled), true)]
        public List<FrequencySetResultItem> DistinctPeriodItems
        {
            get
            {
                var items = new List<FrequencySetResultItem>();
                foreach (var period in this.GenerateDistinctWavePeriods())
                {
                    items.Add(FrequencySetResultItemFactory.FromPeriod(period));
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the wave length items.
        /// </summary>
        [Scriptable(true)]
        [VisibleBy(nameof(IsWaveLengthItemsEnabled), true)]
        [ValidationMethod(nameof(ValidateWaveLengthItems))]
        public RelationalList<LengthInterval> WaveLengthItems
        {
            get
            {
                RelationalListHelper.InitializeRelationalList(ref this.waveLengthItems, this, nameof(this.WaveLengthItems), (sender, args) => this.RequestUpdate());

                return this.waveLengthItems;
            }
        }

        /// <summary>
        /// Gets the distinct wave length items.
        /// </summary>
        [VisibleBy(nameof(IsWaveLengthItemsEnabled), true)]
        public List<FrequencySetResultItem> DistinctLengthItems
        {
            get
            {
                var items = new List<FrequencySetResultItem>();
                foreach (var waveLength in this.GenerateDistinctWaveLengths())
                {
                    items.Add(FrequencySetResultItemFactory.FromWaveLength(waveLength));
                }

                return items;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the wave frequency items are enabled.
        /// </summary>
        public bool IsWaveFrequencyItemsEnabled => this.Type == FrequencySetType.Frequency;

        /// <summary>
        /// Gets a value indicating whether the wave period items are enabled.
        /// </summary>
        public bool IsWavePeriodItemsEnabled => this.Type == FrequencySetType.Period;

        /// <summary>
        /// Gets a value indicating whether the wave length items are enabled.
        /// </summary>
        public bool IsWaveLengthItemsEnabled => this.Type == FrequencySetType.WaveLength;

        /// <summary>
        /// Gets a list of wave periods and lengths corresponding to all the discrete frequencies.
        /// </summary>
        [XmlIgnore]
        public List<FrequencySetResultItem> ResultSetItems
        {
            get
            {
                // There is no default arm, so an undefined enum value throws
                // SwitchExpressionException here instead of returning a list.
                return this.Type switch
                {
                    FrequencySetType.Frequency => this.DistinctFrequencyItems,
                    FrequencySetType.Period => this.DistinctPeriodItems,
                    FrequencySetType.WaveLength => this.DistinctLengthItems,
                };
            }
        }

        /// <summary>
        /// Validates the wave frequency items.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation result.</returns>
        private ValidationResult ValidateWaveFrequencyItems(string propertyName, object value)
        {
            // The frequency list is checked only when the type is Frequency. Hidden lists never
            // block validation.
            return this.ValidateItems<Frequency, FrequencyInterval>(value, this.IsWaveFrequencyItemsEnabled, LocalizationKeys.InvalidFrequencyIntervals);
        }

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <returns>The dependencies.</returns>
        protected override IEnumerable<object> GetDependencies()
        {
            // Items from all three lists are reported as dependencies, whichever type is active.
            foreach (var item in this.WavePeriodItems)
            {
                yield return item;
            }

            foreach (var item in this.WaveFrequencyItems)
            {
                yield return item;
            }

            foreach (var item in this.WaveLengthItems)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Validates the wave period items.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation result.</returns>
        private ValidationResult ValidateWavePeriodItems(string propertyName, object? value)
        {
            return this.ValidateItems<Time, TimeInterval>(value, this.IsWavePeriodItemsEnabled, LocalizationKeys.InvalidPeriodIntervals);
        }

        /// <summary>
        /// Validates the wave length items.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation result.</returns>
        private ValidationResult ValidateWaveLengthItems(string propertyName, object? value)
        {
            return this.ValidateItems<Length, LengthInterval>(value, this.IsWaveLengthItemsEnabled, LocalizationKeys.InvalidLengthIntervals);
        }

        private ValidationResult ValidateItems<TQ, TU>(object? value, bool isEnabled, LocalizationKeys localizationKey)
            where TQ : IQuantity
            where TU : QuantityInterval<TQ>
        {
            // A list that is not in use always passes validation.
            if (!isEnabled)
            {
                return ValidationResult.Success!;
            }

            // The cast assumes the validated value is the relational list of the matching interval
            // type.
            var items = (RelationalList<TU>)value;
            // An empty list in use is reported with the shared Empty key, not the type-specific
            // key.
            if (items.IsNullOrEmpty())
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.Empty);
            }

            foreach (var item in items)
            {
                // An item passes only when it has no errors and a nonzero step. A zero step fails
                // even if the item itself reports no errors.
                if ((item == null || !item.HasErrors()) && item!.Step.Value != 0)
                {
                    continue;
                }

                return this.CreateLocalizedValidationResult(localizationKey);
            }

            return ValidationResult.Success!;
        }

        /// <summary>
        /// Gets a list, lists with a from value higher than the to value,
        /// or a step size &lt;= 0 will be skipped, as they are not valid intervals.
        /// </summary>
        /// <param name="epsilon">The tolerance. Frequencies only has to differ by more than epsilon to be considered as two different frequencies.</param>
        /// <returns>
        /// A list of discrete frequencies where no two frequencies are within epsilon of each other. Resulting list is sorted in ascending order.
        /// </returns>
        public List<Frequency> GenerateDistinctWaveFrequencies(double epsilon = 1e-6)
        {
            var intervals = new List<Interval>();
            var unit = Frequency.Hertz;
            foreach (var item in this.WaveFrequencyItems)
            {
                // Intervals with errors are left out silently, so invalid rows never reach the
                // generator.
                if (item.HasErrors())
                {
                    continue;
                }

                // Every bound is converted to hertz first, so epsilon is measured in hertz.
                intervals.Add(new Interval(
                    item.From.ConvertTo(unit),
                    item.To.ConvertTo(unit),
                    item.Step.ConvertTo(unit)));
            }

            // The doubles are turned back into quantities in the same unit they were generated in.
            return Interval.GenerateDistinctValues(intervals, epsilon).Select(d => d * unit).ToList();
        }

        /// <summary>
        /// Gets a list, lists with a from value higher than the to value,
        /// or a step size &lt;= 0 will be skipped, as they are not valid intervals.
        /// </summary>
        /// <param name="epsilon">The tolerance. Periods only has to differ by more than epsilon to be considered as two different periods.</param>
        /// <returns>
        /// A list of discrete periods where no two periods are within epsilon of each other. Resulting list is sorted in ascending order.
        /// </returns>
        public List<Time> GenerateDistinctWavePeriods(double epsilon = 1e-6)
        {
            var intervals = new List<Interval>();
            var unit = Time.Second;
            foreach (var item in this.WavePeriodItems)
            {
                if (item.HasErrors())
                {
                    continue;
                }

                // Every bound is converted to seconds, so epsilon is measured in seconds.
                intervals.Add(new Interval(
                    item.From.ConvertTo(unit),
                    item.To.ConvertTo(unit),
                    item.Step.ConvertTo(unit)));
            }

            return Interval.GenerateDistinctValues(intervals, epsilon).Select(d => d * unit).ToList();
        }

        /// <summary>
        /// Gets a list, lists with a from value higher than the to value,
        /// or a step size &lt;= 0 will be skipped, as they are not valid intervals.
        /// </summary>
        /// <param name="epsilon">The tolerance. Lengths only has to differ by more than epsilon to be considered as two different lengths.</param>
        /// <returns>
        /// A list of discrete wave lengths where no two lengths are within epsilon of each other. Resulting list is sorted in ascending order.
        /// </returns>
        public List<Length> GenerateDistinctWaveLengths(double epsilon = 1e-6)
        {
            var intervals = new List<Interval>();
            var unit = Length.Metre;
            foreach (var item in this.WaveLengthItems)
            {
                if (item.HasErrors())
                {
                    continue;
                }

                // Every bound is converted to metres, so epsilon is measured in metres.
                intervals.Add(new Interval(
                    item.From.ConvertTo(unit),
                    item.To.ConvertTo(unit),
                    item.Step.ConvertTo(unit)));
            }

            return Interval.GenerateDistinctValues(intervals, epsilon).Select(d => d * unit).ToList();
        }

        /// <summary>
        /// Calculates the wave frequency corresponding to a wave length.
        /// </summary>
        /// <param name="waveLength">The wave length.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="gravity">The acceleration of gravity.</param>
        /// <returns>The wave frequency corresponding to the wave length.</returns>
        public static Frequency WaveLengthToWaveFrequency(
            Length waveLength,
            Length? depth,
            Acceleration? gravity)
        {
            // This is the wave number k = 2π/L. For example, L = 100 m gives k ≈ 0.0628 rad/m.
            var k = 2 * Math.PI / waveLength.ConvertTo(Length.Metre);
            // A null depth means infinite depth, where tanh(k·z) = 1 and the relation reduces to
            // ω² = g·k.
            var z = depth?.ConvertTo(Length.Metre) ?? double.PositiveInfinity;
            var g = gravity?.ConvertTo(Acceleration.MetrePerSecondSquared) ?? Acceleration.StandardGravity.ConvertTo(Acceleration.MetrePerSecondSquared);
            // This is the linear dispersion relation ω² = g·k·tanh(k·z). With k ≈ 0.0628 and deep
            // water, ω ≈ 0.785 rad/s.
            var w = Math.Sqrt(g * k * Math.Tanh(k * z));

            // The angular frequency is converted to ordinary frequency: ω = 0.785 rad/s gives
            // about 0.125 Hz.
            return w / (2 * Math.PI) * Frequency.Hertz;
        }

        /// <summary>
        /// Gets the distinct, sorted frequencies as a list.
        /// </summary>
        /// <param name="depth">The water depth.</param>
        /// <param name="gravity">The acceleration of gravity, uses standard value (9.80665 m/s^2) if null.</param>
        /// <param name="epsilon">The tolerance. Frequencies only has to differ by more than epsilon to be considered as two different frequencies.</param>
        /// <returns>The set of distinct frequencies in ascending order.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the frequency set type is unknown.</exception>
        public List<Frequency> GetDistinctFrequencies(
            Length? depth,
            Acceleration? gravity,
            double epsilon = 1e-6)
        {
            switch (this.Type)
            {
                case FrequencySetType.Period:
                {
                    var periods = this.GenerateDistinctWavePeriods(epsilon);
                    var frequencies = new List<Frequency>();
                    foreach (var period in periods)
                    {
                        var frequency = (1 / period.ConvertTo(Time.Second)) * Frequency.Hertz;
                        frequencies.Add(frequency);
                    }

                    // Inverting periods reverses their order, so the list is sorted again into
                    // ascending frequency.
                    return new List<Frequency>(frequencies.OrderBy(a => a.Value));
                }

                case FrequencySetType.WaveLength:
                {
                    var waveLengths = this.GenerateDistinctWaveLengths(epsilon);
                    var frequencies = new List<Frequency>();
                    foreach (var waveLength in waveLengths)
                    {
                        var frequency = WaveLengthToWaveFrequency(waveLength, depth, gravity);
                        frequencies.Add(frequency);
                    }

                    // Longer waves give lower frequencies, so the result is sorted again into
                    // ascending frequency.
                    return new List<Frequency>(frequencies.OrderBy(a => a.Value));
                }

                case FrequencySetType.Frequency:
                {
                    // This is the only branch that uses the caller's epsilon directly on
                    // frequencies, and depth and gravity are ignored.
                    return this.GenerateDistinctWaveFrequencies(epsilon);
                }

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets a <see cref="List{T}"/> of <see cref="double"/> with distinct values of Period [s], WaveLength
        /// [databaseLengthUnit] or AngularFrequency [(rad)/s], based on selected <see cref="Type"/>.
        /// </summary>
        /// <param name="databaseLengthUnit">The database length unit.</param>
        /// <returns>The distinct values in database units as a <see cref="List{T}"/> of <see cref="double"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The value of the property '<see cref="Type"/>' is none of the possible enummerations.</exception>
        public List<double> GetDistinctValuesInDatabaseUnits(Length databaseLengthUnit)
        {
            // The numbers returned differ in meaning by type: seconds for periods, the given unit
            // for wave lengths, and rad/s for frequencies.
            return this.Type switch
            {
                FrequencySetType.Period => this.GetPeriodsInDatabaseUnits(),
                FrequencySetType.WaveLength => this.GetWaveLengthsInDatabaseUnits(databaseLengthUnit),
                FrequencySetType.Frequency => this.GetAngularFrequenciesInDatabaseUnits(),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Gets a <see cref="List{T}"/> of <see cref="double"/> with distinct values of periods in database units [s].
        /// </summary>
        /// <returns>The distinct values as a <see cref="List{T}"/> of <see cref="double"/>.</returns>
        private List<double> GetPeriodsInDatabaseUnits()
        {
            var timeUnit = Time.Second;

            // The default epsilon is used here, not a caller-supplied one.
            var periods = this.GenerateDistinctWavePeriods();
            var frequencySetPeriods = periods
                .Select(p => p.ConvertTo(timeUnit))
                .ToList();

            return frequencySetPeriods;
        }

        /// <summary>
        /// Gets a <see cref="List{T}"/> of <see cref="double"/> with distinct values of wave lengths in database
        /// units.
        /// </summary>
        /// <param name="databaseLengthUnit">The database length unit.</param>
        /// <returns>The distinct values as a <see cref="List{T}"/> of <see cref="double"/>.</returns>
        private List<double> GetWaveLengthsInDatabaseUnits(Length databaseLengthUnit)
        {
            return this.GenerateDistinctWaveLengths()
                .Select(wl => wl.ConvertTo(databaseLengthUnit))
                .ToList();
        }

        /// <summary>
        /// Gets a <see cref="List{T}"/> of <see cref="double"/> with distinct values of angular frequencies in
        /// database units [(rad)/s].
        /// </summary>
        /// <returns>The distinct values as a <see cref="List{T}"/> of <see cref="double"/>.</returns>
        private List<double> GetAngularFrequenciesInDatabaseUnits()
        {
            // Hertz is multiplied by 2π to give rad/s. For example, 0.1 Hz gives about 0.628
            // rad/s.
            return this.GenerateDistinctWaveFrequencies()
                .Select(f => f.ConvertTo(Frequency.Hertz) * Math.PI * 2)
                .ToList();
        }

        private enum LocalizationKeys
        {
            Empty,
            InvalidFrequencyIntervals,
            InvalidPeriodIntervals,
            InvalidLengthIntervals
        }
    }
}
