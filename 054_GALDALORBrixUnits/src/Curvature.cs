#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Angle" />/<see cref="Length" /> = <c>[A][L^-1]</c>, Base Unit: <c>Radian per Meter (rad/m)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(0, -1, 0), TypeConverter(typeof (QuantityTypeConverter<Curvature>)), BaseUnit("rad/m")]
  public class Curvature : Quantity<Curvature> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Curvature</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Radian per Meter (rad/m)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("rad/m")] public static readonly Curvature RadianPerMeter;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Curvature InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Curvature DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Multiplies <see cref="Curvature" /> by <see cref="Length" /> producing a <see cref="Angle" /></para>
    /// </summary>
    /// <param name="c">The left factor</param>
    /// <param name="l">The right factor</param>
    public static Angle operator *(Curvature c, Length l) {
      // Both amounts are in base units, so the product is in radians. For example, 0.5 rad/m * 4 m
      // = 2 rad.
      return c.Amount*l.Amount*Angle.Radian;
    }

    #endregion

    #region ctor

    /// <summary>
    /// The single unit is created before it becomes the default.
    /// </summary>
    static Curvature() {
      #region intialization

      // rad/m is the base unit, so its factor is 1.
      RadianPerMeter = new Curvature(1d);

      #endregion

      #region setup

      // Input and display use rad/m, so amounts pass through unscaled.
      InputUnit = RadianPerMeter;
      DisplayUnit = RadianPerMeter;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Curvature() {}

    /// <summary>
    ///   <para>Initializes a new <c>Curvature</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Curvature(Double amount) : base(amount) {}

    #endregion
  }
}
