#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Angle" /> = <c>[rad]</c>, Base Unit: <c>Radian (rad)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("rad"), DerivedQuantity(0, 0, 0), TypeConverter(typeof (QuantityTypeConverter<Angle>))]
  public class Angle : Quantity<Angle> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Angle</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Radian (rad)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("rad")] public static readonly Angle Radian;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Degree (deg)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("deg")] public static readonly Angle Degree;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Degree (°)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("°")] public static readonly Angle DegreeSymbol;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Revolution (rev)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("rev")] public static readonly Angle Revolution;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Angle InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Angle DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Divides <see cref="Angle" /> by <see cref="Length" /> producing a <see cref="Curvature" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="l">The denominator</param>
    public static Curvature operator /(Angle a, Length l) {
      // The ratio of base amounts gives rad/m. For example, 2 rad / 4 m = 0.5 rad/m. A zero length
      // yields infinity or NaN.
      return a.Amount/l.Amount*Curvature.RadianPerMeter;
    }

    /// <summary>
    ///   <para>Divides <see cref="Angle" /> by <see cref="Time" /> producing a <see cref="AngularVelocity" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="t">The denominator</param>
    public static AngularVelocity operator /(Angle a, Time t) {
      // The ratio of base amounts gives rad/s. For example, 6 rad / 3 s = 2 rad/s.
      return a.Amount/t.Amount*AngularVelocity.RadianPerSecond;
    }

    /// <summary>
    ///   <para>Divides <see cref="Angle" /> by <see cref="TimeSquared" /> producing a <see cref="AngularAcceleration" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="t2">The denominator</param>
    public static AngularAcceleration operator /(Angle a, TimeSquared t2) {
      // Dividing by a time-squared amount gives rad/s^2. For example, 8 rad / 4 s^2 = 2 rad/s^2.
      return a.Amount/t2.Amount*AngularAcceleration.RadianPerSecondSquared;
    }

    /// <summary>
    ///   <para>Divides <see cref="Angle" /> by <see cref="AngularVelocity" /> producing a <see cref="Time" /></para>
    /// </summary>
    /// <param name="a">The numerator</param>
    /// <param name="v">The denominator</param>
    public static Time operator /(Angle a, AngularVelocity v) {
      // Angle over angular velocity gives seconds. For example, 6 rad / 2 rad/s = 3 s. A zero
      // velocity yields infinity or NaN.
      return a.Amount/v.Amount*Time.Second;
    }

    #endregion

    #region ctor

    /// <summary>
    /// Degree must exist before DegreeSymbol is built from it, and all units must exist before the
    /// setup block.
    /// </summary>
    static Angle() {
      #region intialization

      Radian = new Angle(1d);
      // The factor is pi/180, so 90 deg is stored as about 1.5708 rad.
      Degree = new Angle(0.017453292519943295d);
      // The degree symbol is a second unit name with the same factor as deg, so either spelling
      // parses to the same amount.
      DegreeSymbol = 1*Degree;
      // The factor is 2*pi, so one revolution is stored as about 6.2832 rad.
      Revolution = new Angle(6.283185307179586d);

      #endregion

      #region setup

      // Amounts are stored in radians, but input and display default to degrees, so values are
      // scaled by pi/180 when read and shown.
      InputUnit = Degree;
      DisplayUnit = Degree;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Angle() {}

    /// <summary>
    ///   <para>Initializes a new <c>Angle</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Angle(Double amount) : base(amount) {}

    #endregion
  }
}
