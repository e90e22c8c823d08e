#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: 1/<see cref="Time" /> = <c>[T^-1]</c>, Base Unit: <c>Hertz (Hz)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<Frequency>)), BaseUnit("Hz"), DerivedQuantity(0, 0, -1)]
  public class Frequency : Quantity<Frequency> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Frequency</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Hertz (Hz)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("Hz")] public static readonly Frequency Hertz;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Vibration per Minute (vibs/min)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("vibs/min")] public static readonly Frequency VibrationPerMinute;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Frequency InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Frequency DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static Frequency() {
      #region intialization

      Hertz = new Frequency(1d);
      // The factor is 1/60, since one vibration per minute is one sixtieth of a hertz. An amount
      // of 600 vibs/min is stored as 10 Hz.
      VibrationPerMinute = new Frequency(0.016666666666666666d);

      #endregion

      #region setup

      // Input and display default to hertz.
      InputUnit = Hertz;
      DisplayUnit = Hertz;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Frequency() {}

    /// <summary>
    ///   <para>Initializes a new <c>Frequency</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Frequency(Double amount) : base(amount) {}

    #endregion
  }
}
