#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Mass" />/<see cref="Volume" /> = <c>[M][L^-3]</c>, Base Unit: <c>Kilogram per Cubic Meter (kg/m^3)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<MassDensity>)), BaseUnit("kg/m^3"), DerivedQuantity(1, -3, 0)]
  public class MassDensity : Quantity<MassDensity> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>MassDensity</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilogram per Cubic Meter (kg/m^3)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("kg/m^3")] public static readonly MassDensity KilogramPerMeterCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilogram per Cubic Decimeter (kg/dm^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kg/dm^3")] public static readonly MassDensity KilogramPerdmCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Pound per Cubic Foot (lb/ft^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("lb/ft^3")] public static readonly MassDensity PoundPerFootCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Pound per Cubic Inch (lb/in^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("lb/in^3")] public static readonly MassDensity PoundPerInchCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Pound per Gallon (lb/gal)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("lb/gal")] public static readonly MassDensity PoundPerGallon;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override MassDensity InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override MassDensity DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Multiplies <see cref="MassDensity" /> by <see cref="Volume" /> producing a <see cref="Mass" /></para>
    /// </summary>
    /// <param name="r">The left factor</param>
    /// <param name="v">The right factor</param>
    public static Mass operator *(MassDensity r, Volume v) {
      // Both amounts are in base units, so the product is in kilograms. For example, 1000 kg/m^3 *
      // 0.5 m^3 = 500 kg.
      return r.Amount*v.Amount*Mass.Kilogram;
    }

    #endregion

    #region ctor

    /// <summary>
    /// Factors are kg/m^3 per named unit, and they are created before the defaults are set.
    /// </summary>
    static MassDensity() {
      #region intialization

      KilogramPerMeterCubed = new MassDensity(1d);
      // One kg/dm^3 is 1000 kg/m^3, because one cubic decimeter is 1E-3 m^3.
      KilogramPerdmCubed = new MassDensity(1000d);
      // The factor is one pound divided by one cubic foot: 0.45359237 / 0.02831685, about 16.018.
      PoundPerFootCubed = new MassDensity(16.01846337396d);
      // The factor is one pound divided by one cubic inch, about 27680 kg/m^3.
      PoundPerInchCubed = new MassDensity(27679.9047102031d);
      PoundPerGallon = new MassDensity(99.7763287677d);

      #endregion

      #region setup

      // Input and display default to kg/m^3, the unit with factor 1.
      InputUnit = KilogramPerMeterCubed;
      DisplayUnit = KilogramPerMeterCubed;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public MassDensity() {}

    /// <summary>
    ///   <para>Initializes a new <c>MassDensity</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public MassDensity(Double amount) : base(amount) {}

    #endregion
  }
}
