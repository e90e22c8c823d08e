#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" />/<see cref="Area" />/<see cref="Angle" /> = <c>[F][L^-2][A^-1]</c>, Base Unit: <c>Pascal/Radian (Pa/rad)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(1, -1, -2), TypeConverter(typeof (QuantityTypeConverter<ForcePerUnitAreaPerAngle>)), BaseUnit("Pa/rad")]
  public class ForcePerUnitAreaPerAngle : Quantity<ForcePerUnitAreaPerAngle> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>ForcePerUnitAreaPerAngle</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Pascal/Radian (Pa/rad)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("Pa/rad")] public static readonly ForcePerUnitAreaPerAngle PascalPerRadian;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override ForcePerUnitAreaPerAngle InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override ForcePerUnitAreaPerAngle DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region ctor

    /// <summary>
    /// Unit instances must be created before the setup block, because InputUnit and DisplayUnit are
    /// assigned from them.
    /// </summary>
    static ForcePerUnitAreaPerAngle() {
      #region intialization

      // The factor is 1 because pascal per radian is the base unit. Every stored Amount is a
      // multiple of it.
      PascalPerRadian = new ForcePerUnitAreaPerAngle(1d);

      #endregion

      #region setup

      // Input and display both default to the base unit, so input and display values need no
      // scaling unless a caller changes these defaults.
      InputUnit = PascalPerRadian;
      DisplayUnit = PascalPerRadian;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public ForcePerUnitAreaPerAngle() {}

    /// <summary>
    ///   <para>Initializes a new <c>ForcePerUnitAreaPerAngle</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public ForcePerUnitAreaPerAngle(Double amount) : base(amount) {}

    #endregion
  }
}
