#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Angle" />/<see cref="Time" /> = <c>[A][T^-1]</c>, Base Unit: <c>Radian per Second (rad/s)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, TypeConverter(typeof (QuantityTypeConverter<AngularVelocity>)), DerivedQuantity(0, 0, -1), BaseUnit("rad/s")]
  public class AngularVelocity : Quantity<AngularVelocity> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>AngularVelocity</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Radian per Second (rad/s)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("rad/s")] public static readonly AngularVelocity RadianPerSecond;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Degree per Second (deg/s)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("deg/s")] public static readonly AngularVelocity DegreePerSecond;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override AngularVelocity InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override AngularVelocity DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Multiplies <see cref="AngularVelocity" /> by <see cref="Time" /> producing a <see cref="Angle" /></para>
    /// </summary>
    /// <param name="v">The left factor</param>
    /// <param name="t">The right factor</param>
    public static Angle operator *(AngularVelocity v, Time t) {
      // Both amounts are in base units, so the product is in radians. For example, 2 rad/s * 3 s =
      // 6 rad.
      return v.Amount*t.Amount*Angle.Radian;
    }

    /// <summary>
    ///   <para>Implicitly converts <see cref="Frequency" /> to <see cref="AngularVelocity" /></para>
    /// </summary>
    /// <param name="frequency">The value to convert</param>
    public static implicit operator AngularVelocity(Frequency frequency) {
      return new AngularVelocity(frequency.Amount);
    }

    #endregion

    #region ctor

    /// <summary>
    /// Units are created before the defaults that reference them.
    /// </summary>
    static AngularVelocity() {
      #region intialization

      RadianPerSecond = new AngularVelocity(1d);
      // The factor is pi/180. An amount of 180 deg/s is stored as about 3.1416 rad/s.
      DegreePerSecond = new AngularVelocity(0.017453292519943295d);

      #endregion

      #region setup

      // Input and display default to rad/s, even though Angle uses degrees for its own defaults.
      InputUnit = RadianPerSecond;
      DisplayUnit = RadianPerSecond;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public AngularVelocity() {}

    /// <summary>
    ///   <para>Initializes a new <c>AngularVelocity</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public AngularVelocity(Double amount) : base(amount) {}

    #endregion
  }
}
