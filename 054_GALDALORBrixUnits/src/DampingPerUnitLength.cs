#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" />/<see cref="Frequency" />/<see cref="Area" /> = <c>[F][T][L^-2]</c>, Base Unit: <c>Newton Second per Square Meter (N*s/m^2)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("N*s/m^2"), TypeConverter(typeof (QuantityTypeConverter<DampingPerUnitLength>)), DerivedQuantity(1, -1, -1)]
  public class DampingPerUnitLength : Quantity<DampingPerUnitLength> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>DampingPerUnitLength</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton Second per Square Meter (N*s/m^2)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N*s/m^2")] public static readonly DampingPerUnitLength NewtonSecondPerMeterSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton Second per Square Meter (kN*s/m^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*s/m^2")] public static readonly DampingPerUnitLength KilonewtonSecondPerMeterSquared;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override DampingPerUnitLength InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override DampingPerUnitLength DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// The units must exist before the setup block reads them.
    /// </summary>
    static DampingPerUnitLength() {
      #region intialization

      NewtonSecondPerMeterSquared = new DampingPerUnitLength(1d);
      // One kN*s/m^2 is 1000 N*s/m^2, so 0.5 in kilo units is stored as 500.
      KilonewtonSecondPerMeterSquared = new DampingPerUnitLength(1000d);

      #endregion

      #region setup

      // Input and display default to the base unit, so unit-less values are taken as N*s/m^2.
      InputUnit = NewtonSecondPerMeterSquared;
      DisplayUnit = NewtonSecondPerMeterSquared;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public DampingPerUnitLength() {}

    /// <summary>
    ///   <para>Initializes a new <c>DampingPerUnitLength</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public DampingPerUnitLength(Double amount) : base(amount) {}

    #endregion
  }
}
