using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Converts angular wave frequency to wavelength and period for a given water depth and gravity.
/// </summary>
public class WaveConverter : IFrequencyConverter
{
    public double Gravity
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get;
    }
    public double Depth
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get;
    }

    /// <summary>
    /// Gravity defaults to 9.81, so callers in other units must pass their own value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WaveConverter(double depth, double gravity = 9.81)
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public double AngularFrequencyToWaveLength(double angularFrequency)
    {
        return 0;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public double AngularFrequencyToPeriod(double angularFrequency)
    {
        return 0;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private double SolveWaveNumber(double omega)
    {
        return 0;
    }
}
