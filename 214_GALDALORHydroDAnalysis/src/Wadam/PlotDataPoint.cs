/*
 * Abstract base record holding the three x-axis values of a plot row (frequency, period and wave
 * length), each tagged XAxisDataField.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Represents a single data point in a plot table.
/// </summary>
public abstract record PlotDataPoint
{
    [XAxisDataField]
    public Frequency Frequency { get; init; }

    [XAxisDataField]
    public Time Period { get; init; }

    [XAxisDataField]
    public Length WaveLength { get; init; }

    /// <summary>
    /// Replaces the default record printing with just these three values, in declaration order.
    /// </summary>
    public override string ToString()
    {
        return
            $"{nameof( Frequency )} = {Frequency}, " +
            $"{nameof( Period )} = {Period}, " +
            $"{nameof( WaveLength )} = {WaveLength}";
    }
}
