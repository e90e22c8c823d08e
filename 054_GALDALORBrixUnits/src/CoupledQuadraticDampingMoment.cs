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
  [Serializable, DerivedQuantity(1, 0, 0), BaseUnit("N*s^2/m"), TypeConverter(typeof (QuantityTypeConverter<CoupledQuadraticDampingMoment>))]
  public class CoupledQuadraticDampingMoment : Quantity<CoupledQuadraticDampingMoment> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledQuadraticDampingMoment</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton - Second^2/Meter (N*s^2/m)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N*s^2/m")] public static readonly CoupledQuadraticDampingMoment NewtonSecondSquaredPerMeter;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton - Second^2/Meter (kN*s^2/m)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*s^2/m")] public static readonly CoupledQuadraticDampingMoment KilonewtonSecondSquaredPerMeter;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDampingMoment InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDampingMoment DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Two quantities which have the same base dimension will automatically cast</para>
    /// </summary>
    /// <param name="value">The value to convert</param>
    public static implicit operator CoupledQuadraticDampingMoment(CoupledQuadraticDamping value) {
      // The amount is copied unchanged, because both types store N*s^2/m. For example, 3 units of
      // the damping type become 3 here.
      return new CoupledQuadraticDampingMoment(value.Amount);
    }

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static CoupledQuadraticDampingMoment() {
      #region intialization

      NewtonSecondSquaredPerMeter = new CoupledQuadraticDampingMoment(1d);
      // The kilo unit is 1000 times the base. For example, 2 kN*s^2/m is stored as 2000.
      KilonewtonSecondSquaredPerMeter = new CoupledQuadraticDampingMoment(1000d);

      #endregion

      #region setup

      // Both defaults are the base unit, so no conversion happens on input or display unless they
      // are changed.
      InputUnit = NewtonSecondSquaredPerMeter;
      DisplayUnit = NewtonSecondSquaredPerMeter;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledQuadraticDampingMoment() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledQuadraticDampingMoment</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledQuadraticDampingMoment(Double amount) : base(amount) {}

    #endregion
  }
}
