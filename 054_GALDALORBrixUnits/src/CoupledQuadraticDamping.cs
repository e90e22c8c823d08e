#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Mass" /> = <c>[M]</c>, Base Unit: <c>Newton - Second^2/Meter (N*s^2/m)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<CoupledQuadraticDamping>)), BaseUnit("N*s^2/m"), DerivedQuantity(1, 0, 0)]
  public class CoupledQuadraticDamping : Quantity<CoupledQuadraticDamping> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledQuadraticDamping</c></para>
    ///   <para>The default input unit of this quantity</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton - Second^2/Meter (N*s^2/m)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>The default output unit of this quantity</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N*s^2/m")] public static readonly CoupledQuadraticDamping NewtonSecondSquaredPerMeter;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton - Second^2/Meter (kN*s^2/m)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*s^2/m")] public static readonly CoupledQuadraticDamping KilonewtonSecondSquaredPerMeter;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDamping InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDamping DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static CoupledQuadraticDamping() {
      #region intialization

      NewtonSecondSquaredPerMeter = new CoupledQuadraticDamping(1d);
      // The kilo unit scales by 1000. For example, 0.2 kN*s^2/m is stored as 200.
      KilonewtonSecondSquaredPerMeter = new CoupledQuadraticDamping(1000d);

      #endregion

      #region setup

      // Both defaults are the base unit, so stored and shown amounts match.
      InputUnit = NewtonSecondSquaredPerMeter;
      DisplayUnit = NewtonSecondSquaredPerMeter;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledQuadraticDamping() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledQuadraticDamping</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledQuadraticDamping(Double amount) : base(amount) {}

    #endregion
  }
}
