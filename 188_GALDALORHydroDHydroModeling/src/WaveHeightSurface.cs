/*
 * Holds a grid of Length values whose rows follow a wave-period axis and whose columns follow a
 * wave-heading axis, each axis given by a first value, a step and a count. Changing a count
 * resizes the ObservableTable with the journal suspended. WavePeriods and WaveHeadings are rebuilt
 * on every read and linked to the table through dimension observers made in SetTableDimensions.
 * The heading count is capped by how many steps fit in one full turn. Validation rejects an empty
 * table or negative cells. GetWaveHeight wraps a heading into the axis range and bilinearly
 * interpolates a value between neighbouring cells.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Represents a 2D hydrodynamic wave surface with height values parameterized as a function of wave period and wave direction.
    /// </summary>
    [RequiredParent(typeof(Water))]
    public class WaveHeightSurface : Concept
    {
        /// <summary>
        /// This field is created lazily by the Items getter, so the table exists only once Items is
        /// first read.
        /// </summary>
        private ObservableTable<Length> items;
        private Time firstWavePeriod;
        private Time wavePeriodStep;
        private int? numberOfWavePeriods;
        private Angle firstWaveHeading;
        private Angle waveHeadingStep;
        private int? numberOfWaveHeadings;
        /// <summary>
        /// Each SetTableDimensions call on a non-null table adds two observers here, one per
        /// dimension.
        /// </summary>
        private readonly List<IDisposable> tableDimensionObservers = new List<IDisposable>();

        public WaveHeightSurface() { }

        public WaveHeightSurface(CompositeConcept parent, string name) : base(parent, name)
        {
            // Defaults are set on the fields, so no change handlers run: periods 2 to 21 s in 20
            // rows, headings −180° to 150° in 12 columns. SetTableDimensions then does nothing
            // yet, because items is still null.
            this.firstWavePeriod = 2 * Time.Second;
            this.wavePeriodStep = 1 * Time.Second;
            this.numberOfWavePeriods = 20;
            this.firstWaveHeading = -180 * Angle.Degree;
            this.waveHeadingStep = 30 * Angle.Degree;
            this.numberOfWaveHeadings = 12;
            this.SetTableDimensions();
        }

        [ValidNumber]
        [Scriptable(true)]
        [DataMember]
        public Time FirstWavePeriod
        {
            get => this.firstWavePeriod;
            set
            {
                // A negative value is ignored without error; zero is accepted.
                if (value.Value < 0)
                {
                    return;
                }

                if (this.SetValue(ref this.firstWavePeriod, value, nameof(this.FirstWavePeriod)))
                {
                    this.RaisePropertyChanged(nameof(this.WavePeriods));
                }
            }
        }

        [ValidNumber]
        [Scriptable(true)]
        [DataMember]
        public Time WavePeriodStep
        {
            get => this.wavePeriodStep;
            set
            {
                // A zero or negative step is ignored, so period indices in GetWaveHeight never
                // divide by zero through this setter.
                if (value.Value <= 0)
                {
                    return;
                }

                if (this.SetValue(ref this.wavePeriodStep, value, nameof(this.WavePeriodStep)))
                {
                    this.RaisePropertyChanged(nameof(this.WavePeriods));
                }
            }
        }

        [RequiredEx(LocalizationKeys.NumberOfWavePeriodsInvalid)]
        [ValidNumber(true, LocalizationKeys.NumberOfWavePeriodsInvalid)]
        [Scriptable(true)]
        [DataMember]
        public int? NumberOfWavePeriods
        {
            get => this.numberOfWavePeriods;
            set
            {
                // Non-positive counts are ignored; null passes through and is then flagged by
                // RequiredEx.
                if (value.HasValue && value <= 0)
                {
                    return;
                }

                // The old count is taken before SetValue overwrites the field, so the handler can
                // compare the two.
                var oldValue = this.numberOfWavePeriods;

                if (this.SetValue(ref this.numberOfWavePeriods, value, nameof(this.NumberOfWavePeriods)))
                {
                    // NB: It is very important that the transaction is suspended. During redo we first call
                    //     SetValue where the property is set. Next, we add the rows. However, click that constructs
                    //     a new transaction will cause the redo manager to break since we are already in a redo
                    //     transaction. Thus, we suspend here to make sure that none are started.
                    this.ExecuteWithUndoRedoSuspend(() => this.OnNumberOfWavePeriodsChanged(oldValue, value));
                }
            }
        }

        [ValidNumber]
        [Scriptable(true)]
        [DataMember]
        public Angle FirstWaveHeading
        {
            get => this.firstWaveHeading;
            set
            {
                if (this.SetValue(ref this.firstWaveHeading, value, nameof(this.FirstWaveHeading)))
                {
                    // Only the header texts depend on the first heading; the column count does not
                    // change.
                    this.RaisePropertyChanged(nameof(this.ColumnHeaderSource));
                }
            }
        }

        [ValidNumber]
        [Scriptable(true)]
        [DataMember]
        public Angle WaveHeadingStep
        {
            get => this.waveHeadingStep;
            set
            {
                if (value.Value <= 0)
                {
                    return;
                }

                if (this.SetValue(ref this.waveHeadingStep, value, nameof(this.WaveHeadingStep)))
                {
                    this.RaisePropertyChanged(nameof(this.ColumnHeaderSource));
                }
            }
        }

        [RequiredEx(LocalizationKeys.NumberOfWaveHeadingsInvalid)]
        [ValidNumber(true, LocalizationKeys.NumberOfWaveHeadingsInvalid)]
        [Scriptable(true)]
        [DataMember]
        public int? NumberOfWaveHeadings
        {
            get => this.numberOfWaveHeadings;
            set
            {
                var oldValue = this.numberOfWaveHeadings;

                if (value.HasValue && value <= 0)
                {
                    return;
                }

                // The count change and the column resize share one undo scope; Complete runs even
                // when SetValue reports no change.
                using (var scope = this.BeginUndoScope())
                {
                    if (this.SetValue(ref this.numberOfWaveHeadings, value, nameof(this.NumberOfWaveHeadings)))
                    {
                        // The handler receives counts already capped to one full turn; with a 30°
                        // step, requesting 15 gives WaveHeadingCount = min(13, 15) = 13.
                        this.OnNumberOfWaveHeadingsChanged(
                            oldValue.HasValue ? Math.Min(this.WaveHeadingCount(oldValue), oldValue.Value) : default(int?),
                            value.HasValue ? Math.Min(this.WaveHeadingCount(value), value.Value) : default(int?));
                    }
                    scope.Complete();
                }
            }
        }

        [ValidationMethod("ValidateWaveSurfaceHeightTable")]
        [DataMember]
        [Scriptable(true)]
        public ObservableTable<Length> Items
        {
            get
            {
                // The table starts at 0×0, and SetTableDimensions then links it to the current
                // period and heading collections.
                if (this.items == null)
                {
                    this.items = new ObservableTable<Length>(0, 0, this, nameof(this.Items));
                    this.SetTableDimensions();
                }
                return this.items;
            }
        }

        public ObservableCollection<Time> WavePeriods
        {
            get
            {
                // A new collection is built on every read; a null count makes the lifted
                // comparison false, so the list is empty. The defaults give 2, 3, … 21 s.
                var wavePeriods = new ObservableCollection<Time>();
                for (var i = 0; i < this.NumberOfWavePeriods; i++)
                {
                    wavePeriods.Add(this.FirstWavePeriod + (i * this.WavePeriodStep));
                }
                return wavePeriods;
            }
        }

        public ObservableCollection<Angle> WaveHeadings
        {
            get
            {
                var waveHeadings = new ObservableCollection<Angle>();
                // The number of headings goes through WaveHeadingCount: a null count yields one
                // heading, and positive counts yield at least one, so lastIdx below is not
                // negative.
                for (var i = 0; i < this.WaveHeadingCount(this.numberOfWaveHeadings); i++)
                {
                    waveHeadings.Add(this.FirstWaveHeading + (i * this.WaveHeadingStep));
                }

                // The last heading is clamped to within one turn of the first. For example, first
                // −180°, step 50° and count 9 would end at 220°, which is clamped to 180°.
                var lastIdx = waveHeadings.Count - 1;
                if (waveHeadings[lastIdx] > this.FirstWaveHeading + 360 * Angle.Degree)
                {
                    waveHeadings[lastIdx] = this.FirstWaveHeading + 360 * Angle.Degree;
                }

                if (waveHeadings[lastIdx] < this.FirstWaveHeading - 360 * Angle.Degree)
                {
                    waveHeadings[lastIdx] = this.FirstWaveHeading - 360 * Angle.Degree;
                }

                return waveHeadings;
            }
        }

        /// <summary>
        /// Steps are counted until their running sum reaches ±360°, and that count plus one is
        /// returned, capped at the requested count. A 30° step reaches 360° at idx 12, so the
        /// result is min(13, n). A step below 1e-7° returns the requested count at once, because
        /// such a step would keep the loop from ending.
        /// </summary>
        private int WaveHeadingCount(int? givenHeadingCount)
        {
            if (!givenHeadingCount.HasValue)
            {
                return 1;
            }

            var idx = 1;
            var angularStepInDegrees = this.WaveHeadingStep.ToDegrees();

            if (Math.Abs(angularStepInDegrees) < 1e-7)
            {
                return givenHeadingCount.Value;
            }

            var angleDegrees = idx * angularStepInDegrees;
            // The third test stops the loop when the sum is within 1e-7 of ±360°, so a sum that
            // lands exactly on a full turn is treated as one. The lower bound handles negative
            // steps.
            while (angleDegrees < 360.0 && angleDegrees > -360.0 && (Math.Abs(Math.Abs(angleDegrees) - 360.0) >  1e-7))
            {
                idx += 1;
                angleDegrees = idx * angularStepInDegrees;
            }

            return Math.Min(idx + 1, givenHeadingCount.Value);
        }

        private void OnNumberOfWavePeriodsChanged(int? oldValue, int? value)
        {
            // Nothing happens until services are initialized, for a null or non-positive count, or
            // when the count is unchanged.
            if (!this.AreServicesInitialized() || !value.HasValue || value <= 0 || oldValue == value)
            {
                return;
            }

            using (new JournalSuspensionScope(this.GetJournalService()))
            {
                // Rows are added or removed by the difference in count; going from 20 to 25 adds 5
                // rows.
                if (value > this.Items.RowCount)
                {
                    this.Items.AddRows(value.Value - this.Items.RowCount);
                }
                else
                {
                    this.Items.RemoveRows(this.Items.RowCount - value.Value);
                }
            }
            
            this.RaisePropertyChanged(nameof(this.Items));
            this.RaisePropertyChanged(nameof(this.WavePeriods));
        }

        private void OnNumberOfWaveHeadingsChanged(int? oldValue, int? value)
        {
            // During undo or redo the table is not resized here; only the headers are refreshed.
            if (this.GetUndoRedoService()?.IsInUndoScope == true || this.GetUndoRedoService()?.IsInRedoScope == true)
            {
                // NB: Since we cannot restore undo/redo in a meaningful manner due to using the dimension controller
                // we simply reconstruct the entire table and hope this brings us closer to the desired state.
                this.RaisePropertyChanged(nameof(this.ColumnHeaderSource));
                return;
            }

            // Outside undo and redo, the same guards apply as for period counts.
            if (!this.AreServicesInitialized() || !value.HasValue || value <= 0 || oldValue == value)
            {
                return;
            }

            using (new JournalSuspensionScope(this.GetJournalService()))
            {
                if (value > this.Items.ColumnCount)
                {
                    // Columns are added one at a time until ColumnCount reaches the target.
                    for (var i = this.Items.ColumnCount; i < value; i++)
                    {
                        this.Items.AddColumn();
                    }
                }
                else
                {
                    // Columns are removed from the last index backward, so left columns keep their
                    // data; going from 12 to 10 removes index 11, then index 10.
                    for (var i = this.Items.ColumnCount; i > value; i--)
                    {
                        this.Items.RemoveColumnAt(i - 1);
                    }
                }

                this.RaisePropertyChanged(nameof(this.Items));
                this.RaisePropertyChanged(nameof(this.WaveHeadings));
                // Raising this makes the validation state of NumberOfWaveHeadings refresh after
                // the resize.
                this.RaiseErrorsChanged(nameof(this.NumberOfWaveHeadings));
                this.RaisePropertyChanged(nameof(this.ColumnHeaderSource));
            }
        }
        
        private void SetTableDimensions()
        {
            // The field is passed rather than Items, so this call never creates the table; a null
            // table is skipped.
            this.SetTableDimensions(this.items, this.WavePeriods, this.WaveHeadings);
        }

        private void SetTableDimensions<T, T1, T2>(ObservableTable<T> table, ObservableCollection<T1> rowList, ObservableCollection<T2> columnList) where T : new()
        {
            if (table == null)
            {
                return;
            }

            this.tableDimensionObservers.Add(new ObservableTableDimension<T1, T>(rowList, table, DimensionType.Rows, this));
            this.tableDimensionObservers.Add(new ObservableTableDimension<T2, T>(columnList, table, DimensionType.Columns, this));
        }
        
        #region Validation
        public ValidationResult ValidateWaveSurfaceHeightTable(string propertyName, object value)
        {
            // The value is cast directly, so it must be an ObservableTable<Length>.
            var items = (ObservableTable<Length>) value;
            if (IsEmpty(items))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.Empty, "No wave heights defined.");
            }

            if (NegativeWaveHeightSpecified(items))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.NegativeWaveHeightSpecified, "Negative wave height is not allowed.");
            }

            return ValidationResult.Success;
        }

        private static bool IsEmpty(ObservableTable<Length> items)
        {
            // Only the first row is checked for cells: a table with no rows, or with an empty
            // first row, counts as empty.
            return !items.Any() || !items.First().Any();
        }

        private static bool NegativeWaveHeightSpecified(ObservableTable<Length> items)
        {
            for (var rIdx = 0; rIdx < items.RowCount; rIdx++)
            {
                for (var cIdx = 0; cIdx < items[rIdx].Count; cIdx++)
                {
                   // One negative cell is enough to fail validation; zero heights are allowed.
                   if (items[rIdx][cIdx].Value < 0)
                   {
                       return true;
                   }
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Returns null for an empty table; otherwise it blends the four surrounding cells.
        /// </summary>
        public Length? GetWaveHeight(Time period, Angle heading)
        {
            if (IsEmpty(this.Items))
            {
                return null;
            }

            // Index of the cell where the specified input parameter resides
            var minWavePeriodIndex = period < this.FirstWavePeriod
                ? -1
                : (period - this.FirstWavePeriod) / this.WavePeriodStep;
            // The heading is wrapped first, so headings from any turn map onto the same columns.
            var heading2 = this.RoundAngle(heading);
            // A heading past the last column but nearer first + 360° than the last heading uses
            // column 0. With the defaults, 170° is 20° from 150° but 10° from 180°, so it takes
            // the −180° column. A heading of 160° instead gets index 11.33.
            var minHeadingIndex = (heading2 > this.WaveHeadings.Last() && heading2 - this.WaveHeadings.Last() > this.FirstWaveHeading + 360 * Angle.Degree - heading2)
                ? -1
                : (heading2 - this.FirstWaveHeading) / this.WaveHeadingStep;

            // Maximum index to consider in interpolation scheme
            var maxWavePeriodIndex = (int)minWavePeriodIndex + 1;
            // The upper index is the lower one truncated plus one; for period 4.5 s with first 2 s
            // and step 1 s, the min index is 2.5 and the max is 3.
            var maxHeadingIndex = (int)minHeadingIndex + 1;

            // Safeguard against requested wave heading (e.g. both positive and negative) and period outside 
            // the range of the spectrum
            minWavePeriodIndex = Math.Max(0, Math.Min(minWavePeriodIndex, this.Items.RowCount - 1));
            // After clamping, out-of-range values collapse both indices onto an edge row. Period
            // −1 gives 0 and 0, and 30 s with 20 rows gives 19 and 19.
            maxWavePeriodIndex = Math.Max(0, Math.Min(maxWavePeriodIndex, this.Items.RowCount - 1));
            minHeadingIndex = Math.Max(0, Math.Min(minHeadingIndex, this.Items.ColumnCount - 1));
            maxHeadingIndex = Math.Max(0, Math.Min(maxHeadingIndex, this.Items.ColumnCount - 1));

            // Calculate interpolation norms
            var minWavePeriod = this.FirstWavePeriod + (int) minWavePeriodIndex * this.WavePeriodStep;
            var maxWavePeriod = this.FirstWavePeriod + maxWavePeriodIndex * this.WavePeriodStep;
            var minWaveHeading = this.FirstWaveHeading + (int) minHeadingIndex * this.WaveHeadingStep;
            var maxWaveHeading = this.FirstWaveHeading + maxHeadingIndex * this.WaveHeadingStep;
            // When both indices collapse the weight is 0, so the edge cell is returned unchanged.
            // In the 4.5 s example, minimum 4 s and maximum 5 s give xPrim = 0.5.
            var xPrim = maxWavePeriod == minWavePeriod ? 0 : (period - minWavePeriod) / (maxWavePeriod - minWavePeriod);
            var yPrim = maxWaveHeading == minWaveHeading ? 0 : (heading2 - minWaveHeading) / (maxWaveHeading - minWaveHeading);
            // Do bilinear interpolation (i.e. 2D linear interpolation)
            return
                ((1 - xPrim) * (1 - yPrim) * this.Items[(int) minWavePeriodIndex][(int) minHeadingIndex])          +
                (xPrim       * (1 - yPrim) * this.Items[maxWavePeriodIndex][(int) minHeadingIndex])          +
                ((1 - xPrim) * yPrim       * this.Items[(int) minWavePeriodIndex][maxHeadingIndex])          +
                (xPrim       * yPrim       * this.Items[maxWavePeriodIndex][maxHeadingIndex]);
        }

        /// <summary>
        /// Adds or subtracts 360° until the angle lies between the first heading and one turn above
        /// it; with first −180°, 200° becomes −160° and −190° becomes 170°.
        /// </summary>
        private Angle RoundAngle(Angle angle)
        {
            var newAngle = angle;
            while (newAngle.ConvertTo(Angle.Degree) < this.firstWaveHeading.ConvertTo(Angle.Degree))
            {
                newAngle = (newAngle.ConvertTo(Angle.Degree) + 360) * Angle.Degree;
            }

            while (newAngle.ConvertTo(Angle.Degree) > this.firstWaveHeading.ConvertTo(Angle.Degree) + 360)
            {
                newAngle = (newAngle.ConvertTo(Angle.Degree) - 360) * Angle.Degree;
            }

            return newAngle;
        }

        /// <summary>
        /// Without a workspace, an empty header list is returned.
        /// </summary>
        public ObservableCollection<string> ColumnHeaderSource
        {
            get
            {
                var workspace = this.GetWorkspace();
                if (workspace == null)
                {
                    return new ObservableCollection<string>();
                }

                var doubleFormatter = new DoubleFormatter(workspace.ShowScientificNotationGreaterThanOrEqualTo,
                    workspace.ShowScientificNotationLessThan, workspace.NumberOfDigits);
                // Each header is "H" followed by the heading, formatted using the workspace's
                // scientific-notation thresholds and digit count.
                return new ObservableCollection<string>(this.WaveHeadings.Select(h => "H" + FormatString(doubleFormatter, h)));
            }
        }
        
        private static string FormatString(DoubleFormatter doubleFormatter, IQuantity formatString)
        {
            // The invariant culture keeps header text independent of the user's locale.
            return FormatHelper.FormatJs(doubleFormatter, CultureInfo.InvariantCulture, UnitProvider.Default, formatString);
        }

        private enum LocalizationKeys
        {
            Empty,
            NegativeWaveHeightSpecified,

            NumberOfWavePeriodsInvalid,
            NumberOfWaveHeadingsInvalid
        }
    }
}
