#region using directives

using System;
using System.ComponentModel;

#endregion

namespace GALDALOR.Brix.Units {
  /// <summary>
  ///   <para>The unit of measure for a derived quantity</para>
  ///   <remarks>
  ///     <b>Base Dimension: <see cref="Mass" /> = <c>[M]</c>, Base Unit: <c>Kilogram (kg)</c></b>
  ///     <para>Can be constructed from a dimensionless floating point value.</para>
  ///   </remarks>
  /// </summary>
  [Serializable, BaseUnit("kg"), DerivedQuantity(1, 0, 0), TypeConverter(typeof (QuantityTypeConverter<Mass>))]
  public class Mass : Quantity<Mass> {
    /// <summary>
    /// Kilograms per pound. The Pound unit is built from this value, and it is internal so other
    /// types in the assembly can share it.
    /// </summary>
    internal const double PoundToBase = 0.45359237;

    #region conversions

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Gram (g)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("g")] public static readonly Mass Gram;

    /// <summary>
    ///   <para>Multiplier for bases: <c>Mass</c></para>
    ///   <para>The unit used by default internally</para>
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kilogram (kg)</c></b>
    ///     <para>Bases are implicitly converted to the default input unit</para>
    ///     <para>Bases are used in a non-derived operation</para>
    ///     <para>The unit which the library interprets unit-less integers to be</para>
    ///   </remarks>
    /// </summary>
    [UnitName("kg")] public static readonly Mass Kilogram;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Kips (kips)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("kips")] public static readonly Mass Kips;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Pound (lb)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("lb")] public static readonly Mass Pound;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Slug (slug)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("slug")] public static readonly Mass Slug;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Ton (ton)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("ton")] public static readonly Mass Ton;

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Metric Ton (tonne)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("tonne")] public static readonly Mass Tonne;

    #endregion

    #region operators

    /// <summary>
    ///   <para>Divides <see cref="Mass" /> by <see cref="Volume" /> producing a <see cref="MassDensity" /></para>
    /// </summary>
    /// <param name="m">The numerator</param>
    /// <param name="v">The denominator</param>
    public static MassDensity operator /(Mass m, Volume v) {
      // The ratio of base amounts gives kg/m^3. For example, 500 kg / 0.5 m^3 = 1000 kg/m^3. A
      // zero volume yields infinity or NaN.
      return m.Amount/v.Amount*MassDensity.KilogramPerMeterCubed;
    }

    #endregion

    #region ctor

    /// <summary>
    /// Kilogram must be assigned before any unit that is built by multiplying it. Reordering these
    /// lines would leave those units built from an unset field.
    /// </summary>
    static Mass() {
      #region intialization

      // Gram and Kilogram are created directly from factors. The remaining units are scaled from
      // Kilogram.
      Gram = new Mass(0.001d);
      Kilogram = new Mass(1d);
      Kips = 453.59237d*Kilogram;
      // Pound is 0.45359237 kg, so 10 lb is stored as about 4.536 kg.
      Pound = PoundToBase*Kilogram;
      Slug = 14.5939035919985d*Kilogram;
      Ton = 1016.0469088d*Kilogram;
      // A tonne is 1000 kg, so 2 tonne is stored as 2000.
      Tonne = 1000d*Kilogram;

      #endregion

      #region setup

      // Input and display default to kilograms, the unit with factor 1.
      InputUnit = Kilogram;
      DisplayUnit = Kilogram;

      #endregion
    }

    /// <summary>
    ///   <para>Initializes an empty instance</para>
    ///   <para>Inital amount is the base unit</para>
    /// </summary>
    public Mass() {}

    /// <summary>
    ///   <para>Initializes a new <c>Mass</c> with the specified magnitude in the base unit</para>
    /// </summary>
    /// <param name="amount">The amount in the base unit of the quantity notated by the mechanism</param>
    public Mass(Double amount) : base(amount, InputUnit) {}

    #endregion

    #region Accessors

    /// <summary>
    ///   <para>The default output unit of this quantity</para>
    /// </summary>
    public override Mass DisplayUnitAccessor {
      get { return DisplayUnit; }
    }

    /// <summary>
    ///   <para>The default input unit of this quantity</para>
    /// </summary>
    public override Mass InputUnitAccessor {
      get { return InputUnit; }
    }

    #endregion

    #region derived operators

    /// <summary>
    ///   <para>Divides <see cref="Mass" /> by <see cref="TimeSquared" /> producing a <see cref="TranslationalStiffness" /></para>
    /// </summary>
    /// <param name="m">The numerator</param>
    /// <param name="t2">The denominator</param>
    public static TranslationalStiffness operator /(Mass m, TimeSquared t2) {
      // The ratio of base amounts, kg over s^2, is given in N/m. For example, 10 kg / 2 s^2 = 5
      // N/m.
      return m.Amount/t2.Amount*TranslationalStiffness.NewtonPerMeter;
    }

    /// <summary>
    ///   <para>Multiplies <see cref="Mass" /> by <see cref="Area" /> producing a <see cref="MassMomentOfInertia" /></para>
    /// </summary>
    /// <param name="m">The left factor</param>
    /// <param name="a">The right factor</param>
    public static MassMomentOfInertia operator *(Mass m, Area a) {
      // The product of kg and m^2 amounts gives kg*m^2. For example, 2 kg * 3 m^2 = 6 kg*m^2.
      return m.Amount*a.Amount*MassMomentOfInertia.KilogramMeterSquared;
    }

    /// <summary>
    ///   <para>Multiplies <see cref="Mass" /> by <see cref="Acceleration" /> producing a <see cref="Force" /></para>
    /// </summary>
    /// <param name="m">The left factor</param>
    /// <param name="a">The right factor</param>
    public static Force operator *(Mass m, Acceleration a) {
      // kg times m/s^2 is newtons. For example, 2 kg * 9.81 m/s^2 = 19.62 N.
      return m.Amount*a.Amount*Force.Newton;
    }

    /// <summary>
    ///   <para>Multiplies <see cref="Area" /> by <see cref="Mass" /> producing a <see cref="MassMomentOfInertia" /></para>
    /// </summary>
    /// <param name="a">The left factor</param>
    /// <param name="m">The right factor</param>
    public static MassMomentOfInertia operator *(Area a, Mass m) {
      // This mirrors the Mass * Area operator so that either operand order compiles and gives the
      // same product.
      return m.Amount*a.Amount*MassMomentOfInertia.KilogramMeterSquared;
    }

    /// <summary>
    ///   <para>Multiplies <see cref="Acceleration" /> by <see cref="Mass" /> producing a <see cref="Force" /></para>
    /// </summary>
    /// <param name="a">The left factor</param>
    /// <param name="m">The right factor</param>
    public static Force operator *(Acceleration a, Mass m) {
      // This mirrors the Mass * Acceleration operator so that either operand order gives the same
      // force.
      return a.Amount*m.Amount*Force.Newton;
    }

    #endregion
  }
}
