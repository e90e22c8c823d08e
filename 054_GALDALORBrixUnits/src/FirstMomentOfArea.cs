#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Volume" /> = <c>[L^3]</c>, Base Unit: <c>Cubic Meter (m^3)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(0, 3, 0), TypeConverter(typeof (QuantityTypeConverter<FirstMomentOfArea>)), BaseUnit("m^3")]
  public class FirstMomentOfArea : Quantity<FirstMomentOfArea> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>FirstMomentOfArea</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Meter (m^3)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("m^3")] public static readonly FirstMomentOfArea MeterCubed;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Cubic Foot (ft^3)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("ft^3")] public static readonly FirstMomentOfArea FootCubed;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override FirstMomentOfArea InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override FirstMomentOfArea DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Implicitly converts <see cref="Volume" /> to <see cref="FirstMomentOfArea" /></para>
    ///   <remarks>
    ///     <para>Two quantities which have the same base dimension will automatically cast</para>
    ///   </remarks>
    /// </summary>
    /// <param name="value">The value to convert</param>
    public static implicit operator FirstMomentOfArea(Volume value) {
      // The amount is copied unchanged. This is only valid because Volume and this type share m^3
      // as their base unit, so 2 m^3 of volume becomes 2 m^3 here.
      return new FirstMomentOfArea(value.Amount);
    }

    #endregion

    #region ctor

    /// <summary>
    /// Factors are amounts in m^3 per one named unit, and they are set before the defaults that
    /// reference them.
    /// </summary>
    static FirstMomentOfArea() {
      #region intialization

      MeterCubed = new FirstMomentOfArea(1d);
      // One cubic foot is 0.3048^3 m^3, which rounds to 0.02831685. An amount of 10 ft^3 is stored
      // as 0.2831685.
      FootCubed = new FirstMomentOfArea(0.02831685d);

      #endregion

      #region setup

      // Input and display are both cubic meters, so the cubic foot applies only when a caller
      // chooses it explicitly.
      InputUnit = MeterCubed;
      DisplayUnit = MeterCubed;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public FirstMomentOfArea() {}

    /// <summary>
    ///   <para>Initializes a new <c>FirstMomentOfArea</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public FirstMomentOfArea(Double amount) : base(amount) {}

    #endregion
  }
}
