using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    /// <summary>
    /// Class which contains parameters associated with a column.
    /// </summary>
    public class ColumnMetaData : IColumnMetaData
    {
        /// <summary>
        /// Every pass-through property reads this row, so an instance made by the parameterless
        /// constructor throws on those getters until a row is supplied.
        /// </summary>
        private readonly RowMetaData _metaData;
        private bool _isColorPlotEnabledForTable = true;

        /// <summary>
        /// Creates a new instance of the <see cref="ColumnMetaData" /> class.
        /// </summary>
        /// <param name="propertyName">Name of property/column.</param>
        /// <param name="properType">Type of property/column.</param>
        /// <param name="metaData">RowMetaData File metadata.</param>
        public ColumnMetaData(string propertyName, Type properType, RowMetaData metaData)
        {
            PropertyName = propertyName;
            PropertyType = properType;
            _metaData = metaData;

            // The display name is built in a fixed order: Greek-letter substitution, then the
            // bracketed unit suffix, then line breaks. The line breaks must come last so that the
            // " OK" and exact-name checks still see the single-line text.
            DisplayName = GetDisplayName(_metaData.Name);

            // Names ending in " OK" get no bracket suffix. Otherwise the first "[...]" of the
            // description is appended, e.g. "Sigma_x" with "Stress [MPa]" becomes "σ x[MPa]", with
            // no space before the bracket.
            if (!DisplayName.EndsWith(" OK")) // metaData.Description contains something like:  [Yes/No]
            {
                // The above will be added to the name unless it contains "Yes" or "yes"
                if (_metaData.Description.Contains("[") && _metaData.Description.Contains("]"))
                {
                    int i = _metaData.Description.IndexOf("[");
                    int j = _metaData.Description.IndexOf("]");

                    // IndexOf finds only the first "[" and the first "]". A description such as
                    // "a] b [c]" puts "]" before "[", so no suffix is added.
                    if (j > i)
                    {
                        string extraPartOfName = _metaData.Description.Substring(i, ((j - i) + 1));

                        // Yes/No style flags such as "[Yes/No]" are left off the name. The check
                        // matches only "Yes" or "yes".
                        if (!(extraPartOfName.Contains("Yes") || extraPartOfName.Contains("yes")))
                        {
                            DisplayName += extraPartOfName;
                        }
                    }
                }
            }

            // These exact captions are split over two lines for the column header. They are plain
            // equality tests, so a name with a suffix or other casing keeps one line.
            if (DisplayName == "Load case" || DisplayName == "Load Case")
                DisplayName = "Load\ncase";

            if (DisplayName == "Design load set" || DisplayName == "Design Load Set")
                DisplayName = "Design\nload set";

            if (DisplayName == "Stress comb")
                DisplayName = "Stress\ncomb";

            if (DisplayName == "Stress comb")
                DisplayName = "Stress\ncomb";

            if (DisplayName == "Design Load Scenario")
                DisplayName = "Design Load\nScenario";

            // Replace acts on every " OK" in the string, not only on the trailing one.
            if (DisplayName.EndsWith(" OK"))
                DisplayName = DisplayName.Replace(" OK", "\n OK");

            // This reads the row's CustomFormat, so it has to come after _metaData is assigned.
            CustomPlotFlags = GetPlotFlags(CustomFormat);
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public ColumnMetaData()
        {
        }

        /// <summary>
        /// Name of Column.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Column Type.
        /// </summary>
        [XmlIgnore]
        public Type PropertyType { get; set; }

        /// <summary>
        /// Name of Column as it should appear in user interface.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Type of column.
        /// </summary>
        public ColumnTypeEnum ColumnType
        {
            get
            {
                if (_metaData.ColumnType == EnumColumnType.Target)
                {
                    return ColumnTypeEnum.Target;
                }

                return ColumnTypeEnum.Normal;
            }
            // The setter is deliberately empty. A deserialized value is dropped, and the getter
            // always reports the live row.
            set { } // empty for serialization
        }

        /// <summary>
        /// Describes whether a column should be visible, system invisible or user invisible
        /// </summary>
        public ColumnVisibilityEnum ColumnVisibility
        {
            get
            {
                switch (_metaData.ColumnVisible)
                {
                    case EnumColumnVisible.Visible:
                    case EnumColumnVisible.DefaultPlotColumn:
                        return ColumnVisibilityEnum.Visible;
                    case EnumColumnVisible.SystemColumn:
                        return ColumnVisibilityEnum.System;
                    default:
                        return ColumnVisibilityEnum.Hidden;
                }
            }
            set { } // empty for serialization
        }

        /// <summary>
        /// Number of decimals that the value of a column should have in the UI. for example if column is on the form x1.23E-3 this value is -3. This means that a "-" should be 
        /// used for integers eg. 0 decimals should be "0" not "0.0".
        /// </summary>
        public int NumberOfDecimals
        {
            get
            {
                return _metaData.NumberOfDecimals;
            }

            set { } // empty for serialization
        }

        /// <summary>
        /// Column number to compare with this column
        /// </summary>
        public int TargetColumn
        {
            get
            {
                return _metaData.TargetColumn;
            }

            set { } // empty for serialization
        }

        /// <summary>
        /// The description of the parameter. Normally this is something like "description [comments]" but also might contain information relevant for the UI like "SectionModulus [cm3]" so that user can read the unit.
        /// </summary>
        public string Description
        {
            get
            {
                return _metaData.Description;
            }
            set { } // empty for serialization
        }

        /// <summary>
        /// Format of column ignoring the [] and () tags.
        /// </summary>
        [XmlIgnore]
        public string CustomFormat
        {
            get
            {
                return _metaData.CustomFormat;
            }
        }

        /// <summary>
        /// Display format of column for example F1, F2 or E3
        /// </summary>
        public string DisplayFormat

        {
            get
            {
                // A negative count selects exponent notation, e.g. -3 gives "E3". Zero or more
                // gives a grouped fixed format, e.g. 2 gives "N2".
                if (NumberOfDecimals < 0)
                {
                    return "E" + -NumberOfDecimals;
                }

                return "N" + NumberOfDecimals;
            }
            set { } // empty for serialization
        }

        [XmlIgnore]
        public bool IsDefaultPlotColumn
        {
            get { return _metaData.ColumnVisible == EnumColumnVisible.DefaultPlotColumn; }
        }

        public void DisableColorPlotForTable()
        {
            _isColorPlotEnabledForTable = false;
        }

        [XmlIgnore]
        public bool IsColorPlottable
        {
            // Only string, double and int columns can be colour plotted, and only while the table
            // has not switched plotting off.
            get { return _isColorPlotEnabledForTable && (PropertyType == typeof(string) || PropertyType == typeof(double) || PropertyType == typeof(int)); }
        }

        [XmlIgnore]
        public bool IsProfilePlottable
        {
            get { return _metaData.ColumnType == EnumColumnType.ProfilePlot; }
        }
     
        [XmlIgnore]
        public IComparer CustomComparer { get; }

        /// <summary>
        /// Replaces underscores and the names of Greek letters in the display name.
        /// </summary>
        /// <param name="metaDataName">Original Display name</param>
        private static string GetDisplayName(string metaDataName)
        {
            // The replacements run in this order. "beta" is handled before "eta", which keeps
            // "beta" from becoming "bη". Any word that contains these letter runs is rewritten
            // too, e.g. "theta" becomes "thη" and "Eta" inside a longer word is replaced. Capital
            // "Omega" maps to the capital letter, while the other capitals map to lowercase
            // letters.
            return metaDataName.Replace("_", " ")
                .Replace("gamma", "ɣ")
                .Replace("Gamma", "ɣ")
                .Replace("alpha", "α")
                .Replace("Alpha", "α")
                .Replace("beta", "β")
                .Replace("Beta", "β")
                .Replace("eta", "η")
                .Replace("Eta", "η")
                .Replace("Rho", "ρ")
                .Replace("rho", "ρ")
                .Replace("Sigma", "σ")
                .Replace("sigma", "σ")
                .Replace("Tau", "τ")
                .Replace("tau", "τ")
                .Replace("Omega", "Ω")
                .Replace("omega", "ω")
                .Replace("Chi", "χ")
                .Replace("chi", "χ");
        }

        /// <summary>
        /// Returns a <see cref="PlotFlags"/> value based on the flags in the CustomFormat
        /// </summary>
        public PlotFlags CustomPlotFlags { get; }

  
        /// <summary>
        /// Each ';'-separated token is matched exactly, so unknown or padded tokens add nothing.
        /// Aggregate needs at least one element, and Split always returns one. A null format
        /// throws.
        /// </summary>
        private static PlotFlags GetPlotFlags(string customFormat)
        {
            return customFormat
                .Split(';')
                .Select(ToPlotFlag)
                .Aggregate((aggregate, current) => aggregate | current);
        }

        private static PlotFlags ToPlotFlag(string arg)
        {
            switch (arg)
            {
                case "Min":
                    return PlotFlags.Min;
                case "Max":
                    return PlotFlags.Max;
                case "Abs":
                    return PlotFlags.Abs;
                case "Status":
                    return PlotFlags.Status;
                default:
                    return PlotFlags.None;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public static class ColumnMetaDataExtensions
    {
        public static string GetStatusGroupPropertyName(this IColumnMetaData columnMetaData)
        {
            // A "ShowWith(x)" token takes priority over "StatusGroupedBy(x)". If neither is
            // present the result is null.
            if (columnMetaData.CustomFormat.Split(';').FirstOrDefault(a => a.StartsWith("ShowWith")) != null)
                return columnMetaData.CustomFormat.Split(';').FirstOrDefault(a => a.StartsWith("ShowWith"))?.TrimStart("ShowWith".ToCharArray()).TrimStart('(').TrimEnd(')');
            
            return columnMetaData.CustomFormat.Split(';').FirstOrDefault(a => a.StartsWith("StatusGroupedBy"))?.TrimStart("StatusGroupedBy".ToCharArray()).TrimStart('(').TrimEnd(')');
        }
    }
}
