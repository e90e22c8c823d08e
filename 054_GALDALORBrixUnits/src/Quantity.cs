namespace GALDALOR.Brix.Units
{
    using System;
    using System.Linq;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// BaseQuantity is the core-abstract class for dimenstional quantities. This type is used as the parameter of many methods,
    /// since it is the only place where we can rely on a simple API. This type should NOT be used as a way to enforce a contract
    /// for the input or output values of a function or method. The concrete subclasses DimensionlessQuantity and 
    /// DimensionalQuantity are used for this purpose.
    /// </summary>
    [Serializable]
    public abstract class Quantity : IQuantity, ICloneable, IComparable, IFormattable, IXmlSerializable
    {
        /// <summary>
        /// The unit system to be used when executing static member functions.
        /// </summary>
        [ThreadStatic]
        private static IUnitSystem _unitSystem;

        /// <summary>
        /// The amount.
        /// </summary>
        private double amount;

        /// <summary>
        /// Regular expression for splitting a quantity into numeric and unit name parts.
        /// </summary>
        private static readonly Regex SplitExpression = new Regex(@"[-+]?[0-9,]*\.?[0-9]+([eE][-+]?[0-9]+)?");

        /// <summary>
        /// Returns a new quantity of the same type with the amount multiplied by the given factor.
        /// </summary>
        /// <param name="factor">The multiplier.</param>
        /// <returns>A new quantity with the multiplied amount.</returns>
        public abstract Quantity Multiply(double factor);

        /// <summary>
        /// Gets or sets the current unit system used by all static members, e.g. Parse, ToString.
        /// </summary>
        /// <value>
        /// The unit system.
        /// </value>
        public static IUnitSystem CurrentUnitSystem
        {
            get
            {
                // The field is ThreadStatic, so each thread starts with null until it sets its own
                // system. Setting it on one thread does not affect formatting or parsing on
                // others.
                return _unitSystem;
            }

            set
            {
                _unitSystem = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public double Amount 
        { 
            get
            {
                return this.amount;
            } 
            
            set 
            {
                this.amount = value;
            }
        }

        /// <summary>
        /// Constructor that creates a quantity of the given amount.
        /// </summary>
        /// <param name="amount">The amount of units.</param>
        protected Quantity(double amount)
        {
            this.amount = amount;
        }

        /// <summary>
        /// Constructor that creates a quantity of the given amount of the given unit.
        /// </summary>
        /// <param name="amount">The amount of units.</param>
        /// <param name="unit">A quantity of the type of unit that <paramref name="amount"/> is in. Example: if amount is 16 meters, then resolutionUnit is meters.</param>
        protected Quantity(double amount, Quantity unit)
        {
            // The amount is stored in the unit's base scale. For example, a unit whose Amount is
            // 0.001 with amount 16 stores 0.016. A null unit stores the amount unchanged.
            this.amount = unit ==  null ? amount : unit.Multiply(amount).Amount;
        }

        /// <summary>
        /// Constructor that creates a quantity with undefined amount.
        /// </summary>
        protected Quantity()
        {
        }

        /// <summary>
        /// Gets the dimensions.
        /// </summary>
        /// <value>The dimensions.</value>
        public virtual DerivedQuantityAttribute Dimensions
        {
            get
            {
                // Dimensions are stored on all direct subclasses of Quantity.
                // The inheritance structure makes it necessary to retrieve the 
                // related attribute at the time of execution through reflection.
                Type type = this.GetType();
                // The inherit flag lets subclasses pick up the attribute from an ancestor. Only
                // the first attribute found is used.
                object[] attributes = type.GetCustomAttributes(typeof(DerivedQuantityAttribute), true);
                // Returns null when no ancestor carries the attribute. Dimension-based operators
                // then throw NullReferenceException.
                return (attributes.Length > 0) ? attributes[0] as DerivedQuantityAttribute : null;
            }
        }

        #region ICloneable, ICompareTo, IFormattable members
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance as a <see cref="Quantity">BaseQuantity</see>.</returns>
        public virtual object Clone()
        {
            // Cloning requires a public parameterless constructor. Only Amount is copied; other
            // state set on the instance is lost.
            Quantity clone = (Quantity)Activator.CreateInstance(this.GetType());
            clone.Amount = this.Amount;
            return clone;
        }

        /// <summary>
        /// Compares this instance with a specified <see cref="object">Object</see> and indicates
        /// whether this instance is less than, equal to, or greater than the specified <see cref="object">Object</see>.
        /// </summary>
        /// <param name="value">An <see cref="object">Object</see> to compare.</param>
        /// <returns>
        /// Integer indicating whether this instance is less than, equal to, or greater than the specified <see cref="object">Object</see>.
        /// </returns>
        public int CompareTo(object value)
        {
            if (value == null)
            {
                return 1;
            }

            if (!(value is Quantity))
            {
                throw new ArgumentException("Must be quantity");
            }

            // Only raw base amounts are compared. Dimensions are not checked, so a length and a
            // mass compare by number alone.
            return Amount.CompareTo((value as Quantity).Amount);
        }

        /// <summary>
        /// Returns the string representation of the quantity.
        /// </summary>
        /// <param name="format">The format of this instance.</param>
        /// <param name="formatProvider">The format provider of this instance.</param>
        /// <returns>The string representation of the quantity.</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Both the amount and the name come from the display unit of CurrentUnitSystem. With
            // no current system the display unit is null and ConvertTo throws.
            double amount = this.GetDisplayUnitAmount();

            string unit = this.GetDisplayUnitName();

            // An empty unit name drops the separating space. For example, 2.5 with unit "m" gives
            // "2.5 m", while a dimensionless value gives "2.5".
            return string.Format(formatProvider, "{0}{1}", amount.ToString(format, formatProvider), string.IsNullOrEmpty(unit) ? string.Empty : (" " + unit));
        }

        /// <summary>
        /// Returns the string representation of the quantity.
        /// </summary>
        /// <param name="formatProvider">The format provider of this instance.</param>
        /// <returns>The string representation of the quantity.</returns>
        public string ToString(IFormatProvider formatProvider)
        {
            double amount = this.GetDisplayUnitAmount();

            string unit = this.GetDisplayUnitName();

            return string.Format(formatProvider, "{0}{1}", amount.ToString(formatProvider), string.IsNullOrEmpty(unit) ? string.Empty : (" " + unit));
        }

        /// <summary>
        /// Returns the string representation of the quantity.
        /// </summary>
        /// <param name="unitSystem">The unit system of this instance.</param>
        /// <returns>The string representation of the quantity.</returns>
        public string ToString(IUnitSystem unitSystem)
        {
            // This overload ignores CurrentUnitSystem and always formats with InvariantCulture, so
            // output is culture-independent.
            Quantity displayUnit = unitSystem.GetDisplayUnit(this.GetType());
            // Conversion divides by the display unit's amount, so a display unit with zero amount
            // yields infinity or NaN.
            double displayUnitAmount = this.ConvertTo(displayUnit);
            string unit = unitSystem.GetDisplayUnitName(this.GetType());
            CultureInfo cultureInfo = CultureInfo.InvariantCulture;

            return string.Format(cultureInfo, "{0}{1}", displayUnitAmount.ToString(cultureInfo), string.IsNullOrEmpty(unit) ? string.Empty : (" " + unit));
        }

        /// <summary>
        /// Returns the string representation of the quantity.
        /// </summary>
        /// <param name="formatProvider">The format provider of this instance.</param>
        /// <param name="unitSystem">The unit system of this instance.</param>
        /// <returns>The string representation of the quantity.</returns>
        public string ToString(IFormatProvider formatProvider, IUnitSystem unitSystem)
        {
            Quantity displayUnit = unitSystem.GetDisplayUnit(this.GetType());
            double displayUnitAmount = this.ConvertTo(displayUnit);
            string unit = unitSystem.GetDisplayUnitName(this.GetType());
            return string.Format(formatProvider, "{0}{1}", displayUnitAmount.ToString(formatProvider), string.IsNullOrEmpty(unit) ? string.Empty : (" " + unit));
        }
        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// This method is reserved and should not be used.
        /// </summary>
        /// <returns>Null.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="System.Xml.XmlReader">XmlReader</see> stream from which the object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            // ReadElementString consumes the whole element. An empty element leaves Amount
            // unchanged rather than resetting it.
            string text = reader.ReadElementString();

            if (!string.IsNullOrEmpty(text))
            {
                // Parsing uses InvariantCulture and, for unitless text, the input unit of the
                // current thread's unit system, so the round-trip depends on the registrations
                // current on the reader's thread.
                Quantity q = Parse(text, this.GetType());
                this.Amount = q.Amount;
            }            
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter">XmlWriter</see> stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // "R" gives a round-trippable double, but the text is written in the display unit.
            // Reading it back resolves the name through UnitLookupCache, so an unrecognized
            // display name fails to deserialize.
            writer.WriteString(this.ToString("R"));
        }
        #endregion

        #region Units
        /// <summary>
        /// Gets the unit name for display.
        /// </summary>
        /// <returns>A string representing the unit name for display.</returns>
        public virtual string GetDisplayUnitName()
        {
            // get the unit dimension
            Quantity displayUnit = this.GetDisplayUnit();

            // get the user-selected unit (input or display unit)
            // if there is no user-selected unit, then use the default unit name
            return (CurrentUnitSystem != null) ?
                CurrentUnitSystem.GetDisplayUnitName(displayUnit.GetType()) :
                UnitLookupCache.GetUnitName(displayUnit);
        }

        /// <summary>
        /// Gets the unit for input.
        /// </summary>
        /// <returns>An <see cref="Quantity">BaseQuantity</see> instance representing the unit for input.</returns>
        public virtual Quantity GetInputUnit()
        {
            // get the user-selected unit (input unit)
            return CurrentUnitSystem != null ?
                CurrentUnitSystem.GetInputUnit(this.GetType()) :
                null;
        }

        /// <summary>
        /// Gets the unit for display.
        /// </summary>
        /// <returns>An <see cref="Quantity">BaseQuantity</see> instance representing the unit for display.</returns>
        public virtual Quantity GetDisplayUnit()
        {
            // get the user-defined display unit
            return CurrentUnitSystem != null ?
                CurrentUnitSystem.GetDisplayUnit(this.GetType()) :
                null;
        }

        /// <summary>
        /// Gets the unit amount for display.
        /// </summary>
        /// <returns>A <see cref="Double">double</see> representing the amount for display.</returns>
        public virtual double GetDisplayUnitAmount()
        {
            // get the user-selected display unit
            Quantity displayUnit = this.GetDisplayUnit();

            // The amount is divided by the display unit's base amount. For example, 0.016 in a
            // unit of 0.001 gives 16.
            return this.ConvertTo(displayUnit);
        }

        /// <summary>
        /// Converts this quantity to the toUnit unit.
        /// </summary>
        /// <param name="toUnit">The <see cref="Quantity">BaseQuantity</see> to convert to.</param>
        /// <returns>The amount of the <see cref="Quantity">BaseQuantity</see> in the <paramref name="toUnit"/> units.</returns>
        /// <example>
        /// If you have a <see cref="LengthQuantity">Length</see> quantity l, you can convert it to another
        /// unit by calling l.ConvertTo(new Millimeter()).
        /// </example>
        public virtual double ConvertTo(Quantity toUnit)
        {
            // Amounts are in the base scale, so conversion is a plain ratio. There is no offset
            // term and no dimension check, and a null toUnit throws.
            return this.Amount / toUnit.Amount;
        }

        /// <summary>
        /// Converts this quantity to the generic unit TTarget.
        /// The quantity of this instance and TTarget must share the same <see cref="DerivedQuantityAttribute" />.
        /// TTarget must have a public default constructor.
        /// </summary>
        /// <typeparam name="TTarget">The target quantity to convert to.</typeparam>
        /// <returns>An instance of type TDerived with the same amount.</returns>
        /// <example>
        /// If you have a <see cref="LengthQuantity">LengthQuantity</see> quantity l, you can convert it to a 
        /// quantity with the same dimensions by calling l.ConvertTo&lt;QuantityDerived&lt;QuantityMeter&gt; &gt;().
        /// It would typically be used where you have defined a user scale or a system scale.
        /// </example>
        public TTarget ConvertTo<TTarget>() where TTarget : Quantity, new()
        {
            // The target is constructed before the check so that its Dimensions can be read. A
            // null Dimensions on the target throws NullReferenceException rather than
            // InvalidCastException.
            TTarget value = Activator.CreateInstance<TTarget>();

            if (!value.Dimensions.Equals(this.Dimensions))
            {
                throw new InvalidCastException(
                    string.Format("Unable to convert quantity {0} to quantity {1}. Dimensions are different",
                    this.GetType().Name,
                    typeof(TTarget).Name));
            }

            // The base amount is copied unchanged. This is valid because both types share
            // dimensions and the amount is kept in base scale.
            value.Amount = this.Amount;

            return value;
        }
        #endregion

        #region Object Members
        /// <summary>
        /// Determines whether the specified <see cref="System.Object">object</see> is equal
        /// to the current <see cref="Quantity">BaseQuantity</see>.
        /// </summary>
        /// <param name="obj">A <see cref="System.Object">object</see> to compare with the current <see cref="Quantity">BaseQuantity</see>.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object">object</see> is equal to 
        /// the current <see cref="Quantity">BaseQuantity</see>; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Equality needs the exact same runtime type and an exact double match. Two equal
            // quantities of different concrete types are unequal, and NaN never equals itself.
            return
                obj != null
                &&
                obj.GetType().Equals(this.GetType())
                &&
                ((Quantity)obj).amount == this.amount;
        }

        /// <summary>
        /// Returns a hash code for the <see cref="Quantity">BaseQuantity</see>.
        /// </summary>
        /// <returns>A hash code for the <see cref="Quantity">BaseQuantity</see>, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // The reference-based hash is inconsistent with the value-based Equals, so equal
            // quantities may hash differently in dictionaries.
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <param name="original">Original instance to clone.</param>
        /// <returns>A <see cref="Quantity">BaseQuantity</see> that is a copy of the current instance.</returns>
        public static Quantity Clone(Quantity original)
        {
            return original.Clone() as Quantity;
        }
        
        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <typeparam name="TDerived">The type of <see cref="Quantity">BaseQuantity</see> to clone.</typeparam>
        /// <param name="original">Original instance to clone.</param>
        /// <returns>
        /// A <see cref="Quantity{TDerived}">BaseQuantity</see> that is a copy of the current instance.
        /// </returns>
        public static Quantity<TDerived> Clone<TDerived>(Quantity<TDerived> original) where TDerived : Quantity, new()
        {
            return original.Clone() as Quantity<TDerived>;
        }
        #endregion

        #region Conversion/parsing
        /// <summary>
        /// Returns the string representation of the current <see cref="Quantity">BaseQuantity</see>.
        /// </summary>
        /// <returns>A <see cref="System.String">string</see> that represents the current <see cref="Quantity">BaseQuantity</see>.</returns>
        public override string ToString()
        {
            return this.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a <see cref="System.String">string</see> that represents the current quantity.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>A <see cref="System.String">string</see> that represents the current <see cref="Quantity">BaseQuantity</see>.</returns>
        public string ToString(string format)
        {
            return this.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a <see cref="System.String">string</see> that represents the current quantity in the given unit.
        /// </summary>
        /// <param name="unit">The unit to convert this <see cref="Quantity">BaseQuantity</see> to.</param>
        /// <param name="format">The format of the current unit <see cref="System.String">string</see>.</param>
        /// <returns>A <see cref="System.String">string</see> that represents the current <see cref="Quantity">BaseQuantity</see> in the units of the <paramref name="unit">unit</paramref>.</returns>
        public string ToString(Quantity unit, string format)
        {
            double amount = this.ConvertTo(unit);

            // Unlike the other overloads, this one always emits the space, even when the name is
            // empty.
            string unit_name = UnitLookupCache.GetUnitName(unit);

            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", amount.ToString(format, CultureInfo.InvariantCulture), unit_name);
        }

        /// <summary>
        /// Parses the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// An instance of a <see cref="Quantity"></see>.
        /// </returns>
        public static Quantity Parse(string text, Type type)
        {
            return Parse(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type of quantity to construct.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>
        /// An instance of a <see cref="Quantity"></see>.
        /// </returns>
        public static Quantity Parse(string text, Type type, IFormatProvider formatProvider)
        {
            // Checked before the text is touched. A null text throws NullReferenceException at
            // Trim, not FormatException.
            if (type == null)
            {
                throw new FormatException("Parse type not known.");
            }

            // split the input string into two: numeric value part and unit part
            string[] quantity = SplitQuantity(text.Trim());

            if (quantity == null)
            {
                throw new FormatException("Input string was not in a correct format.");
            }

            // get the input value
            double input = Double.Parse(quantity[0], formatProvider);

            // get the input unit type: it returns null if the unit name (quantity[1]) is null or empty
            Quantity input_unit = UnitLookupCache.FindUnit(quantity[1], type);

            // Text that has a unit but resolves to nothing is rejected; only the absence of a unit
            // falls back to the default input unit.
            if (!string.IsNullOrEmpty(quantity[1]) && input_unit == null)
            {
                throw new FormatException("Unit not recognized.");
            }
           
            if (input_unit == null)
            {
                // if unit name is not specified, then create a new instance and
                // call GetInputUnit() method to get the input unit
                Quantity instance = Activator.CreateInstance(type) as Quantity;
                // This depends on CurrentUnitSystem. If none is set on this thread, input_unit
                // stays null and the Multiply call below throws.
                input_unit = instance.GetInputUnit();
            }

            // multiple the input value with the unit to construct the quantity
            return input_unit.Multiply(input);
        }

        /// <summary>
        /// Parses the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <param name="unitSystem">The unit system.</param>
        /// <returns>
        /// An instance of a <see cref="Quantity"></see>.
        /// </returns>
        public static Quantity Parse<TDerived>(string text, IFormatProvider formatProvider, IUnitSystem unitSystem) where TDerived : Quantity, new()
        {
            if (formatProvider == null)
            {
                throw new ArgumentNullException("formatProvider");
            }

            if (unitSystem == null)
            {
                throw new ArgumentNullException("unitSystem");
            }

            Type quantity_type = typeof(TDerived);

            // split the input string into two: numeric value part and unit part
            string[] quantity = SplitQuantity(text.Trim());

            if (quantity == null)
            {
                throw new FormatException("Input string was not in a correct format.");
            }

            // get the input value
            double input = Double.Parse(quantity[0], formatProvider);

            // get the input unit: it returns null if the unit name (quantity[1]) is null or empty
            Quantity input_unit = UnitLookupCache.FindUnit(quantity[1], quantity_type);

            if (!string.IsNullOrEmpty(quantity[1]) && input_unit == null)
            {
                throw new FormatException("Unit not recognized.");
            }

            if (input_unit == null)
            {
                // if unit name is not specified, then use GetInputUnit() method provided
                // by the specified unit system to get the input unit 
                input_unit = unitSystem.GetInputUnit(quantity_type);
            }

            // multiple the input value with the unit to construct the quantity
            return input_unit.Multiply(input);            
        }

        /// <summary>
        /// Splits the input string into two: numeric value part and unit name part
        /// </summary>
        /// <param name="quantity">The input string.</param>
        /// <returns>An array of string</returns>
        public static string[] SplitQuantity(string quantity)
        {
            if (quantity == null)
            {
                return null;
            }

            // remove all white spaces since it will screw up
            // valid inputs such as "123 kg" and something else
            // like "1 23kg"
            quantity = quantity.Replace(" ", "");

            // The first numeric run anywhere in the string is taken. The pattern needs at least
            // one digit after any dot, so "5." matches only "5", and "kg2" splits to "2" plus
            // "kg".
            Match match = SplitExpression.Match(quantity);

            if (!match.Success)
            {
                return null;
            }

            // The unit is whatever text remains around the number, including text before it. For
            // example, "m3.5" gives unit "m".
            string unit_part = quantity.Remove(match.Index, match.Length);
            unit_part = unit_part.Trim();

            return new[] { match.ToString(), unit_part };
        }
        #endregion

        #region Operators
        /// <summary>
        /// Unary minus.
        /// </summary>
        /// <param name="q">The <see cref="Quantity">BaseQuantity</see> to negate.</param>
        /// <returns>The negative of <see cref="Quantity">BaseQuantity</see>.</returns>
        public static Quantity operator -(Quantity q)
        {
            Quantity r = Clone(q);
            r.Amount = -q.Amount;
            return r;
        }

        /// <summary>
        /// Multiplies two dimensional quantities together.
        /// </summary>
        /// <param name="q1">The first quantity.</param>
        /// <param name="q2">The second quantity.</param>
        /// <returns>The product of q1 and q2.</returns>
        /// <example>
        /// If you have a mass quantity m and an acceleration quantity, a, you can multiply the quantities together
        /// using this operator: Force f = m * a;
        /// </example>
        public static Quantity operator *(Quantity q1, Quantity q2)
        {
            var a1 = q1.Dimensions;
            var a2 = q2.Dimensions;

            var product = a1 * a2;

            // The first registered unit with matching dimensions is used, so the result type
            // depends on lookup order. The amounts multiply directly in base scale.
            Quantity unit = UnitLookupCache.FindUnits(product).FirstOrDefault();

            if (unit != null)
            {
                Quantity r = Clone(unit);
                r.Amount = q1.Amount * q2.Amount;
                return r;
            }

            // A DynamicQuantity carries the computed dimensions when no named unit matches them.
            return new DynamicQuantity(product) { Amount = q1.Amount * q2.Amount };
        }

        /// <summary>
        /// Scalar mulitplication. Multiply the quantity by a number.
        /// </summary>
        /// <param name="f">Scalar value.</param>
        /// <param name="l">The quantity to be scaled.</param>
        /// <returns>The scaled quantity.</returns>
        /// <example>
        /// If you have a length quantity l, you can calculate the length in millimeters using
        /// <code>Length lmm = l * 1000.0;</code>
        /// </example>
        public static Quantity operator *(double f, Quantity l)
        {
            if (l == null)
            {
                return null;
            }

            Quantity r = Clone(l);
            r.Amount *= f;
            return r;
        }

        /// <summary>
        /// Scalar mulitplication. Multiply the quantity by a number.
        /// </summary>
        /// <param name="f">Scalar value.</param>
        /// <param name="l">The quantity to be scaled.</param>
        /// <returns>The scaled quantity.</returns>
        /// <example>
        /// If you have a length quantity l, you can calculate the length l in millimeters using
        /// <code>Length lmm = l * 1000.0;</code>
        /// </example>
        public static Quantity operator *(Quantity l, double f)
        {
            if (l == null)
            {
                return null;
            }

            Quantity r = Clone(l);
            r.Amount *= f;
            return r;
        }

        /// <summary>
        /// Divides two quantities by another quantity.
        /// </summary>
        /// <param name="q1">Numerator quantity.</param>
        /// <param name="q2">Denominator quantity.</param>
        /// <returns>The quantity of <paramref name="q1"/>/<paramref name="q2"/>.</returns>
        /// <example>
        /// If you have a velocity quantity v and a duration quantity d, and you want to know the distance you
        /// can travel in that duration, you would use <code>Length s = v / d;</code>
        /// </example>
        public static Quantity operator /(Quantity q1, Quantity q2)
        {
            var a1 = q1.Dimensions;
            var a2 = q2.Dimensions;

            var division = a1 / a2;

            Quantity unit = UnitLookupCache.FindUnits(division).FirstOrDefault();

            if (unit != null)
            {
                Quantity r = Clone(unit);
                // Division by a zero amount follows double rules, giving infinity or NaN rather
                // than throwing.
                r.Amount = q1.Amount / q2.Amount;
                return r;
            }

            return new DynamicQuantity(division) { Amount = q1.Amount / q2.Amount };
        }

        /// <summary>
        /// Divides two quantities by another quantity.
        /// </summary>
        /// <param name="l">Numerator quantity.</param>
        /// <param name="f">Denominator quantity.</param>
        /// <returns>The quantity of <paramref name="l"/>/<paramref name="f"/>.</returns>
        /// <example>
        /// If you have a velocity quantity v and a duration quantity d, and you want to know the distance you
        /// can travel in that duration, you would use <c>Length s = v / d;</c>
        /// </example>
        public static Quantity operator /(Quantity l, double f)
        {
            if (l == null)
            {
                return null;
            }

            Quantity r = Clone(l);
            r.Amount /= f;
            return r;
        }

        /// <summary>
        /// Implicit conversion of quantities to double.
        /// </summary>
        /// <param name="q">The quantity to convert to the given unit.</param>
        /// <returns>The amount of the given quantity in the given unit.</returns>
        /// <example>
        /// If you have a length quantity l that you want to convert to meters, you should use:
        /// <code>double l_meters = l.ConvertTo(new Meter());</code>. Sometimes, the C# compiler
        /// will complain that it cannot make the correct conversion if the quantity is of the form
        /// <code>l</code>. In that case, you are required to write <code>(double)l</code> to 
        /// clarify what it should be converted to.
        /// </example>
        public static explicit operator double(Quantity q)
        {
            return q.Amount;
        }

        /// <summary>
        /// Assigns value from input axis to the coresonding quantity.
        /// </summary>
        /// <param name="inputValue">input value.</param>        
        internal virtual void AssignInputValue(double inputValue)
        {
            // Throws when no input unit is available, because GetInputUnit returns null without a
            // current system.
            this.Amount = inputValue * this.GetInputUnit().Amount;
        }
        #endregion

        #region IQuantity Member

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        double IQuantity.Amount
        {
            get
            {
                return this.Amount;
            }

            set
            {
                this.Amount = value;
            }
        }

        /// <summary>
        /// Returns a new quantity that has this instance's amount multiplied by a.
        /// </summary>
        /// <param name="a">The multiplier.</param>
        /// <returns>
        /// A new IQuantity instance with a multiplied amount and same type as this instance.
        /// </returns>
        IQuantity IQuantity.Multiply(double a)
        {
            return this.Multiply(a);
        }

        /// <summary>
        /// Returns a new quantity that has this instance's amount multiplied by the amount of q.
        /// </summary>
        /// <param name="q">The quantity which amount should be multiplied with.</param>
        /// <returns>
        /// A new IQuantity instance with a multiplied amount and same type as this instance.
        /// </returns>
        IQuantity IQuantity.Multiply(IQuantity q)
        {
            // The result type follows the dimension product, not this instance's type, despite the
            // interface wording.
            return this * (Quantity)q;
        }

        /// <summary>
        /// Returns a new quantity that has this instance's amount divided to the amount of q.
        /// </summary>
        /// <param name="q">The quantity its amount divides this.</param>
        /// <returns>
        /// A new IQuantity instance with a divided amount and same type as this instance.
        /// </returns>
        IQuantity IQuantity.Divide(IQuantity q)
        {
            return this / (Quantity)q;
        }

        /// <summary>
        /// Returns a new quantity that has this instance's amount raised to the power of p.
        /// </summary>
        /// <param name="p">The power.</param>
        /// <returns>
        /// A new IQuantity instance with amount and type that has reflected the power operation.
        /// </returns>
        IQuantity IQuantity.Pow(int p)
        {
            return this.Pow(p);
        }
        #endregion

        #region Math functions
        /// <summary>
        /// Returns the absolute value of a quantity.
        /// </summary>
        /// <param name="x">Quantity who's absolute value is to be calculated</param>
        /// <returns>A quantity that represents the absolute value of value of <see cref="Quantity">BaseQuantity</see>.</returns>
        public static Quantity Abs(Quantity x)
        {
            Quantity r = Clone(x);
            r.Amount = Math.Abs(x.Amount);
            return r;
        }

        /// <summary>
        /// Returns the absolute value of this quantity
        /// </summary>
        /// <returns>
        /// The absolute value of this quantity as the same type as the current.
        /// </returns>
        public Quantity Abs()
        {
            return Abs(this);
        }

        /// <summary>
        /// Rounds the specified quantity to its least possible integer.
        /// </summary>
        /// <param name="x">The quantity.</param>
        /// <returns>A quantity with rounded amount and same type as x.</returns>
        public static Quantity Ceiling(Quantity x)
        {
            Quantity r = Clone(x);
            r.Amount = Math.Ceiling(x.Amount);
            return r;
        }

        /// <summary>
        /// Rounds this quantity to its least possible integer.
        /// </summary>
        /// <returns>
        /// A quantity with rounded amount and same type as x.
        /// </returns>
        public Quantity Ceiling()
        {
            return Ceiling(this);
        }

        /// <summary>
        /// Rounds the specified quantity to its largest possible integeer.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>A quantity with rounded amount and same type as x.</returns>
        public static Quantity Floor(Quantity x)
        {
            Quantity r = Clone(x);
            r.Amount = Math.Floor(x.Amount);
            return r;
        }

        /// <summary>
        /// Rounds this quantity to its largest possible integer.
        /// </summary>
        /// <returns>
        /// A quantity with rounded amount and same type as x.
        /// </returns>
        public Quantity Floor()
        {
            return Floor(this);
        }

        /// <summary>
        /// Returns the larger quantity of the given quantities.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="x2">The x2.</param>
        /// <returns>The larger of the two quantities.</returns>
        public static Quantity Max(Quantity x1, Quantity x2)
        {
            // Only dimensions are compared, so two different types of one dimension are allowed.
            // The result takes x1's type even when x2's amount wins.
            if (!x1.Dimensions.Equals(x2.Dimensions))
            {
                throw new ArgumentException("Arguments must have the same dimension");
            }

            Quantity r = Clone(x1);
            r.Amount = Math.Max(x1.Amount, x2.Amount);
            return r;
        }

        /// <summary>
        /// Returns the smallest quantity of the given quantities.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="x2">The x2.</param>
        /// <returns>The smallest of the two quantities.</returns>
        public static Quantity Min(Quantity x1, Quantity x2)
        {
            if (!x1.Dimensions.Equals(x2.Dimensions))
            {
                throw new ArgumentException("Arguments must have the same dimension");
            }

            Quantity r = Clone(x1);
            r.Amount = Math.Min(x1.Amount, x2.Amount);
            return r;
        }

        /// <summary>
        /// Returns a quantity Raised to power of a specified value.
        /// </summary>
        /// <param name="x">The base quantity.</param>
        /// <param name="p">The powers.</param>
        /// <returns>A quantity raised to a specified power.</returns>
        public static Quantity Pow(Quantity x, int p)
        {
            if (p == 1)
            {
                // For p == 1 the same instance is returned, not a copy, so mutating the result
                // changes x.
                return x;
            }

            // Dimension exponents multiply. For example, length (0,1,0,0) squared gives (0,2,0,0),
            // and p = 0 gives the dimensionless attribute.
            DerivedQuantityAttribute attribute = DerivedQuantityAttribute.Pow(x.Dimensions, p);

            Quantity unit = UnitLookupCache.FindUnits(attribute).FirstOrDefault();

            if (unit != null)
            {
                Quantity r = Clone(unit);
                r.Amount = Math.Pow(x.Amount, p);
                return r;
            }

            return new DynamicQuantity(attribute) { Amount = Math.Pow(x.Amount, p) };
        }

        /// <summary>
        /// Returns a quantity Raised to power of a specified value.
        /// </summary>
        /// <param name="p">The power.</param>
        /// <returns>
        /// A quantity raised to a specified power.
        /// </returns>
        public Quantity Pow(int p)
        {
            return Pow(this, p);
        }

        /// <summary>
        /// Returns the square root of a quantity.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>A <see cref="Quantity">BaseQuantity</see>Quantity</returns>
        public static Quantity Sqrt(Quantity x)
        {
            var attribute = x.Dimensions;

            // Each exponent must be even to halve cleanly; (0,2,0,0) becomes (0,1,0,0). Negative
            // odd values also fail, because -1 % 2 is -1.
            if ((attribute.LengthDimension % 2 != 0) ||
                (attribute.MassDimension % 2 != 0) ||
                (attribute.TimeDimension % 2 != 0) ||
                (attribute.TemperatureDimension % 2 != 0))
            {
                throw new ArgumentException(string.Format("Quantity.Sqrt: One of the dimensions of quantity {0} had odd dimension", x.GetDisplayUnitName()));
            }

            DerivedQuantityAttribute sqrt = DerivedQuantityAttribute.Sqrt(x.Dimensions);

            Quantity unit = UnitLookupCache.FindUnits(sqrt).FirstOrDefault();

            if (unit != null)
            {
                Quantity r = Clone(unit);
                // A negative amount yields NaN rather than an exception.
                r.Amount = Math.Sqrt(x.Amount);
                return r;
            }

            return new DynamicQuantity(sqrt) { Amount = Math.Sqrt(x.Amount) };
        }

        /// <summary>
        /// Returns the square root this quantity.
        /// </summary>
        /// <returns>
        /// A quantity that is equal to the square root of x.
        /// </returns>
        public Quantity Sqrt()
        {
            return Sqrt(this);
        }

        /// <summary>
        /// Rounds a quantity to the nearest integer.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>A <see cref="Quantity">BaseQuantity</see>Quantity with rounded values.</returns>
        public static Quantity Round(Quantity x)
        {
            Quantity r = Clone(x);
            // Math.Round uses banker's rounding by default, so 2.5 becomes 2. It acts on the
            // base-scale amount, not the displayed value.
            r.Amount = Math.Round(x.Amount);
            return r;
        }

        /// <summary>
        /// Rounds the amount of this quantity to the nearest integer.
        /// </summary>
        /// <returns>
        /// A quantity with a rounded amount.
        /// </returns>
        public Quantity Round()
        {
            return Round(this);
        }

        /// <summary>
        /// Determines the sign of a quantity.
        /// </summary>
        /// <returns>A number that indicates the sign of q.</returns>
        public static int Sign(Quantity x)
        {
            return Math.Sign(x.Amount);
        }

        /// <summary>
        /// Determines the sign of this quantity.
        /// </summary>
        /// <returns>A number that indicates the sign of this instance.</returns>
        public int Sign()
        {
            return Sign(this);
        }
        #endregion
    }
}
