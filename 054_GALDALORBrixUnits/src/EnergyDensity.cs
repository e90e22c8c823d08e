#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Length" />^2/<see cref="Frequency" /> = <c>[L^2][T]</c>, Base Unit: <c>Square Meter - Second (m^2*s)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("m^2*s"), DerivedQuantity(0, 2, 1), TypeConverter(typeof (QuantityTypeConverter<EnergyDensity>))]
  public class EnergyDensity : Quantity<EnergyDensity> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>EnergyDensity</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Square Meter - Second (m^2*s)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("m^2*s")] public static readonly EnergyDensity MeterSquaredSecond;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override EnergyDensity InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override EnergyDensity DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// The only unit is the base unit. It is built before it is assigned as the default.
    /// </summary>
    static EnergyDensity() {
      #region intialization

      // m^2*s is the base unit, so its factor is 1.
      MeterSquaredSecond = new EnergyDensity(1d);

      #endregion

      #region setup

      // Input and display both use the base unit, so amounts pass through unscaled.
      InputUnit = MeterSquaredSecond;
      DisplayUnit = MeterSquaredSecond;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public EnergyDensity() {}

    /// <summary>
    ///   <para>Initializes a new <c>EnergyDensity</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public EnergyDensity(Double amount) : base(amount) {}

    #endregion
  }
}
