#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Force" />*<see cref="Length" /> = <c>[F][L]</c>, Base Unit: <c>Joule (J)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, DerivedQuantity(1, 2, -2), BaseUnit("J"), TypeConverter(typeof (QuantityTypeConverter<Energy>))]
  public class Energy : Quantity<Energy> {
    #region conversions

    /// <summary>
    ///   <para>Multiplier for bases: <c>Energy</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Joule (J)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("J")] public static readonly Energy Joule;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilojoule (kJ)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kJ")] public static readonly Energy Kilojoule;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Newton Meter (N*m)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("N*m")] public static readonly Energy NewtonMeter;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilonewton Meter (kN*m)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kN*m")] public static readonly Energy KilonewtonMeter;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Btu (Btu)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("Btu")] public static readonly Energy Btu;

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Energy InputUnitAccessor {
      get { return InputUnit; }
    }

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Energy DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    #endregion

    #region operators

    /// <summary>
    ///   <para>Implicitly converts <see cref="MomentOfForce" /> to <see cref="Energy" /></para>
    ///   <remarks>
    ///     <para>Two quantities which have the same base dimension will automatically cast</para>
    ///   </remarks>
    /// </summary>
    /// <param name="moment">The value to convert</param>
    public static implicit operator Energy(MomentOfForce moment) {
      // The amount is copied unchanged, because both types store a base amount of N*m, which
      // equals J. For example, 4 N*m of moment becomes 4 J.
      return new Energy(moment.Amount);
    }

    #endregion

    #region ctor

    /// <summary>
    /// Factors are joules per named unit, and they are created before the defaults are set.
    /// </summary>
    static Energy() {
      #region intialization

      Joule = new Energy(1d);
      Kilojoule = new Energy(1000d);
      // N*m has the same factor as J, so the two names are interchangeable when parsing.
      NewtonMeter = new Energy(1d);
      // kN*m has the same factor as kJ, so 1.2 kN*m is stored as 1200 J.
      KilonewtonMeter = new Energy(1000d);
      // One Btu is about 1055.06 J, so 2 Btu is stored as about 2110.1.
      Btu = new Energy(1055.05585262d);

      #endregion

      #region setup

      // Input and display default to joules, the unit with factor 1.
      InputUnit = Joule;
      DisplayUnit = Joule;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Energy() {}

    /// <summary>
    ///   <para>Initializes a new <c>Energy</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Energy(Double amount) : base(amount) {}

    #endregion
  }
}
