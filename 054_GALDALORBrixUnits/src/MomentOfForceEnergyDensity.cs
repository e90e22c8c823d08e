#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: ((<see cref="Force" />*<see cref="Length" />)^2)/<see cref="Frequency" /> = <c>[F^2][L^2][T]</c>, Base Unit: <c>Newton Squared - Meter Squared - Second (N^2*m^2*s)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(2, 4, -3), TypeConverter(typeof (QuantityTypeConverter<MomentOfForceEnergyDensity>)), BaseUnit("N^2*m^2*s")]
  public class MomentOfForceEnergyDensity : Quantity<MomentOfForceEnergyDensity> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>MomentOfForceEnergyDensity</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton Squared - Meter Squared - Second (N^2*m^2*s)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N^2*m^2*s")] public static readonly MomentOfForceEnergyDensity NewtonSquaredMeterSquaredSecond;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override MomentOfForceEnergyDensity InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override MomentOfForceEnergyDensity DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// The single unit is created before it becomes the default.
    /// </summary>
    static MomentOfForceEnergyDensity() {
      #region intialization

      // N^2*m^2*s is the base unit, so its factor is 1.
      NewtonSquaredMeterSquaredSecond = new MomentOfForceEnergyDensity(1d);

      #endregion

      #region setup

      // Input and display both use the base unit, so no conversion is applied.
      InputUnit = NewtonSquaredMeterSquaredSecond;
      DisplayUnit = NewtonSquaredMeterSquaredSecond;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public MomentOfForceEnergyDensity() {}

    /// <summary>
    ///   <para>Initializes a new <c>MomentOfForceEnergyDensity</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public MomentOfForceEnergyDensity(Double amount) : base(amount) {}

    #endregion
  }
}
