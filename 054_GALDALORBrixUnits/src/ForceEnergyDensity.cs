#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: (<see cref="Force" />^2)/<see cref="Frequency" /> = <c>[F^2][T]</c>, Base Unit: <c>Newton Squared - Second (N^2*s)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(2, 2, -3), TypeConverter(typeof (QuantityTypeConverter<ForceEnergyDensity>)), BaseUnit("N^2*s")]
  public class ForceEnergyDensity : Quantity<ForceEnergyDensity> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>ForceEnergyDensity</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton Squared - Second (N^2*s)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N^2*s")] public static readonly ForceEnergyDensity NewtonSquaredSecond;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override ForceEnergyDensity InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override ForceEnergyDensity DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// Units are built first because the setup block assigns the defaults from them.
    /// </summary>
    static ForceEnergyDensity() {
      #region intialization

      // N^2*s is the base unit, so its factor is 1 and stored amounts are in this unit.
      NewtonSquaredSecond = new ForceEnergyDensity(1d);

      #endregion

      #region setup

      // This type has a single unit, so input and display cannot differ unless the defaults are
      // changed elsewhere.
      InputUnit = NewtonSquaredSecond;
      DisplayUnit = NewtonSquaredSecond;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public ForceEnergyDensity() {}

    /// <summary>
    ///   <para>Initializes a new <c>ForceEnergyDensity</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public ForceEnergyDensity(Double amount) : base(amount) {}

    #endregion
  }
}
