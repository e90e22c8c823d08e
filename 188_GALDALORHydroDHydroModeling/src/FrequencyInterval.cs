using System;
using System.Linq;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
  /// <summary>
  /// Represents an interval of frequency.
  /// Includes from, to and step properties as
  /// well as methods for generating arrays
  /// of frequencies.
  /// </summary>
  public class FrequencyInterval : QuantityInterval<Frequency>
  {
    /// <summary>
    /// Constructs a new instance of <see cref="FrequencyInterval"/>.
    /// </summary>
    public FrequencyInterval()
    {
      // The default step is 0.1 rad/s expressed in hertz, since 0.1 / (2π) ≈ 0.0159 Hz.
      step = 0.1 / (2.0 * Math.PI) * Frequency.Hertz;
    }

    /// <summary>
    /// Constructs a new instance of <see cref="FrequencyInterval"/>.
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="step"></param>
    public FrequencyInterval(Frequency from, Frequency to, Frequency step) : base(from, to, step)
    {
    }

    /// <summary>
    /// Lower limit of <see cref="From"/>.
    /// </summary>
    public override Frequency FromLowerLimit
    {
      // Frequencies may start at zero but not below it.
      get { return new Frequency(0.0); }
    }
  }
}
