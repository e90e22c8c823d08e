#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" />/<see cref="Frequency" /> = <c>[F][T]</c>, Base Unit: <c>Newton - Second (N*s)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("N*s"), TypeConverter(typeof (QuantityTypeConverter<CoupledDamping>)), DerivedQuantity(1, 1, -1)]
  public class CoupledDamping : Quantity<CoupledDamping> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>CoupledDamping</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton - Second (N*s)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("N*s")] public static readonly CoupledDamping NewtonSecond;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton - Second (kN*s)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*s")] public static readonly CoupledDamping KilonewtonSecond;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override CoupledDamping InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override CoupledDamping DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static CoupledDamping() {
      #region intialization

      NewtonSecond = new CoupledDamping(1d);
      // A value of 3 kN*s is stored as 3000 N*s.
      KilonewtonSecond = new CoupledDamping(1000d);

      #endregion

      #region setup

      // Input and display default to N*s. The kilo unit applies only when named.
      InputUnit = NewtonSecond;
      DisplayUnit = NewtonSecond;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public CoupledDamping() {}

    /// <summary>
    ///   <para>Initializes a new <c>CoupledDamping</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public CoupledDamping(Double amount) : base(amount) {}

    #endregion
  }
}
