#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" /> = <c>[F]</c>, Base Unit: <c>Newton (N)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("N"), DerivedQuantity(1, 1, -2), TypeConverter(typeof (QuantityTypeConverter<CoupledStiffness>))]
  public class CoupledStiffness : Quantity<CoupledStiffness> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledStiffness</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton (N)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N")] public static readonly CoupledStiffness Newton;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton (kN)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN")] public static readonly CoupledStiffness Kilonewton;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledStiffness InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledStiffness DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Implicitly converts <see cref="Force" /> to <see cref="CoupledStiffness" /></para>
    ///   <remarks>
    ///     <para>Two quantities which have the same base dimension will automatically cast</para>
    ///   </remarks>
    /// </summary>
    /// <param name="value">The value to convert</param>
    public static implicit operator CoupledStiffness(Force value) {
      // The amount is copied unchanged, because Force and this type both store newtons. For
      // example, 5 N of force becomes 5 N here.
      return new CoupledStiffness(value.Amount);
    }

    #endregion

    #region ctor

    /// <summary>
    /// Factors are newtons per named unit, and they are created before the defaults are set.
    /// </summary>
    static CoupledStiffness() {
      #region intialization

      Newton = new CoupledStiffness(1d);
      // A value entered as 2 kN is stored as 2000.
      Kilonewton = new CoupledStiffness(1000d);

      #endregion

      #region setup

      // Input and display default to newtons. Kilonewtons are used only when named.
      InputUnit = Newton;
      DisplayUnit = Newton;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledStiffness() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledStiffness</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledStiffness(Double amount) : base(amount) {}

    #endregion
  }
}
