/*
 * Fixed string names for kinds of report field: a plain, date, double or text value, a value with
 * or without a unit (general or length), a configuration entry, or a table.
 */
using GALDALOR.Nauticus.Hull.Report.CommonViewModels;

namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
    public static class ConstantsAndEnums
    {
        public const string IsValueField = "Value";
        public const string IsDateValue = "DateValue";
        public const string IsDoubleValue = "DoubleValue";
        public const string IsTextValue = "TextValue";
        public const string IsValueWitUnit = "ValueWithUnit";
        public const string IsValueOnly = "ValueOnly";
        public const string IsLengthValueWitUnit = "LengthValueWithUnit";
        public const string IsLengthValueOnly = "LengthValueOnly";
        public const string IsConfigField = "Configuration";
        public const string IsTable = "Table";
    }
}
