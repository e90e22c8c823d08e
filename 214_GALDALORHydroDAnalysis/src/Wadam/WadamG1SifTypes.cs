using GALDALOR.Sesam.Commons.IO.Hydro;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Represents motion or force data at a specific frequency/direction.
/// </summary>
public readonly record struct ResponseFrequencyRecord(
    double AngularFrequency, 
    double DirectionRadians, 
    double[] Amplitudes) : IFrequencyRecord;

/// <summary>
/// Represents added mass or potential damping matrices at a specific frequency.
/// </summary>
public readonly record struct MatrixFrequencyRecord(
    double AngularFrequency, 
    HydrodynamicMatrix Matrix) : IFrequencyRecord;

/// <summary>
/// Container spanning all extracted sections of the Wadam G1 file.
/// </summary>
public sealed class WadamG1SifAllResults
{
    /// <summary>
    /// Each list stays empty when its section is absent; a matching entry is then added to
    /// Warnings.
    /// </summary>
    public List<ResponseFrequencyRecord> MotionResponseRecords { get; } = [];
    public List<ResponseFrequencyRecord> ForceResponseRecords { get; } = [];
    public List<MatrixFrequencyRecord> AddedMassMatrixRecords { get; } = [];
    public List<MatrixFrequencyRecord> PotentialDampingMatrixRecords { get; } = [];
    /// <summary>
    /// Warnings collect missing sections instead of failing, so callers check it to tell empty
    /// results from a read error.
    /// </summary>
    public List<string> Warnings { get; } = [];

    /// <summary>
    /// Angular wave frequencies (rad/s) parsed from the G1 output run configuration.
    /// Not part of the G1 block format itself — populated by the caller after reading.
    /// Empty when no configuration was provided.
    /// </summary>
    public double[] WaveFrequencies { get; set; } = [];
}
