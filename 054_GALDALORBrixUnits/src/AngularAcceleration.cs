#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Angle" />/<see cref="TimeSquared" /> = <c>[A][T^-2]</c>, Base Unit: <c>Radian per Second Squared (rad/s^2)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<AngularAcceleration>)), BaseUnit("rad/s^2"), DerivedQuantity(0, 0, -2)]
  public class AngularAcceleration : Quantity<AngularAcceleration> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>AngularAcceleration</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Radian per Second Squared (rad/s^2)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("rad/s^2")] public static readonly AngularAcceleration RadianPerSecondSquared;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Degree per Second Squared (deg/s^2)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("deg/s^2")] public static readonly AngularAcceleration DegreePerSecondSquared;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override AngularAcceleration InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override AngularAcceleration DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Multiplies <see cref="AngularAcceleration" /> by <see cref="Time" /> producing a <see cref="AngularVelocity" /></para>
    /// </summary>
    /// <param name="a">The left factor</param>
    /// <param name="t">The right factor</param>
    public static AngularVelocity operator *(AngularAcceleration a, Time t) {
      // Both amounts are in base units (rad/s^2 and s), so the product is rad/s. For example, 2
      // rad/s^2 * 3 s = 6 rad/s.
      return a.Amount*t.Amount*AngularVelocity.RadianPerSecond;
    }

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static AngularAcceleration() {
      #region intialization

      RadianPerSecondSquared = new AngularAcceleration(1d);
      // The factor is pi/180. An amount of 90 deg/s^2 is stored as about 1.5708 rad/s^2.
      DegreePerSecondSquared = new AngularAcceleration(0.017453292519943295d);

      #endregion

      #region setup

      // Input and display default to radians per second squared, unlike Angle, which defaults to
      // degrees.
      InputUnit = RadianPerSecondSquared;
      DisplayUnit = RadianPerSecondSquared;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public AngularAcceleration() {}

    /// <summary>
    ///   <para>Initializes a new <c>AngularAcceleration</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public AngularAcceleration(Double amount) : base(amount) {}

    #endregion
  }
}
