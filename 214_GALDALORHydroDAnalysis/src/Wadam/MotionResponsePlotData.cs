using System;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
///     Represents a single row in a Motion Response plot table.
///     In this context, an amplitude is either a length, or an angle in radians
/// </summary>
public record MotionResponsePlotData : ResponsePlotData
{
    /// <summary>
    /// Each YAxisDataField property is one plottable translation or rotation column.
    /// </summary>
    [YAxisDataField]
    public Length Surge { get; init; }

    [YAxisDataField]
    public Length Sway { get; init; }

    [YAxisDataField]
    public Length Heave { get; init; }

    /// <summary>
    /// Rotations stay plain doubles in radians rather than Angle, so no unit conversion applies to
    /// them.
    /// </summary>
    [YAxisDataField]
    public double Roll { get; init; }

    [YAxisDataField]
    public double Pitch { get; init; }

    [YAxisDataField]
    public double Yaw { get; init; }

    /// <summary>
    /// Static factory method returning an instance of the object with assigned member fields
    /// </summary>
    /// <param name="amplitudes"></param>
    /// <param name="frequency"></param>
    /// <param name="period"></param>
    /// <param name="waveLength"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static MotionResponsePlotData Create(double[] amplitudes,
                                                Frequency frequency,
                                                Time period,
                                                Length waveLength,
                                                Angle direction)
    {
        // Needs at least six amplitudes ordered surge, sway, heave, roll, pitch, yaw; fewer throws
        // IndexOutOfRangeException.
        return new MotionResponsePlotData
               {
                   Direction = direction,
                   Frequency = frequency,
                   Period = period,
                   WaveLength = waveLength,
                   Surge = new Length( amplitudes[0] ),
                   Sway = new Length( amplitudes[1] ),
                   Heave = new Length( amplitudes[2] ),
                   Roll = amplitudes[3],
                   Pitch = amplitudes[4],
                   Yaw = amplitudes[5]
               };
    }

    /// <summary>
    /// For component index 0 - 5 returns corresponding data field
    /// </summary>
    /// <param name="componentIndex"></param>
    /// <returns></returns>
    public override double GetAmplitude(int componentIndex)
    {
        // Keeps the same index order as Create, so index 3 returns the roll value exactly as
        // given.
        return componentIndex switch
               {
                   0 => Surge.Value,
                   1 => Sway.Value,
                   2 => Heave.Value,
                   3 => Roll,
                   4 => Pitch,
                   5 => Yaw,
                   _ => throw new ArgumentOutOfRangeException( nameof( componentIndex ) )
               };
    }
    
    public override string ToString()
    {
        // Rotations print as bare numbers with no unit, while translations print through Length.
        return
            $"{nameof( Frequency )} = {Frequency}, " +
            $"{nameof( WaveLength )} = {WaveLength}, " +
            $"{nameof( Period )} = {Period}, " +
            $"Surge = {Surge}, " +
            $"Sway = {Sway}, " +
            $"Heave = {Heave}, " +
            $"Roll = {Roll}, " +
            $"Pitch = {Pitch}, " +
            $"Yaw = {Yaw}";
    }
    
}
