using GALDALOR.HydroD.HydroModeling;
using Angle = QuantityTypes.Angle;
using Frequency = QuantityTypes.Frequency;
using Length = QuantityTypes.Length;
using Time = QuantityTypes.Time;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Collects warnings across every Enrich call on one instance, so a new instance is needed for each
/// load.
/// </summary>
internal class WadamPlotDataConvertingEnricher(IFrequencyConverter frequencyConverter)
{
    private readonly List<string> _warnings = new();

    public List<string> Warnings => _warnings;

    public List<AddedMassPlotData> EnrichAddedMassMatrixResults(
        List<MatrixFrequencyRecord> matrixRecords) =>
        EnrichRecords(
            matrixRecords,
            (r, freq, period, waveLength) => new AddedMassPlotData(
                r.FirstDegreeOfFreedomIndex, r.SecondDegreeOfFreedomIndex, r.OriginalElementIndex,
                freq, period, waveLength, r.Value),
            false);

    public List<PotentialDampingPlotData> EnrichPotentialDampingMatrixResults(
        List<MatrixFrequencyRecord> matrixRecords) =>
        EnrichRecords(
            matrixRecords,
            (r, freq, period, waveLength) => new PotentialDampingPlotData(
                r.FirstDegreeOfFreedomIndex, r.SecondDegreeOfFreedomIndex, r.OriginalElementIndex,
                freq, period, waveLength, r.Value),
            false);

    public List<MotionResponsePlotData> EnrichMotionResponseRecords(List<ResponseFrequencyRecord> records) =>
        EnrichRecords(
            records,
            (r, freq, period, waveLength) => new MotionResponsePlotData(
                r.DirectionRadians, r.DegreeOfFreedomIndex, r.OriginalElementIndex,
                freq, period, waveLength, r.Value),
            true);

    public List<ForceResponsePlotData> EnrichForceResponseRecords(List<ResponseFrequencyRecord> records) =>
        EnrichRecords(
            records,
            (r, freq, period, waveLength) => new ForceResponsePlotData(
                r.DirectionRadians, r.DegreeOfFreedomIndex, r.OriginalElementIndex,
                freq, period, waveLength, r.Value),
            true);

    /// <summary>
    /// Converts angular frequency (rad/s) to <see cref="Frequency"/>.
    /// <para>
    /// <b>Edge case note:</b> Waves of infinite depth can technically have zero frequency, but
    /// <see cref="Frequency"/> raises an assertion error when values can be interpreted as zero.
    /// This is handled by using <see cref="Frequency.AlwaysValidMaximumZero"/> to avoid exceptions.
    /// </para>
    /// </summary>
    private static Frequency ToFrequency(double angularFrequency) =>
        Frequency.AlwaysValidMaximumZero(angularFrequency);

    private static Angle ToDirection(double directionRadians) =>
        Angle.FromRadians(directionRadians);

    private static Time ToPeriod(double periodSeconds) =>
        Time.FromSeconds(periodSeconds);

    private static Length ToWaveLength(double waveLengthMetres) =>
        Length.FromMetres(waveLengthMetres);

    /// <summary>
    /// Converts angular frequencies (rad/s) to period and wavelength.
    /// <para>
    /// <b>Edge case note:</b> Waves of infinite depth can technically have zero frequency, which
    /// corresponds to infinite period and wavelength. These values are guarded by checks for
    /// infinite depth to avoid exceptions.
    /// </para>
    /// </summary>
    private List<T> EnrichRecords<TRecord, T>(
        List<TRecord> records,
        Func<TRecord, Frequency, Time, Length, T> enrichedRecordFactory,
        bool allowInfiniteDepthFrequencies)
        where TRecord : IFrequencyRecord =>
        records.Select(r =>
        {
            // Computed before the depth checks so the error message in the factory catch can
            // report it.
            Frequency freq = ToFrequency(r.AngularFrequency);
            Time period;
            Length waveLength;

            // A negative depth skips the record and adds a warning instead of throwing, so one bad
            // record does not stop the whole load.
            if (r.WaterDepth < 0)
            {
                string errorMessage =
                    $"The water depth ({r.WaterDepth}) shouldn't be less than zero. Unable to convert element {r.OriginalElementIndex}.";
                Log.Error(errorMessage);
                _warnings.Add(errorMessage);
                // Default is null for the record types returned here; the final Where drops these
                // entries.
                return default;
            }

            // Only response records take this path; for matrix records a zero frequency goes to
            // the converter, and any exception there becomes a warning.
            if (allowInfiniteDepthFrequencies && r.AngularFrequency == 0 && double.IsInfinity(r.WaterDepth)) // Infinite depth with zero frequency.
            {
                period = Time.Infinite();
                waveLength = Length.Infinite();
            }
            else
            {
                try
                {
                    // Any converter exception, including one from a zero frequency, drops only
                    // this record.
                    period = ToPeriod(frequencyConverter.AngularFrequencyToPeriod(r.AngularFrequency));
                    waveLength = ToWaveLength(
                        frequencyConverter.AngularFrequencyToWaveLength(r.AngularFrequency, r.WaterDepth));
                }
                catch (Exception e)
                {
                    string errorMessage = $"{e.GetType().Name} occurred during frequency conversion: {e}";
                    Log.Error(errorMessage);
                    _warnings.Add(errorMessage);
                    return default;
                }
            }

            try
            {
                // Errors from the record factory are logged with frequency and period and the
                // record is dropped.
                return enrichedRecordFactory(r, freq, period, waveLength);
            }
            catch (Exception e)
            {
                string errorMessage =
                    $"Conversion error in input element coupling RAO element {r.OriginalElementIndex}, {nameof(freq)}: {freq.AngularSpeed} [rad/s]),  {nameof(period)}: {period.Seconds}";
                Log.Error(errorMessage);
                _warnings.Add(errorMessage);
                return default;
            }
        }).Where(r => r is not null).ToList()!;
}
