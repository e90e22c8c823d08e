using System;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Represents a single row in a Force Response plot table.
/// In this context, an amplitude is either a force or a torque
/// </summary>
public record ForceResponsePlotData : ResponsePlotData
{
    /// <summary>
    /// Fields marked with YAxisDataField are the plottable amplitude columns of this row.
    /// </summary>
    [YAxisDataField]
    public Force Force1 { get; init; }

    [YAxisDataField]
    public Force Force2 { get; init; }

    [YAxisDataField]
    public Force Force3 { get; init; }
    
    /// <summary>
    /// Force4 to Force6 hold torques despite their names, matching amplitudes[3] to amplitudes[5].
    /// </summary>
    [YAxisDataField]
    public Torque Force4 { get; init; }
    
    [YAxisDataField]
    public Torque Force5 { get; init; }
    
    [YAxisDataField]
    public Torque Force6 { get; init; }

    /// <summary>
    /// Static factory method returning an instance of the object with assigned member fields
    /// </summary>
    /// <param name="amplitudes"></param>
    /// <param name="frequency"></param>
    /// <param name="period"></param>
    /// <param name="waveLength"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static ForceResponsePlotData Create(double[] amplitudes,
                                               Frequency frequency,
                                               Time period,
                                               Length waveLength,
                                               Angle direction)
    {
        // The array must hold at least six values in this order: three forces then three torques;
        // a shorter array throws IndexOutOfRangeException, extra values are ignored.
        return new ForceResponsePlotData
               {
                   Direction = direction,
                   Frequency = frequency,
                   Period = period,
                   WaveLength = waveLength,
                   Force1 = new Force( amplitudes[0] ),
                   Force2 = new Force( amplitudes[1] ),
                   Force3 = new Force( amplitudes[2] ),
                   Force4 = new Torque( amplitudes[3] ),
                   Force5 = new Torque( amplitudes[4] ),
                   Force6 = new Torque( amplitudes[5] )
               };
    }

    /// <summary>
    /// For component index 0 - 5 returns corresponding data field
    /// </summary>
    /// <param name="componentIndex"></param>
    /// <returns></returns>
    public override double GetAmplitude(int componentIndex)
    {
        // Index order matches Create, so GetAmplitude(i) returns the raw amplitudes[i] passed in;
        // any index outside 0 to 5 throws.
        return componentIndex switch
               {
                   0 => Force1.Value,
                   1 => Force2.Value,
                   2 => Force3.Value,
                   3 => Force4.Value,
                   4 => Force5.Value,
                   5 => Force6.Value,
                   _ => throw new ArgumentOutOfRangeException( nameof( componentIndex ) )
               };
    }

    /// <summary>
    /// Labels the six components as surge, sway, heave, roll, pitch and yaw, so Force4 to Force6
    /// are the moments about the three axes.
    /// </summary>
    public override string ToString()
    {
        // Direction is left out of the text, so rows that differ only in direction print alike.
        return
            $"{nameof( Frequency )} = {Frequency}, " +
            $"{nameof( WaveLength )} = {WaveLength}, " +
            $"{nameof( Period )} = {Period}, " +
            $"Surge = {Force1}, " +
            $"Sway = {Force2}, " +
            $"Heave = {Force3}, " +
            $"Roll = {Force4}, " +
            $"Pitch = {Force5}, " +
            $"Yaw = {Force6}";
    }
}
