/*
 * Holds one time sample of vessel motion: three translations as lengths and three rotations as
 * angles.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

public class WasimResponseResults
{
    public Time Time { get; set; }
    public Length Heave { get; set; }
    public Length Sway { get; set; }
    public Length Surge { get; set; }
    public Angle Roll { get; set; }
    public Angle Pitch { get; set; }
    public Angle Yaw { get; set; }
    /// <summary>
    /// The wave elevation sits in the same sample and shares its Time.
    /// </summary>
    public Length WaveElevation { get; set; }
}
