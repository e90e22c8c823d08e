/*
 * Holds the display metadata for a parameter: names, symbols, a format string, a unit name, a
 * read-only flag and a validation scope name. It has no logic of its own, and other code reads
 * these values.
 */
using System;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class ParameterDescriptionAttribute : Attribute
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNameForVerit { get; set; }
        public string DisplayNameForCaldelio { get; set; }
        public string Symbol { get; set; }
        public string SecondSymbol { get; set; }
        public string StringFormat { get; set; }
        public bool IsReadOnly { get; set; }
        public string ValidationScope { get; set; }
        public string BooleanDisplayName { get; set; }
        public string Unit { get; set; }
    }
}
