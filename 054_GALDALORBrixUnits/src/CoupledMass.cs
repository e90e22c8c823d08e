#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Mass" />*<see cref="Length" /> = <c>[M][L]</c>, Base Unit: <c>Kilogram Meter (kg*m)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("kg*m"), DerivedQuantity(1, 1, 0), TypeConverter(typeof (QuantityTypeConverter<CoupledMass>))]
  public class CoupledMass : Quantity<CoupledMass> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledMass</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilogram Meter (kg*m)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("kg*m")] public static readonly CoupledMass KilogramMeter;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledMass InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledMass DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// The single unit is created before it becomes the default.
    /// </summary>
    static CoupledMass() {
      #region intialization

      // kg*m is the base unit, so its factor is 1.
      KilogramMeter = new CoupledMass(1d);

      #endregion

      #region setup

      // Input and display both use kg*m, so amounts are not scaled.
      InputUnit = KilogramMeter;
      DisplayUnit = KilogramMeter;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledMass() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledMass</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledMass(Double amount) : base(amount) {}

    #endregion
  }
}
