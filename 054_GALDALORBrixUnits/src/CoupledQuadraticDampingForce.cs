#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" />*<see cref="TimeSquared" /> = <c>[F][T^2]</c>, Base Unit: <c>Newton - Second^2 (N*s^2)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<CoupledQuadraticDampingForce>)), BaseUnit("N*s^2"), DerivedQuantity(1, 1, 0)]
  public class CoupledQuadraticDampingForce : Quantity<CoupledQuadraticDampingForce> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledQuadraticDampingForce</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton - Second^2 (N*s^2)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N*s^2")] public static readonly CoupledQuadraticDampingForce NewtonSecondSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton - Second^2 (kN*s^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*s^2")] public static readonly CoupledQuadraticDampingForce KilonewtonSecondSquared;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDampingForce InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledQuadraticDampingForce DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static CoupledQuadraticDampingForce() {
      #region intialization

      NewtonSecondSquared = new CoupledQuadraticDampingForce(1d);
      // A value of 1.5 kN*s^2 is stored as 1500 in the base unit N*s^2.
      KilonewtonSecondSquared = new CoupledQuadraticDampingForce(1000d);

      #endregion

      #region setup

      // Input and display default to N*s^2, the unit with factor 1.
      InputUnit = NewtonSecondSquared;
      DisplayUnit = NewtonSecondSquared;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledQuadraticDampingForce() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledQuadraticDampingForce</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledQuadraticDampingForce(Double amount) : base(amount) {}

    #endregion
  }
}
