/*
 * Keeps the display settings for numbers, with one Format per NumberFormatTypes value; each pairs
 * a decimal count and a fixed-or-scientific choice with a description. The defaults are always
 * built first and sorted by description. The string constructor then overrides matching entries
 * from a semicolon list in the four-field layout that ToString writes, so a saved string can be
 * read back. FormatOf turns an entry into a .NET numeric format string such as "F3" or "E0", and
 * Reset restores the defaults inside the same list instance.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;

    using GALDALOR.NMCP.Common.Logger;
    using GALDALOR.NMCP.Common.Unit;

    #endregion

    /// <summary>
    /// Application settings for number formats for screen, reports, etc
    /// </summary>
    public class NumberFormats
    {
        #region Fields

        /// <summary>
        /// A BindingList, so anything bound to Formats is told of edits. AddDefaultFormats and
        /// Reset change this instance in place, but the Formats setter can swap in a different
        /// list.
        /// </summary>
        private BindingList<Format> _formats = new BindingList<Format>();

        #endregion

        #region Constructors and Destructors

        public NumberFormats()
        {
            this.AddDefaultFormats();
        }

        /// <summary>
        /// Starts from the defaults and overrides only the types named in the string. For example,
        /// "Load;2;Loads;False;" gives the Load entry 2 decimals, description "Loads" and fixed
        /// notation, and leaves every other entry at its default.
        /// </summary>
        public NumberFormats(string formatsFromAppSettings)
        {
            this.AddDefaultFormats();

            try
            {
                var pairs = formatsFromAppSettings.Split(';');
                // Each group is type, decimals, description and flag, so the index steps by 4. The
                // trailing ';' that ToString writes leaves one empty last element; it matches no
                // type, so the loop never reads past the array for it.
                for (int loop = 0; loop < pairs.Length; loop += 4)
                {
                    foreach (Format format in this._formats)
                    {
                        var type = pairs[loop];
                        // The stored type name is compared with the enum name, case-sensitively. A
                        // group whose type is unknown is skipped without error.
                        if (format.FormatTypeString == type)
                        {
                            format.NumberOfDecimals = Convert.ToInt16(pairs[loop + 1]);
                            format.Description = pairs[loop + 2];
                            // Only the exact text "True" turns scientific notation on; "true" or
                            // any other text turns it off.
                            format.ScientificNotation = pairs[loop + 3] == "True";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A null string, a non-numeric decimal count or a truncated last group ends
                // parsing here and is only logged. Groups applied before the failure stay applied,
                // and the rest keep their defaults.
                Logger log = new Logger();
                log.Error(typeof(NumberFormats), "Not able to parse NumberFormats in application settings: " + ex.Message, ex);
            }
        }

        #endregion

        #region Properties

        public BindingList<Format> Formats
        {
            get
            {
                return this._formats;
            }

            set
            {
                this._formats = value;
            }
        }

        #endregion

        public class Format
        {
            #region Fields

            private readonly NumberFormatTypes _type;

            private int _decimals;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// Writes the decimal count straight to the field, so the cap of 5 in NumberOfDecimals
            /// applies only to later assignments.
            /// </summary>
            public Format(NumberFormatTypes numberFormatType, string descriptionOfType, int numberOfDecimals, bool scientificNotation)
            {
                this._type = numberFormatType;
                this.Description = descriptionOfType;
                this._decimals = numberOfDecimals;
                this.ScientificNotation = scientificNotation;
            }

            #endregion

            #region Properties

            public string FormatTypeString
            {
                get
                {
                    return this._type.ToString();
                }
            }

            public NumberFormatTypes FormatType
            {
                get
                {
                    return this._type;
                }
            }

            public string Description { get; set; }

            public int NumberOfDecimals
            {
                get
                {
                    return this._decimals;
                }

                set
                {
                    // Caps only from above: 8 becomes 5, while 0 or a negative value is kept as
                    // given.
                    const int MaxDecimals = 5;
                    this._decimals = Math.Min(MaxDecimals, value); // 5 should be more than you need
                }
            }

            public bool ScientificNotation { get; set; }

            #endregion
        }

        #region Public Methods

        public override string ToString()
        {
            string formats = string.Empty;
            foreach (Format format in this._formats)
            {
                // Each format yields one group ending in ';', in list order; for example, the
                // default clearance entry gives "Clearance;3;Bearing clearance;False;".
                formats += format.FormatTypeString + ";" + format.NumberOfDecimals + ";" + format.Description + ";" + format.ScientificNotation + ";";
            }

            return formats;
        }

        /// <summary>
        /// Internal reset to default values. 
        /// </summary>
        internal void Reset()
        {
            this._formats.Clear();
            // Rebuilds the defaults inside the current list, so bound views and holders of the
            // list see the reset.
            this.AddDefaultFormats();
        }

        #endregion

        #region Enums

        public enum NumberFormatTypes
        {
            DimensionSmall,

            DimensionLarge,

            DimensionVerySmall,

            Offset,

            Clearance,

            Load,
            Moment,

            Stress,
            Pressure,
            Power,
            Stiffness,
            ReactionInfluenceNumber,
            Viscosity,
            Mass,
            Inertia,
            ThermalExpansion,
            Slope,
            Density,
            BendingStiffness
        }

        #endregion

        #region Methods

        private void AddDefaultFormats()
        {
            this._formats.Add(new Format(NumberFormatTypes.Clearance, "Bearing clearance", 3, false));
            this._formats.Add(new Format(NumberFormatTypes.Offset, "Bearing offsets", 4, false));
            this._formats.Add(new Format(NumberFormatTypes.Power, "Propulsion power", 0, false));
            this._formats.Add(new Format(NumberFormatTypes.Stiffness, "Bearing stiffness", 0, true));
            this._formats.Add(new Format(NumberFormatTypes.BendingStiffness, "Bending stiffness", 0, true));
            this._formats.Add(new Format(NumberFormatTypes.ReactionInfluenceNumber, "Reaction influence number", 0, true));
            this._formats.Add(new Format(NumberFormatTypes.Viscosity, "Bearing lubrication oil viscosity", 1, false));
            this._formats.Add(new Format(NumberFormatTypes.ThermalExpansion, "Bearing thermal expansion", 1, false));
            
            this._formats.Add(new Format(NumberFormatTypes.DimensionSmall, "Dimensions, small", 0, false));
            this._formats.Add(new Format(NumberFormatTypes.DimensionVerySmall, "Dimensions, very small", 3, false));
            this._formats.Add(new Format(NumberFormatTypes.DimensionLarge, "Dimensions, large", 3, false));
            this._formats.Add(new Format(NumberFormatTypes.Load, "Loads", 0, false));
            this._formats.Add(new Format(NumberFormatTypes.Moment, "Moments", 0, true));
            this._formats.Add(new Format(NumberFormatTypes.Stress, "Stress", 0, false));
            this._formats.Add(new Format(NumberFormatTypes.Pressure, "Bearing pressures", 3, false));
            this._formats.Add(new Format(NumberFormatTypes.Mass, "Masses", 1, false));
            this._formats.Add(new Format(NumberFormatTypes.Density, "Density", 0, false));
            this._formats.Add(new Format(NumberFormatTypes.Inertia, "Inertia", 1, false));
            this._formats.Add(new Format(NumberFormatTypes.Slope, "Shaft slope", 3, true));

            // Sorts by description with the default string comparer. The list is then cleared and
            // refilled rather than replaced, so the _formats instance stays the same.
            List<Format> f = this._formats.OrderBy(t => t.Description).ToList();
            this._formats.Clear();
            foreach (Format format in f)
            {
                this._formats.Add(format);
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but throws away the decimal count and the notation
        /// flag.
        /// </summary>
        public string FormatOf(NumberFormatTypes formatType)
        {
            int numberOfDecimals;
            bool scientific;
            return FormatOf(formatType, out numberOfDecimals, out scientific);
        }
        
        /// <summary>
        /// Get the formatting string for displaying number
        /// </summary>
        /// <param name="formatType">
        /// The format type.
        /// </param>
        /// <param name="numberOfDecimals">
        /// The number of decimals.
        /// </param>
        /// <param name="scientific">
        /// The scientific.
        /// </param>
        /// <returns>
        /// Format string as value.ToString(formatString)
        /// </returns>
        public string FormatOf(NumberFormatTypes formatType, out int numberOfDecimals, out bool scientific)
        {
            string numberFormat = "F0";
            numberOfDecimals = 0;
            scientific = false;
            Format current = null;
            // The first entry with the requested type wins. If none matches, the result stays "F0"
            // with 0 decimals and no scientific notation.
            foreach (Format format in this._formats)
            {
                if (format.FormatType == formatType)
                {
                    current = format;
                    break;
                }
            }

            if (current != null)
            {
                numberOfDecimals = current.NumberOfDecimals;
                scientific = current.ScientificNotation;
                // For example, the default Slope entry (3 decimals, scientific) gives "E3", and
                // the Offset entry (4 decimals, fixed) gives "F4". The invariant culture keeps the
                // digit free of locale formatting.
                numberFormat = current.ScientificNotation ? "E" : "F";
                numberFormat += current.NumberOfDecimals.ToString(CultureInfo.InvariantCulture);
            }

            return numberFormat;
        }

        #endregion
    }
}
