#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Length" />^2 = <c>[L^2]</c>, Base Unit: <c>Square Meter (m^2)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<Area>)), BaseUnit("m^2"), DerivedQuantity(0, 2, 0)]
  public class Area : Quantity<Area> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Area</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Meter (m^2)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("m^2")] public static readonly Area MeterSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Centimeter (cm^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("cm^2")] public static readonly Area CentimeterSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Millimeter (mm^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("mm^2")] public static readonly Area MillimeterSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Kilometer (km^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("km^2")] public static readonly Area KilometerSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Inch (in^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("in^2")] public static readonly Area InchSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Foot (ft^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("ft^2")] public static readonly Area FootSquared;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Area InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Area DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Divides <see cref="Area" /> by <see cref="Length" /> producing a <see cref="Length" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="l">The denominator</param>
    public static Length operator /(Area a, Length l) {
      return a.Amount/l.Amount*Length.Meter;
    }

    /// <summary>
    ///   <para>Divides <see cref="Area" /> by <see cref="Time" /> producing a <see cref="KinematicViscosity" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="t">The denominator</param>
    public static KinematicViscosity operator /(Area a, Time t) {
      // The ratio of base amounts gives m^2/s. For example, 6 m^2 / 2 s = 3 m^2/s. A zero time
      // yields infinity or NaN.
      return a.Amount/t.Amount*KinematicViscosity.MeterSquaredPerSecond;
    }

    #endregion

    #region ctor

    /// <summary>
    /// Factors are square meters per named unit, and they are created before the defaults are set.
    /// </summary>
    static Area() {
      #region intialization

      MeterSquared = new Area(1d);
      CentimeterSquared = new Area(0.0001d);
      MillimeterSquared = new Area(1E-6d);
      // One km^2 is 1000^2 m^2, so 2.5 km^2 is stored as 2,500,000.
      KilometerSquared = new Area(1000000d);
      // One square inch is exactly 0.0254^2 m^2 = 0.00064516.
      InchSquared = new Area(0.00064516d);
      // One square foot is exactly 0.3048^2 m^2 = 0.09290304.
      FootSquared = new Area(0.09290304d);

      #endregion

      #region setup

      // Input and display default to m^2. Other units apply only when a caller names them.
      InputUnit = MeterSquared;
      DisplayUnit = MeterSquared;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Area() {}

    /// <summary>
    ///   <para>Initializes a new <c>Area</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Area(Double amount) : base(amount) {}

    #endregion
  }
}
