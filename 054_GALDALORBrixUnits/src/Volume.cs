#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Length" />^3 = <c>[L^3]</c>, Base Unit: <c>Cubic Meter (m^3)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<Volume>)), BaseUnit("m^3"), DerivedQuantity(0, 3, 0)]
  public class Volume : Quantity<Volume> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Volume</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Meter (m^3)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("m^3")] public static readonly Volume MeterCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Millimeter (mm^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("mm^3")] public static readonly Volume MillimeterCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Decimeter (dm^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("dm^3")] public static readonly Volume DecimeterCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Liter (L)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("L")] public static readonly Volume Liter;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Foot (ft^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("ft^3")] public static readonly Volume FootCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Inch (in^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("in^3")] public static readonly Volume InchCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Gallon (gal)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("gal")] public static readonly Volume Gallon;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Volume InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Volume DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Divides <see cref="Volume" /> by <see cref="Area" /> producing a <see cref="Length" /></para>
    /// </summary>
    /// <param name="v">The numerator</param>
    /// <param name="a">The denominator</param>
    public static Length operator /(Volume v, Area a) {
      // Both amounts are already in base units (m^3 and m^2), so a plain ratio gives meters. For
      // example, 6 m^3 / 2 m^2 = 3 m. A zero area follows double rules and yields infinity or NaN
      // rather than an exception.
      return v.Amount/a.Amount*Length.Meter;
    }

    /// <summary>
    ///   <para>Divides <see cref="Volume" /> by <see cref="Length" /> producing a <see cref="Area" /></para>
    /// </summary>
    /// <param name="v">The numerator</param>
    /// <param name="l">The denominator</param>
    public static Area operator /(Volume v, Length l) {
      // The ratio of base amounts gives square meters. For example, 6 m^3 / 3 m = 2 m^2. A zero
      // length yields infinity or NaN.
      return v.Amount/l.Amount*Area.MeterSquared;
    }

    #endregion

    #region ctor

    /// <summary>
    /// All conversion factors are stated as cubic meters per named unit, and they are created
    /// before the defaults are set.
    /// </summary>
    static Volume() {
      #region intialization

      MeterCubed = new Volume(1d);
      MillimeterCubed = new Volume(1E-9);
      // Cubic decimeter and liter share the factor 1E-3, so either name parses to the same amount.
      DecimeterCubed = new Volume(1E-3d);
      Liter = new Volume(1E-3d);
      FootCubed = new Volume(0.02831685d);
      // One cubic inch is 0.0254^3 m^3, which rounds to 0.00001638706.
      InchCubed = new Volume(0.00001638706d);
      // This factor is roughly 4.546 liters per gallon. Amounts given in gal are scaled by it into
      // m^3.
      Gallon = new Volume(0.004546092d);

      #endregion

      #region setup

      InputUnit = MeterCubed;
      DisplayUnit = MeterCubed;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Volume() {}

    /// <summary>
    ///   <para>Initializes a new <c>Volume</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Volume(Double amount) : base(amount) {}

    #endregion
  }
}
